/*
 * GameEvent subclass with no constructor, so typeIdPack keeps its default until a caller assigns
 * it.
 */
using UnityEngine;

public class EventBuySuccess : GameEvent
{
	public SkyForce.IdPackIap typeIdPack;
}
