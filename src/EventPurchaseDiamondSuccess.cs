/*
 * GameEvent subclass carrying one bool flag, copied from its constructor argument into isSucess.
 */
using UnityEngine;

	public class EventPurchaseDiamondSuccess : GameEvent {

	public bool isSucess;
	public EventPurchaseDiamondSuccess(bool isSucessed)
	{
		isSucess = isSucessed;
	}
	}
