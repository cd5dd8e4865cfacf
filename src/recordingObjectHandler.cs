using UnityEngine;


/// <summary>
/// Carries no fields and no logic; both callbacks are empty.
/// </summary>
public class recordingObjectHandler : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
