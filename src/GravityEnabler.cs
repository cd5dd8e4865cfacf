/*
 * Acts as a press button. On mouse down it refreshes the GameManager's woods, makes each of their
 * Rigidbody2D bodies non-kinematic so physics moves them, greys and shrinks itself, and sends a
 * save-castle request. On mouse up it restores its colour and scale.
 */
using UnityEngine;

public class GravityEnabler : MonoBehaviour {

    private Vector3 firstScale;
    private bool grav = true;
    void Start()
    {
        // Scale at start, used as the base for the pressed size and the size it is restored to.
        firstScale = this.transform.localScale;
    }

    void Update()
    {

    }
    void OnMouseDown()
    {
        GameManager gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Refreshes the woods list before it is read, so bodies placed since the last refresh are
        // included.
        gm.refreshwoods(false);
        var woods = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().woods;
        for (var i = 0; i < woods.Count; i++)
        {
            woods[i].GetComponent<Rigidbody2D>().isKinematic = false;
        }
        GameObject[] dots = GameObject.FindGameObjectsWithTag("dot");

        // Shrinks the button to 1/1.2 of its starting size, about 83%, as pressed feedback.
        this.transform.localScale = firstScale / 1.2f;
        this.GetComponent<tk2dSprite>().color = new Color(.5f, .5f, .5f);
        gm.sendSaveCastleRequest();
    }
    void OnMouseUp()
    {

        this.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f);
        this.transform.localScale = firstScale;
    }



    public void onClick()
    {
    }
}
