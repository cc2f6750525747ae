/*
 * Holds a fruit's type and an associated parent transform.
 */
using UnityEngine;
 
public class DataFruit : MonoBehaviour {
	public TypeFruit typeFruit;
	public Transform tranPar;
}
