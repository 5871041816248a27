/*
 * Keeps a five-life counter for the object it sits on, shows it on a label every frame, and ends
 * the level once through ButtonsManager.Dia_Failed when the lives reach zero.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour {

    public UILabel colliderCounter;

    public bool isCollided;
    bool isLifeOver;
    int howManyTimeCollided;
    public AudioClip collideSound;

	// Use this for initialization
	void Start () {

        howManyTimeCollided = 5;
    
	}	
	// Update is called once per frame
	void Update () {

        colliderCounter.text = "LIFE: " + howManyTimeCollided.ToString();

        if(howManyTimeCollided <= 0 && !isLifeOver)
        {
            GameObject.FindWithTag("buttonmanager").GetComponent<ButtonsManager>().Dia_Failed();
            isLifeOver = true;
        }
	
	}

    void OnCollisionEnter(Collision col)
    {
        print(col.gameObject.tag);
        print(col.gameObject.name);

        // isCollided blocks further losses until a collision exits, so touching two non-Ground
        // objects at once costs one life; the count never goes below 0.
        if(col.collider.tag != "Ground" && !isCollided)
        {
            if(howManyTimeCollided > 0)
            {
                howManyTimeCollided--;
            }
            
            isCollided = true;
        }
        
    }
    void OnCollisionExit()
    {
        isCollided = false;
    }
}
