/*
 * GameEvent subclass with no data; only its type distinguishes it from other GameEvent subclasses.
 */
using UnityEngine;

public class EventShareSuccess:GameEvent
{
	
}
