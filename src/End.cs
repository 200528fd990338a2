using UnityEngine;
using UnityEngine.SceneManagement;

public class End : MonoBehaviour
{
    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    // Any key on the end screen quits the application.
	    if (Input.anyKeyDown)
	    {
	        Application.Quit();
	    }
	}
}
