/*
 * Keeps its object alive across scene loads so the music continues.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
    }
}
