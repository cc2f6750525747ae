/*
 * A missile that, each time it is enabled, picks an Enemy-layer collider near a point just ahead
 * of it. It starts at a random heading of 135 or 315 degrees and switches itself off after 15
 * seconds. Every frame it turns toward that target, or upward when none was found, and sets its
 * Rigidbody2D velocity along its up axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketControl : MonoBehaviour
{
    private Collider2D target;
    private Rigidbody2D body;
    public int MissileSpeed;

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        FindTarget();
        // Random.Range with ints excludes the upper bound, so rd is 0 or 1 with equal chance.
        int rd = Random.Range(0, 2);
        if (rd == 0)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 135));
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 315));
        }
        StartCoroutine(WaitDestroy());
    }

    IEnumerator WaitDestroy()
    {
        yield return new WaitForSeconds(15);
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Stopping coroutines on disable keeps an old 15-second timer from switching off a later
        // activation.
        StopAllCoroutines();
    }

    private void Update()
    {
       
        // The target is searched for only once per activation. A destroyed target compares equal
        // to null, which sends the missile upward.
        if (target == null)
        {
            Vector3 pseudoTarget = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
            var newRotation = Quaternion.LookRotation(transform.position - pseudoTarget, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0;
            // Each frame closes 15 percent of the remaining angle toward the aim.
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);
            body.velocity = transform.up * MissileSpeed;
        }
        else
        {
            var newRotation = Quaternion.LookRotation(transform.position - target.transform.position, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);
            body.velocity = transform.up * MissileSpeed;
        }
    }

    void FindTarget()
    {
        Vector3 pseudoTarget = new Vector3(transform.position.x + 0.5f, transform.position.y + 1.5f, transform.position.z);
        // The search circle is centred 0.5 right and 1.5 up from the missile and has radius 5.
        target = Physics2D.OverlapCircle(pseudoTarget, 5, 1 << LayerMask.NameToLayer("Enemy"));
    }
}
