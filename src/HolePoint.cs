/*
 * Lets the player click one marked spot to dig the level's hole, then hands play over to the ball.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HolePoint : MonoBehaviour
{
    public bool clicked = false;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Digs the hole only if no HolePoint has been clicked, so each level gets exactly one
    /// hole.
    /// </summary>
    void OnMouseDown()
    {
        GameObject[] list = GameObject.FindGameObjectsWithTag("HolePoint");

        foreach (GameObject spot in list) {
            HolePoint hp = spot.GetComponent<HolePoint>();
            // A spot that is already clicked fails this skip and returns, so a repeat click does
            // nothing.
            if (hp == this && !clicked) { continue; }
            if (hp.clicked)
            {
                return;
            }
        }
        clicked = true;

        // The hole is a hidden child of the clicked spot.
        GameObject hole = transform.Find("Hole").gameObject;
        hole.SetActive(true);

        // Every marker is hidden, including those of spots that were not chosen.
        foreach (GameObject spot in list)
        {
            SpriteRenderer marker = spot.GetComponent<SpriteRenderer>();
            marker.enabled = false;
        }

        GameObject ball = GameObject.Find("Ball");
        Ball ballScript = ball.GetComponent<Ball>();
        GameObject.Find("Shovel").SetActive(false);
        ballScript.enablePowerMeter();
        // Setting ready lets Ball accept shots.
        ballScript.ready = true;
        GameObject prompt = GameObject.Find("DigPrompt");
        prompt.transform.localScale = Vector3.zero;
        GameObject hud = GameObject.Find("HUD");
        hud.transform.localScale = Vector3.one;
    }
}
