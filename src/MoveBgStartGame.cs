/*
 * Scrolls this background down at speed per second on each UpdateMove call.
 */
using UnityEngine;

public class MoveBgStartGame : MonoBehaviour {

    [SerializeField]
    private float speed;

    public void UpdateMove()
    {
        transform.Translate(Vector3.down * speed * Time.deltaTime);
    }

}
