using UnityEngine;

/// <summary>
/// Unity calls these message methods by name on an enabled component, even when empty.
/// </summary>
public  class LeagueManager : MonoBehaviour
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
