using UnityEngine;

/// <summary>
/// The steering wheel. While stopsteer is true, the pointer that goes down on the wheel turns it
/// a degree a pixel of sideways motion, up to the full lock of 270 degrees either way, and the
/// bus steers by angle / divider. Let go, the wheel keeps its angle.
/// </summary>
public class Rotation : MonoBehaviour {

	public static bool stopsteer;
	CarController car;
	bool held;
	float angle;
	float lastX;
	RaycastHit hit;

	void Start () {
		stopsteer = true;
		car = GameObject.FindWithTag("veh").GetComponent<CarController>();
	}

	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			held = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider == collider;
			lastX = Input.mousePosition.x;
		}
		if(stopsteer && held && Input.GetMouseButton(0))
		{
			angle = Mathf.Clamp(angle + Input.mousePosition.x - lastX, -270, 270);
			lastX = Input.mousePosition.x;
			transform.localRotation = Quaternion.Euler(0, 0, -angle);
			car.steer = angle / car.divider;
		}
	}
}
