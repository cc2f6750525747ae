/*
 * Movement contract taking an item move type, a start position and two target points.
 */
using UnityEngine;

public interface IMove
{
    void Move(SkyForce.TypeMoveItem typeItem, Vector3 posInstance, Vector3 v3Target1, Vector3 v3Target2);
}
