/*
 * GameEvent subclass with no members, so its type alone is all it carries.
 */
using UnityEngine;

public class EventX2CoinSuccess : GameEvent
{

}
