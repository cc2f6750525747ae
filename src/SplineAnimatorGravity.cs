/*
 * Each physics step pulls the rigidbody toward the spline. The shortest connection vector times
 * its length to the power -3 gives a pull that falls off with the square of the distance, scaled
 * by mass.
 */
using UnityEngine;

public class SplineAnimatorGravity : MonoBehaviour
{
	public Spline spline;
	public float gravityConstant = 9.81f;
	public int iterations = 5;
	
	private void FixedUpdate()
	{
		if(GetComponent<Rigidbody>() == null || spline == null)
			return;

		Vector3 force = spline.GetShortestConnection(GetComponent<Rigidbody>().position, iterations);
		GetComponent<Rigidbody>().AddForce(force * Mathf.Pow(force.magnitude, -3) * gravityConstant * GetComponent<Rigidbody>().mass);
	}
}
