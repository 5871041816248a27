/*
 * Level menu: unlocks as many level buttons as the saved "opens" count (0 is treated as 1) by
 * hiding each cover sprite and enabling its collider, then loads the scene named after whichever
 * unlocked button is clicked.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {

    public GameObject LODING; 
	public GameObject[] levels;
	public GameObject backBtn;

    [Range(0,10)]
	int opens;
	
	RaycastHit hit;
	// Use this for initialization
	void Start () {

        Ads_Manager.ShowInterstitial();

		if(PlayerPrefs.GetInt("opens")==0)
		{
			opens =  1;
		}
		else
		{
			opens = PlayerPrefs.GetInt ("opens");
		}
		
		print (opens);
		for ( int i =0;i<levels.Length ;i++ )
		{
			if(i<opens)
			{
				levels[i].GetComponent<SpriteRenderer>().enabled = false;
				levels[i].GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            Application.LoadLevel(0);
		}
		
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if(Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit))
		{
			// Any other hit, the back button, loads the scene index one below the current one.
			if(hit.collider != null && hit.collider.gameObject!= backBtn)
			{
				LODING.SetActive(true);
				Application.LoadLevel(hit.collider.name);
			}
			
			else
			{
                LODING.SetActive(true);
                Application.LoadLevel(Application.loadedLevel - 1);
			}
		}
	}
}
