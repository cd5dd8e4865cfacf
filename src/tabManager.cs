/*
 * Drives one tab of a four-tab strip whose buttons are children 0 to 3 of this object's parent.
 * Each Show method first destroys the list entries left from the previous view. It then asks the
 * GameManager found in Start for a category of messages, news or tops. Last, it recolors the strip
 * so the other tabs are gray and this object's own sprite is white. While this object is not
 * rendered, Update keeps putting the strip back to its default, with child 3 white.
 */
using UnityEngine;

public class tabManager : MonoBehaviour
{



    public GameManager gm;
    /// <summary>
    /// Renderer of this object, cached in Start and polled every frame for visibility.
    /// </summary>
    private Renderer r;


    // Use this for initialization
    void Start()
    {

        // An object tagged GameManager that carries a GameManager component must exist when this
        // starts; otherwise the chained call throws or leaves gm null.
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        r = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // isVisible stays false while no camera renders the object, so this reset repeats on every
        // frame the tab is out of view.
        if (r.isVisible == false)
        {
            //hide
            transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.white;
            transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
            transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
            transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        }
    }

    void ShowMessages()
    {
        // Old entries are removed before the request so items from the previous view do not mix
        // with the new list. Destroy is deferred to the end of the frame, so the old items still
        // exist until then.
        removeAllShowingMessages();
        gm.sendGetMessagesRequest("messages");
        // Children 1 to 3 are grayed and this object's sprite is whitened; child 0 is not touched
        // here. The other message views follow the same pattern with their own indices: defence
        // grays 0, 1 and 3, attack grays 0, 2 and 3, and news grays 0 to 2.
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }


    void ShowDeffences()
    {
        removeAllShowingMessages();
        gm.sendGetMessagesRequest("defence");
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void ShowAttacks()
    {
        removeAllShowingMessages();
        gm.sendGetMessagesRequest("attack");
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void ShowNews()
    {
        removeAllShowingMessages();
        gm.sendGetNewsRequest();
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void ShowTopPlayer()
    {
        // The tops views clear entries tagged tops_item rather than message_item. They gray all
        // four children before whitening this object, so if this object is one of those children
        // the final white assignment wins.
        removeAllShowingTops();
        // Category strings for the tops views are rank, attack, defence and rob, one per method.
        gm.sendGetTopsRequest("rank");
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void ShowTopAttackers()
    {
        removeAllShowingTops();
        gm.sendGetTopsRequest("attack");
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void ShowTopDefenders()
    {
        removeAllShowingTops();
        gm.sendGetTopsRequest("defence");
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void ShowTopRobbers()
    {
        removeAllShowingTops();
        gm.sendGetTopsRequest("rob");
        transform.parent.GetChild(0).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(1).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(2).GetComponent<tk2dSprite>().color = Color.gray;
        transform.parent.GetChild(3).GetComponent<tk2dSprite>().color = Color.gray;
        GetComponent<tk2dSprite>().color = Color.white;
    }

    void removeAllShowingMessages()
    {
        // FindGameObjectsWithTag returns only active objects, so inactive message items survive
        // this sweep.
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("message_item"))
        {
            Destroy(g.gameObject);
        }
    }

    void removeAllShowingTops()
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("tops_item"))
        {
            Destroy(g.gameObject);
        }
    }
}
