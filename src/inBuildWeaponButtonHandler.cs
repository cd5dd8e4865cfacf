using UnityEngine;

/// <summary>
/// Only finds the GameManager; the click handler does nothing.
/// </summary>
public class inBuildWeaponButtonHandler : MonoBehaviour {

    public GameManager gm;
    public string weaponName;
    // Use this for initialization
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void OnMouseDown()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
