/*
 * Spins the object around its Y axis for a timed round started by a rightward swipe, and calls
 * GameOver when the timer runs out. Upward and downward swipes open and close the shop instead.
 * Each trigger entry by a collider tagged Spin counts one spin. Speed and duration come from the
 * stored speed and time upgrade levels.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed;
    public float currentSpeed;
    public Vector3 clickPos;
    public Vector3 releasePos;
    public int spin;
    bool spinned;
    public bool timer;
    public float myTimer;
    public float speedInput;
    public float timeInput;

    void Start()
    {
        

    }

    void Update()
    {
        if (timer)
        {
            // The rate falls linearly with remaining time. With unchanged inputs, speed level 0
            // starts at 1000 degrees per second and drops to 500 halfway through.
            transform.Rotate(new Vector3(0, (currentSpeed*myTimer/(speedInput*timeInput))*currentSpeed, 0) * Time.deltaTime);

        }
        swipe();

        if (timer) {
            if (myTimer > 0)
            {
                myTimer -= Time.deltaTime;
            }
            else
            {
                myTimer = 0;
                timer = false;
                Camera.main.GetComponent<GameController>().GameOver();
             }
           }
}

    public void swipe()
    {
        if (Input.GetKeyDown("mouse 0"))
        {
            clickPos = Input.mousePosition;
            Debug.Log("click");
        }
            
        if (Input.GetKeyUp("mouse 0"))
        {
            Debug.Log("release");
            releasePos = Input.mousePosition;

            // A drag of more than 150 pixels to the right starts a round only while none is
            // running; level 0 gives speed 1000 and 10 seconds, and each level adds 200 and 1.
            if (releasePos.x > clickPos.x + 150 && timer == false){
                Camera.main.GetComponent<GameController>().resetTextSpins();
	            speedInput = PlayerPrefs.GetInt("speedLevel") * 200 + 1000;
                currentSpeed = (PlayerPrefs.GetInt("speedLevel") * 200) + 1000 ;
                myTimer = PlayerPrefs.GetInt("timeLevel") + 10;
                timeInput = PlayerPrefs.GetInt("timeLevel") + 10;
                timer = true;
            }
            else if (releasePos.y > clickPos.y + 150) // Sus
            {
                Camera.main.GetComponent<GameController>().OpenShop();
            }
            else if (releasePos.y < clickPos.y - 150) // Jos 
            {
                Camera.main.GetComponent<GameController>().closeShop();

            }   
        }
    }


    public void changeSpeed(int x)
    {
        speedInput = speedInput + x;
    }

    public void changeTime(int x)
    {
        timeInput = timeInput + x;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Spin")
        {
            Camera.main.GetComponent<GameController>().IncreaseSpins();
        }
    }
}
