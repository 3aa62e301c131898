/*
 * Spins the object each frame about its local axes at the given degrees per second.
 */
using UnityEngine;

public class RotationController : MonoBehaviour
{
	Transform tr;
	public float speedX = 20f;
	public float speedY = 40f;
	public float speedZ = 80f;
	
	void Awake()
	{
		tr = GetComponent<Transform>();
	}
	
	void Update()
	{
		tr.Rotate(speedX * Time.deltaTime, speedY * Time.deltaTime, speedZ *  Time.deltaTime);
	}
}
