/*
 * GameEvent subclass carrying one item id, which its constructor sets from the argument.
 */
using UnityEngine;

public class EventAniItemMoveFinish:GameEvent
{
	public int idItem;
	public EventAniItemMoveFinish(int id)
	{
		idItem = id;
	}
}
