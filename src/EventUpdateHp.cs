/*
 * GameEvent subclass carrying one float through an auto-property that its constructor sets from
 * the argument.
 */
using UnityEngine;

public class EventUpdateHp : GameEvent
{
	public float ratioHp{get;set;}
	public EventUpdateHp(float ratio)
	{
		ratioHp = ratio;
	}

}
