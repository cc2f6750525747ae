/*
 * Moves a spawned item along two straight legs. Each leg waits 0.3 s and then tweens for 0.3 s, so
 * a whole move takes 1.2 s. At the end the item is returned to GameManager and an
 * EventAniItemMoveFinish is raised with its type id.
 */
using UnityEngine;
using DG.Tweening;
using SkyForce;

public class MoveLine : IMove
{
	private float timeMove1;
	private float timeDelay;
	/// <summary>
	/// Holds the item from the latest Move call, which the completion steps read.
	/// </summary>
	private GameObject objMove;
	private int idItem;
	public MoveLine()
	{
		timeMove1 = 0.3f;
		timeDelay = timeMove1;
		
	}
	public void Move(TypeMoveItem typeItem, Vector3 posInstance, Vector3 v3Target1, Vector3 v3Target2)
	{
		
		idItem = (int)typeItem;
		objMove = GameManager.Instance.SqawnItemMove(typeItem);
		
		objMove.transform.position = posInstance;
		
		objMove.transform.DOMove(v3Target1, timeMove1).SetDelay(timeDelay).OnComplete(()=>{
			MoveTarget2(v3Target2);
		});
	}
	private void MoveTarget2(Vector3 target)
	{
		objMove.transform.DOMove(target, timeMove1).SetDelay(timeDelay).OnComplete(()=>{
			CompletedMove();	
		});
	}
	private void CompletedMove()
	{
		GameManager.Instance.RemoveItemMove(objMove, idItem);
		EventManager.Instance.Raise(new EventAniItemMoveFinish((int)idItem));
		
	}
}
