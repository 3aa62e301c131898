/*
 * Moves the object back and forth around its start position on each enabled axis, with one sine
 * phase shared by all axes.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
	public bool moveX = false;
	public bool moveY = false;
	public bool moveZ = false;
	Transform tr;
	float counter;
	Vector3 initialOffsets;
	public float speed = 1.2f;
	public Vector3 amplitude = Vector3.one;
	
	void Awake()
	{
		tr = GetComponent<Transform>();
		initialOffsets = tr.position;
		counter = 0;
	}
	
	void Update()
	{
		// The phase advances speed radians per second, so at 1.2 one full swing of ±amplitude
		// takes about 5.2 seconds (2π / 1.2).
		counter += Time.deltaTime * speed;
		Vector3 resultPosition = new Vector3(
			moveX ? initialOffsets.x + amplitude.x * Mathf.Sin(counter) : initialOffsets.x,
			moveY ? initialOffsets.y + amplitude.y * Mathf.Sin(counter) : initialOffsets.y,
			moveZ ? initialOffsets.z + amplitude.z * Mathf.Sin(counter) : initialOffsets.z
			);
		tr.position = resultPosition;
	}
}
