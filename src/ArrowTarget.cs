using UnityEngine;

public class ArrowTarget : MonoBehaviour {
	
	public Transform target;
	public Transform target1;
	public Transform target2;
	
	// Use this for initialization
	void Start () {
		// Overrides any inspector value, so the arrow always starts on target1.
		target=target1;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(target);
	}
	public void TargetChanged()
	{
		target=target2;
	}
}
