/*
 * Each frame moves this object toward target at moveSpeed units per second. It also turns the
 * object at up to rotationSpeed degrees per second so its local +X axis faces the target.
 */
using UnityEngine;

public class FolowObject : MonoBehaviour
{
    #region Variable
    // Set target object
    public GameObject target;
    public float moveSpeed = 0;
    public float rotationSpeed = 0;
    #endregion
    void Start()
    {

    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, moveSpeed * Time.deltaTime);

        Vector3 vectorToTarget = target.transform.position - transform.position;
        // Atan2 gives the heading in the XY plane with 0 along +X; for example, a target straight
        // above gives 90, so rotating 90 degrees about Z points the object's right side at it.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, q, Time.deltaTime * rotationSpeed);

    }
}
