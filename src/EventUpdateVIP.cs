/*
 * GameEvent subclass with no fields, so only its type tells it apart from other events.
 */
using UnityEngine;

public class EventUpdateVIP : GameEvent
{

}
