/*
 * Snaps the bus onto the final parking trigger, freezes its physics and reports success two
 * seconds later.
 */
using UnityEngine;


public class BusParking : MonoBehaviour {

	public	Collider 	parkingFinal;

	/// <summary>
	/// Stops repeated trigger entries from re-snapping the bus or scheduling success twice.
	/// </summary>
	bool 	isCollided;
	// Use this for initialization
	void Start () {
		rigidbody.drag	= 0.2f;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{


		if(col.collider	== parkingFinal && !isCollided)
		{
			// Only x and z come from the slot; the bus keeps its own height.
			transform.position	= new Vector3(col.transform.position.x, transform.position.y, col.transform.position.z  );
			transform.rotation	= Quaternion.Euler( new Vector3(0.0f, col.transform.eulerAngles.y, 0.0f));
			
			rigidbody.isKinematic	= true;
			
			Invoke("GameOver", 2.0f);
			
			isCollided 		= true;
			
		}
	}
	void GameOver()
	{
		GameObject.FindWithTag("buttonmanager").GetComponent<ButtonsManager>().Dia_Success();
	}
}
