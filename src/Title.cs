using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.anyKeyDown)
        {
            // Any key leaves the title screen and loads the first level scene, named a.
            SceneManager.LoadScene("a");
        }
	}
}
