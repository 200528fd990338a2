/*
 * Drives the golf ball each frame. Slow motion is snapped to a full stop. While the ball is
 * stopped and ready, the player turns the meter with the Turn axis, holds Space to charge power
 * and releases it to let the charge drain, and the ball is then struck along the meter's angle.
 * Entering a trigger tagged Hole, or the G-O-D key combo, plays a sound and loads the next scene
 * three seconds later. HolePoint sets ready and shows the HUD that Start hides.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{
    public string nextLevel = "";
    public Rigidbody2D rb;
    public GameObject powerMeter;
    public GameObject powerDisplay;
    public bool startedPoweringUp = false;
    public bool releasingPower = false;
    public float power = 0;
    public float maxPower = 0;
    public bool stopped = false;
    public bool ready = false;

    public Camera cam;

    public AudioSource ballHit;
    public AudioSource ballInHole;
    
    public int strokeCount = 0;

    // Use this for initialization
    void Start ()
	{
	    rb = GetComponent<Rigidbody2D>();
        GameObject hud = GameObject.Find("HUD");
        // The HUD stays hidden until HolePoint sets its scale back to one after a hole is dug.
        hud.transform.localScale = Vector3.zero;
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hole")
        {
            ballInHole.Play();
            StartCoroutine(loadNext());
            // Clearing ready blocks further shots while the delayed scene load is pending.
            ready = false;
            rb.velocity = Vector3.zero;
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetKey(KeyCode.Escape))
	    {
	        Application.Quit();
	    }

        // Holding G, O and D together sinks the ball once, as if it reached the hole.
        if (Input.anyKeyDown && Input.GetKey(KeyCode.G) && Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.D))
        {
            ballInHole.Play();
            StartCoroutine(loadNext());
            ready = false;
            rb.velocity = Vector3.zero;
        }

        float velocity = Mathf.Abs(rb.velocity.magnitude);
        // Speeds under 0.5 count as rest, so the ball halts instead of creeping and a new shot can
        // begin.
        if (velocity > 0 && velocity < .5)
        {
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0;
            stopped = true;
        }
        else
        {
            stopped = velocity == 0;
        }

	    if (stopped && ready)
	    {
	        enablePowerMeter();
            // Each unit of Turn input rotates the meter 3 degrees per frame.
            powerMeter.transform.Rotate(0f, 0f, -Input.GetAxis("Turn") * 3);
            if (Input.GetKeyDown(KeyCode.Space))
            {
                startedPoweringUp = true;
            }

	        // Letting go of Space switches from charging to draining, and the shot fires only
	        // after the drain reaches zero.
	        if (startedPoweringUp && !Input.GetKey(KeyCode.Space))
	        {
                releasingPower = true;
	        }

            if (startedPoweringUp && !releasingPower)
            {
                // Charging adds 5 per second and is capped at 5, so a full charge takes one
                // second. maxPower keeps the peak for the shot.
                power += 5f * Time.deltaTime;
                if (power > 5f)
                {
                    power = 5f;
                }
                if (power > maxPower)
                {
                    maxPower = power;
                }
            }

	        if (startedPoweringUp && releasingPower)
	        {
	            disablePowerMeter();
                // Draining at 12 per second shrinks the bar back before the ball is hit.
                power -= 12f * Time.deltaTime;
	            if (power < 0)
	            {
	                power = 0;
	                float Y = Mathf.Sin(Mathf.Deg2Rad * powerMeter.transform.rotation.eulerAngles.z);
	                float X = Mathf.Cos(Mathf.Deg2Rad * powerMeter.transform.rotation.eulerAngles.z);
	                // The force uses peak power rather than current power. For example, maxPower 5
	                // at 90 degrees gives (0, 2000).
	                float actualY = Y*maxPower*400;
	                float actualX = X*maxPower*400;
	                Debug.Log("rot: " + powerMeter.transform.rotation.z + " X: " + actualX + " Y: " + actualY);
                    rb.AddForce(new Vector2(actualX, actualY));
	                startedPoweringUp = false;
	                releasingPower = false;
	                maxPower = 0;
                    ballHit.Play();
	                strokeCount++;
                    GameObject.Find("Strokes").GetComponent<Text>().text = strokeCount.ToString();
                }
            }
            // The bar's length is 1.3 plus the current power.
            powerMeter.transform.localScale = new Vector3(1.3f + power, .15f, 1f);
	    }
	    else
	    {
	        disablePowerMeter();
	    }
	}

    public void disablePowerMeter()
    {
        SpriteRenderer meter = powerDisplay.GetComponent<SpriteRenderer>();
        meter.enabled = false;
    }

    public void enablePowerMeter()
    {
        SpriteRenderer meter = powerDisplay.GetComponent<SpriteRenderer>();
        meter.enabled = true;
    }

    public IEnumerator loadNext()
    {
        yield return new WaitForSeconds(3f);
        // The scene name is read from the object named Ball, not from this instance's field.
        String nextLevel = GameObject.Find("Ball").GetComponent<Ball>().nextLevel;
        SceneManager.LoadScene(nextLevel);
    }
}
