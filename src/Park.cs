/*
 * Runs a two-step load-and-dump sequence from trigger zones. Entering a "Park" zone snaps the
 * object onto parkref1, plays the first arm clip and starts StopAni; entering "Park2" afterwards
 * snaps it onto parkref2, plays the second clip and starts StopAni2, which ends in success.
 * isCollides alternates between the zones, so each step must follow the other. Pressing Return
 * reports success directly.
 */
using UnityEngine;
using System.Collections;

public class Park : MonoBehaviour {

    public GameObject dumper;

    public GameObject exc;
    public GameObject excArm;

    public AnimationClip excArmAnimation;
    public AnimationClip excArmAnimation2;

    public bool isCollides;
    public GameObject mudInMouth;
    public GameObject mudInDumper;

    public GameObject parkref1;
    public GameObject parkref2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown("return"))
        {
            GameObject.FindWithTag("buttonmanager").GetComponent<ButtonsManager>().Dia_Success();
        }
	}

    void OnTriggerEnter(Collider col)
    {
        // "Park2" also contains "Park", so it is excluded here to keep the second zone from
        // restarting the first step.
        if (isCollides == false && col.collider.name.Contains("Park") && !col.collider.name.Contains("Park2"))
        {
            
            // Only x and z are taken from the reference, so the current height is kept; the body
            // is then made kinematic so physics cannot move it off the spot.
            this.transform.position = new Vector3(parkref1.transform.position.x,this.transform.position.y,parkref1.transform.position.z);
            excArm.animation.Play(excArmAnimation.name);
            excArm.animation.wrapMode = WrapMode.PingPong;
            StartCoroutine("StopAni", excArm.animation[excArmAnimation.name].length);
            isCollides = true;
            rigidbody.isKinematic = true;
        }

        if (isCollides == true && col.collider.name.Contains("Park2"))
        {

            this.transform.position = new Vector3(parkref2.transform.position.x, this.transform.position.y, parkref2.transform.position.z);
            excArm.animation[excArmAnimation2.name].speed = 1;
            excArm.animation.Play(excArmAnimation2.name);
            excArm.animation.wrapMode = WrapMode.PingPong;
            StartCoroutine("StopAni2", excArm.animation[excArmAnimation2.name].length);
            isCollides = false;
            rigidbody.isKinematic = true;
        }
    }

    IEnumerator StopAni(float t)
    { 
        // Example with a 5 s clip: the mud appears at 4 s, and at 9 s the clip plays backwards
        // from its end and the body becomes non-kinematic again.
        yield return new WaitForSeconds(t - 1);
        mudInMouth.SetActive(true);
        yield return new WaitForSeconds(t);
        excArm.animation[excArmAnimation.name].speed = -1;
        excArm.animation[excArmAnimation.name].time = excArm.animation[excArmAnimation.name].length;
        excArm.animation.Play(excArmAnimation.name);
        excArm.animation.wrapMode = WrapMode.PingPong;
        rigidbody.isKinematic = false;
        
    }
    /// <summary>
    /// Timed on the second clip. Example with a 5 s clip: mud moves at 4.4 s, the dumper starts at
    /// 8.5 s, and success fires at 13.5 s.
    /// </summary>
    IEnumerator StopAni2(float t)
    {
        yield return new WaitForSeconds(t-0.6f);
        mudInDumper.SetActive(true);
        mudInMouth.SetActive(false);
        yield return new WaitForSeconds(t - 0.6f - 0.3f);
        dumper.GetComponent<MoveForward>().enabled = true;
        yield return new WaitForSeconds(t);
        print("Complete");
        GameObject.FindWithTag("buttonmanager").GetComponent<ButtonsManager>().Dia_Success();       

    }
}
