/*
 * Runs a two-stage garbage job: entering the pickup trigger loads the garbage and retargets the
 * arrow, then entering the final trigger unloads it, parks the truck and reports success two
 * seconds later.
 */
using UnityEngine;
using System.Collections;


public class GarbageParking : MonoBehaviour {

	public 	BoxCollider		parking;
	public	BoxCollider		parkingFinal;
	
	public 	GameObject		garbageInTruck;
	public 	GameObject		garbageOutSide;
	
	public GameObject		arrow;
	
	/// <summary>
	/// True between pickup and final parking, so the final trigger counts only after a pickup.
	/// </summary>
	bool 					isCollided;
	// Use this for initialization
	void Start () {
		isCollided	= false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.collider	== parking && !isCollided)
		{
			Debug.Log ("Parking");
			garbageInTruck.SetActive(true);
			garbageOutSide.SetActive(false);
			
			arrow.GetComponent<ArrowTarget>().TargetChanged();
			
			StartCoroutine("ActiveTruckAgain");
			
			isCollided = true;
		}

		if(col.collider	== parkingFinal && isCollided)
		{
			garbageInTruck.SetActive(false);
			
			transform.position		= new Vector3(col.transform.position.x, transform.position.y, col.transform.position.z  );
			rigidbody.isKinematic	= true;
			
			Invoke("GameOver", 2.0f);
			
			// Cleared so another final-trigger entry won't repeat the ending.
			isCollided	= false;
		}
	}
	void GameOver()
	{
		GameObject.FindWithTag("buttonmanager").GetComponent<ButtonsManager>().Dia_Success();
	}
	
	IEnumerator ActiveTruckAgain()
	{
		yield return new WaitForSeconds(1.0f);
	}
}
