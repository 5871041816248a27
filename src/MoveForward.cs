using UnityEngine;

/// <summary>
/// Drives the dumper off: disabled in the scene until Park enables it.
/// </summary>
public class MoveForward : MonoBehaviour {

	public float speed;

	void Update () {
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
