/*
 * Sets up a lab button on Start: it finds the GameManager by its tag, finds the level and price
 * text meshes among its children, and records the sprite id it starts with.
 */
using UnityEngine;


public class LabButtonHandler : MonoBehaviour {

    public GameManager gm;
    public string name;
    public int index;
    public bool material;

    private tk2dTextMesh level;
    private tk2dTextMesh price;
    int first_sprite;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        level = (transform.Find("weaponLevelPrefab")).GetComponentInChildren<tk2dTextMesh>();
        price = (transform.Find("gold_text_shade")).GetComponentInChildren<tk2dTextMesh>();
        first_sprite = GetComponent<tk2dSprite>().spriteId;

    }
    void sendInLabUpdateRequest()
    {
    }
    public void updateNumbers()
    {
    }
}
