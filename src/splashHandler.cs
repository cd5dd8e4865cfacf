/*
 * Unity component that records the game time once in Start; LateUpdate currently does nothing each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class splashHandler : MonoBehaviour
{
    float startTime;
    bool loading = true;

    void Start()
    {
        startTime = Time.time;
    }

    void LateUpdate () {

    }
	
}
