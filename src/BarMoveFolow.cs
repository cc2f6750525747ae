/*
 * Moves this object each frame toward a point offset from the target, covering at most moveSpeed
 * units per second.
 */
using UnityEngine;
using UnityEngine.Scripting;

public class BarMoveFolow : MonoBehaviour
{
    public GameObject target;
    public float moveSpeed;
    public float distanceY = 1;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 tmpPoint = Helper.GetPointDistanceFromObject(distanceY, Vector2.up, target.transform.position);
        // Scaling by deltaTime keeps the speed independent of frame rate.
        transform.position = Vector3.MoveTowards(transform.position, tmpPoint, moveSpeed*Time.deltaTime);
    }
}
