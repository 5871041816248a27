/*
 * Runs a per-level countdown. Start shows the level's limit from Ltime, indexed by the loaded
 * scene, and after three seconds StartTime sets the shared static startime flag and starts the
 * tagged vehicle. Update then subtracts frame time from that level's entry, and once it reaches
 * zero it opens ButtonsManager's failure dialog. OnGUI draws the pre-start count while
 * CarController.isOutSideGameStarted holds.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

    public int GameTime;
    private string timedis;
    private float sec;
    private int min;
    private int hou;
    public UILabel text;
    public GUISkin gui;
    /// <summary>
    /// Seconds allowed per scene index. The current level's entry is counted down in place, so
    /// scene 0 starts at 60.
    /// </summary>
    private float[] Ltime = { 60, 160, 100, 190, 180, 190, 200, 180, 190, 180, 190, 220 };
    public static bool startime = false;
    private GameObject exc;
    private bool isIntertitialCall = false;
    /// <summary>
    /// Seconds of the pre-start count drawn by OnGUI. The cast to int truncates, so 2.7 displays as
    /// 2.
    /// </summary>
    private float count = 3.0f;
    
    void Start()
    {
        isIntertitialCall = false;
        exc = GameObject.Find("_Vehicles/exc");
        text.text = Ltime[Application.loadedLevel].ToString() + " Sec";
        sec = 0.0f;
        min = 0;
        hou = 0;
        Invoke("StartTime", 3);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isIntertitialCall ) {
            Ads_Manager.LEADBOLT_ALERT_CALL();
            isIntertitialCall = true;
        }
        if (!ButtonsManager.isGameOverNow) {
            if ( count >= 0.0f)
            {
                count = count - Time.deltaTime;
            }
            if (startime)
            {
               
                if (Ltime[Application.loadedLevel] >= 0)
                {
                    Ltime[Application.loadedLevel] = Ltime[Application.loadedLevel] - Time.deltaTime;
                }
                if (Ltime[Application.loadedLevel] <= 0)
                {
                    GameObject.FindWithTag("buttonmanager").GetComponent<ButtonsManager>().Dia_Failed();
                    Debug.Log("GameOver");
                    CarController.isOutSideGameStarted = true;
                    
                }
                text.text = ((int)Ltime[Application.loadedLevel]).ToString() + " Sec";
            }
        }
    }
    void StartTime()
    {
        startime = true;
        CarController.isOutSideGameStarted = false;
        GameObject.FindWithTag("veh").GetComponent<CarController>().isGameStart = true;
    }
    void OnGUI()
    {
        GUI.skin = gui;
        gui.label.fontSize = Screen.width / 20;
        if (CarController.isOutSideGameStarted)
        {
            GUI.Label(new Rect(Screen.width / 2,Screen.height/2 + Screen.height / 4, 200.0f, 200.0f), ((int)count).ToString());
        }
    }
}
