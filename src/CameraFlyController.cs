/*
 * Flies the attached transform with keys and turns it by right-mouse drags, timing movement with
 * unscaled real time so it still moves when Time.timeScale is zero.
 */
using UnityEngine;

public class CameraFlyController : MonoBehaviour
{
	Transform tr;
	Vector3 mpStart;
	Vector3 originalRotation;
	float lastTime;
	float speed = 4f;
	
	void Awake()
	{
		tr = GetComponent<Transform>();
		lastTime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		float dz = 0;
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) dz++;
		if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) dz--;
		float dx = 0;
		if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) dx++;
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) dx--;
		float dy = 0;
		if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.Space)) dy++;
		if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.C)) dy--;
		// The step is real seconds since the last Update, or since Awake on the first frame.
		float dt = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		tr.position += tr.TransformDirection(new Vector3(dx, dy, dz) * speed * (Input.GetKey(KeyCode.LeftShift)? 2 : 1) * dt);
	
		Vector3 mp = Input.mousePosition;
		if (Input.GetMouseButtonDown(1))
		{
			originalRotation = tr.localEulerAngles;
			mpStart = mp;
		}
		if (Input.GetMouseButton(1))
		{
			// The drag is a fraction of the screen measured from the press point, so dragging one
			// full screen width adds 360 degrees of yaw, and dragging upward lowers the x angle.
			Vector2 d = new Vector2((mp.x - mpStart.x) / Screen.width, (mpStart.y - mp.y) / Screen.height);
			tr.localEulerAngles = originalRotation + new Vector3(d.y * 360f, d.x * 360f, 0);
		}
	}
}
