/*
 * Base for game events: Update forwards to UpdateEvent only after a subclass sets isRunEvent, and
 * EndEvent destroys the object.
 */
using UnityEngine;

public class EventGame : MonoBehaviour
{
    protected bool isRunEvent = false;
    public virtual void StartEvent() { }
    void Update()
    {
        if (!isRunEvent)
        {
            return;
        }
        UpdateEvent();
    }
    protected virtual void UpdateEvent()
    {
    }
    protected virtual void EndEvent()
    {
        Destroy(gameObject);
    }
}
