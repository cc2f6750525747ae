/*
 * GameEvent subclass with no members, so its type alone is all it carries.
 */
using UnityEngine;

public class EventShakingCamera : GameEvent
{

}
