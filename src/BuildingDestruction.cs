/*
 * Moves this effect object onto a building and switches on its child effects: only Kalaghz, or
 * Kalaghz together with Destruction.
 */
using UnityEngine;

public class BuildingDestruction : MonoBehaviour {

    public void activeKalaghz(Transform buildingTransf)
    {
        this.transform.position = buildingTransf.position;
        this.transform.Find("Kalaghz").gameObject.SetActive(true);
    }

    public void destructBuilding(Transform buildingTransf)
    {
        this.transform.position = buildingTransf.position;
        this.transform.Find("Kalaghz").gameObject.SetActive(true);
        this.transform.Find("Destruction").gameObject.SetActive(true);
    }
}
