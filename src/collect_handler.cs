/*
 * Shows a tappable collect icon over a gold mine or oil drill, or acts as a menu button for the
 * same action, and sends a collect request to GameManager. The hide flag and the renderer always
 * change together. The icon starts hidden and EnableMe shows it after 0 or 60 seconds. It is
 * hidden during attack or battle, when BuildingUpdate flags the building, and by Pach, which plays
 * sound and particles and schedules it to reappear. Menu buttons skip this and use the IfMenu
 * fields instead of a parent building.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class collect_handler : MonoBehaviour
{
    private GameManager gm;
    private BuildingHandler goldMine;
    /// <summary>
    /// While true, OnMouseDown and Pach do nothing.
    /// </summary>
    private bool hide;
    public ParticleSystem ps;

    public bool menuButton;

    public BuildingHandler.BuildingTypes typeIfMenu;
    public int indexIfMenu;
    public int idIfMenu;

    // Use this for initialization
    private void Start()
    {
        if (menuButton) return;

        // The parent must carry the BuildingHandler of the mine or drill.
        goldMine = transform.parent.GetComponent<BuildingHandler>();

        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        hide = true;
        GetComponent<Renderer>().enabled = false;
        // A failed lookup is swallowed, which leaves the icon hidden with no timer started.
        try
        {
            // The icon shows at once only for a building that isn't updating and only within 10
            // seconds of level load; otherwise it waits 60 seconds.
            if (!gm.BuildingUpdate[goldMine.type][goldMine.index] && Time.timeSinceLevelLoad < 10)
            {
                StartCoroutine(EnableMe(0));
            }
            else
            {
                StartCoroutine(EnableMe(60));
            }
        }
        catch (System.Exception)
        { }
    }

    private void FixedUpdate()
    {
        if (menuButton) return;

        if (GameManager.Instance.attackMode || GameManager.Instance.battleMode)
        {
            hide = true;
            GetComponent<Renderer>().enabled = false;
        }
        try
        {
            // These checks compare typeIfMenu, not goldMine.type, so they hide the icon only when
            // that field names the matching type.
            if (typeIfMenu == BuildingHandler.BuildingTypes.goldMine && gm.BuildingUpdate[BuildingHandler.BuildingTypes.goldMine][goldMine.index])
            {
                hide = true;
                GetComponent<Renderer>().enabled = false;
            }

            if (typeIfMenu == BuildingHandler.BuildingTypes.oilDrill && gm.BuildingUpdate[BuildingHandler.BuildingTypes.oilDrill][goldMine.index])
            {
                hide = true;
                GetComponent<Renderer>().enabled = false;
            }
        }
        catch (System.Exception)
        { }
    }

    public void collect()
    {
        // Oil needs OilStorageLevels[0] above zero; with none, a toast in the current language
        // direction replaces the request.
        if (typeIfMenu == BuildingHandler.BuildingTypes.oilDrill && GameManager.Instance.OilStorageLevels[0] == 0)
        {
            GameManager.Instance.showToast(LanguageManager.Instance.IsRTL() ? "لطفا ابتدا مخزن نفت بسازید" : "\u200CNo Storage For Oil!", true);
            return;
        }

        GameManager.Instance.sendCollectRequest(idIfMenu, indexIfMenu, typeIfMenu == BuildingHandler.BuildingTypes.oilDrill);
    }

    private void OnMouseDown()
    {
        if (hide || menuButton) return;

        if (goldMine.type == BuildingHandler.BuildingTypes.oilDrill && GameManager.Instance.OilStorageLevels[0] == 0)
        {
            GameManager.Instance.showToast(LanguageManager.Instance.IsRTL() ? "لطفا ابتدا مخزن نفت بسازید" : "\u200CNo Storage For Oil!", true);
            return;
        }


        GameManager.Instance.sendCollectRequest(goldMine.id, goldMine.index, goldMine.type == BuildingHandler.BuildingTypes.oilDrill);
    }

    public void Pach()
    {
        if (menuButton) return;

        if (hide) return;

        if (goldMine.type == BuildingHandler.BuildingTypes.oilDrill)
        {
            Camera.main.GetComponent<soundHandler>().runEffect("oilCollect");
        }
        else
        {
            Camera.main.GetComponent<soundHandler>().runEffect("collect");
        }

        // Emission runs for 0.6 seconds, then DisableEmission stops it and schedules the icon to
        // return 60 seconds later.
        ps.enableEmission = true;
        hide = true;
        GetComponent<Renderer>().enabled = false;
        StartCoroutine(DisableEmission());
    }

    private IEnumerator DisableEmission()
    {
        yield return new WaitForSeconds(0.6f);
        ps.enableEmission = false;
        StartCoroutine(EnableMe(60));
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        // Intersects the main camera's ray for the screen point with the plane at depth z, using
        // the distance Plane.Raycast reports.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    private IEnumerator EnableMe(int num)
    {
        yield return new WaitForSeconds(num);
        hide = false;
        GetComponent<Renderer>().enabled = true;
    }
}
