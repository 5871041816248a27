/*
 * Runs the in-level HUD: UI buttons call its public methods to pause, restart, change scene or
 * open store pages, and gameplay scripts call Dia_Success or Dia_Failed to end a level. The two
 * end methods share the isSuccess and isFailed flags, so only the first result of a level takes
 * effect. Both freeze the vehicle, stop the Timer, hide the driving controls and set the static
 * isGameOverNow, and success also saves the highest reached scene index under the "opens" key that
 * the level menu reads.
 */
using UnityEngine;

public class ButtonsManager : MonoBehaviour {

	public GameObject btn_Paused;
	public GameObject btn_Resume;
	public GameObject btn_Restart;
	public GameObject btn_Next;
	public GameObject btn_Main;
	public GameObject dia_Paused;
	public GameObject dia_Success;
	public GameObject dia_Failed;
    public GameObject timeBg;
    public GameObject Drive;
    public GameObject exc;
    public static bool isGameOverNow;
    bool isIntertitialCall;
    bool isSuccess;
    bool isFailed;

	// Use this for initialization
	
	
	void Start () {
		// Time.timeScale persists across scene loads, so a level entered from the pause dialog
		// would otherwise stay frozen.
		Time.timeScale = 1;
        isIntertitialCall = false;
		isGameOverNow = false;
        
        // Scene 0 triggers the ad calls, scenes above 1 look up the vehicle by path, and scene 1
        // does neither.
        if(Application.loadedLevel <1)
        {
           Ads_Manager.CALL_ALL_ADS();
        }
        if (Application.loadedLevel > 1)
        {
            exc  = GameObject.Find("_Vehicles/_bus");
        }

        isFailed = false;
        isSuccess = false;
	}
	
	// Update is called once per frame
	void Update () {
        // isIntertitialCall is reset only in Start, so the Escape alert shows once per scene load.
        if (Input.GetKeyDown(KeyCode.Escape) && !isIntertitialCall)
        {
            Ads_Manager.LEADBOLT_ALERT_CALL();
            isIntertitialCall = true;
        }
	}
	
	public void Button_Main()
	{
        Ads_Manager.LEADBOLT_INT_CALL();
		Application.LoadLevel(0);
	}
	
	public void Button_Paused()
	{
		if(Time.timeScale == 1)
		{
            timeBg.SetActive(false);
			btn_Paused.SetActive(false);
			dia_Paused.SetActive(true);
            Drive.SetActive(false);
            Rotation.stopsteer = false;
		}
		else
		{
			dia_Paused.SetActive(false);
            Drive.SetActive(true);
            Rotation.stopsteer = true;
            timeBg.SetActive(true);
			btn_Paused.SetActive(true);
			
		}
		// Flips 1 to 0 and 0 to 1; any other scale takes the resume branch and becomes 1 minus
		// itself.
		Time.timeScale = 1 -Time.timeScale;
	}
	
	public void Button_Restart()
	{
        Ads_Manager.LEADBOLT_INT_CALL();

        Application.LoadLevel(Application.loadedLevel);
	}
	public void Button_Next()
	{
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	public void Dia_Success()
	{
        if (!isSuccess && !isFailed)
        {
            Ads_Manager.LEADBOLT_INT_CALL();

            dia_Success.SetActive(true);
            Rotation.stopsteer = false;
            // Example: at scene 4 with 2 stored, 4 is saved; a stored 3 at scene 2 stays 3; any
            // stored value of 11 or more is reset to 10.
            if (PlayerPrefs.GetInt("opens") < 11)
            {
                if (PlayerPrefs.GetInt("opens") < Application.loadedLevel)
                {
                    PlayerPrefs.SetInt("opens", Application.loadedLevel);
                }
            }
            else
            {
                PlayerPrefs.SetInt("opens", 10);
            }

            isGameOverNow = true;



            exc.rigidbody.isKinematic = true;

            Timer.startime = false;
            timeBg.SetActive(false);
            btn_Paused.SetActive(false);
            Drive.SetActive(false);

            isSuccess = true;
        }
	}
	
	public void Dia_Failed()
	{
        if (!isFailed && !isSuccess)
        {
            Rotation.stopsteer = false;
            Ads_Manager.LEADBOLT_INT_CALL();

            dia_Failed.SetActive(true);
            exc.rigidbody.isKinematic = true;

            Timer.startime = false;
            timeBg.SetActive(false);
            btn_Paused.SetActive(false);
            Drive.SetActive(false);
            isFailed = true;
            isGameOverNow = true;
        }

		
	}
	
	
	public void Play()
	{
		
		Application.LoadLevel(1);
	}
	
	public void More()
	{
        Ads_Manager.MORE_APPs();
	}
	
	public void Rate()
	{
        Ads_Manager.RATE_APP();
	}
}
