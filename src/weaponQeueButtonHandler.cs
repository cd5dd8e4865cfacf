using UnityEngine;

/// <summary>
/// A weapon in a barracks build queue slot (also shown, with its collider off, in the inventory):
/// shows how many are queued, and a click (tk2dUIItem SendMessage target) takes one back out of the
/// open barracks' queue.
/// </summary>
public class weaponQeueButtonHandler : MonoBehaviour {

    public int weaponIndex;
    public WeaponManager.WeaponType type;

    public void updateNumbers(int count)
    {
        // Count 3 shows as X3, as on the build buttons.
        transform.Find("count").GetComponent<tk2dTextMesh>().text = "X" + count;
    }

    void RemoveThisFromBuildList()
    {
        WeaponManager.Instance.removeWeaponToBuildList(type, GameManager.Instance.activeBarracksDialog);
    }
}
