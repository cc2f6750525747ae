/*
 * Bobs the object up and down around its Start position as a sine wave with amplitude yOffset. One
 * full cycle takes 2π/speed seconds.
 */
using UnityEngine;

public class YAnimator : MonoBehaviour
{
	public float passedTime;
	public float yOffset;
	public float speed;

	private Vector3 normalPosition;

	private void Start()
	{
		normalPosition = transform.position;
	}

	private void Update()
	{
		passedTime += Time.deltaTime * speed;
		transform.position = normalPosition + Vector3.up * yOffset * Mathf.Sin(passedTime);
	}
}
