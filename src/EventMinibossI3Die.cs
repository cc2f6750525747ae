/*
 * GameEvent subclass with no data; its explicit constructor is empty and adds nothing to the
 * default.
 */
using UnityEngine;

public class EventMinibossI3Die : GameEvent {

	public EventMinibossI3Die ()
	{
		
	}

	

	
}
