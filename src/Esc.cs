using UnityEngine;

public class Esc : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Android's back button reports as Escape; fires once per press, not while held.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		  Ads_Manager.LEADBOLT_INT_CALL();
		  
		  
		}
	}
}
