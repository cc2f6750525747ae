/*
 * GameEvent subclass carrying one TypeUITop value, which its constructor stores in type.
 */
using UnityEngine;

public class EventUpdateUITop : GameEvent
{
	public TypeUITop type;
	public EventUpdateUITop(TypeUITop id)
	{
		type = id;
	}
}
