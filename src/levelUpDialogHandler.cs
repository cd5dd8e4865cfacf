using UnityEngine;
using System.Collections;

/// <summary>
/// The level-up badge RewardManager creates: shows the new level, then closes itself.
/// </summary>
public class levelUpDialogHandler : MonoBehaviour {

    public float showTime = 3f;

    public void showLevelUpDialog(int level)
    {
        transform.Find("level").GetComponent<tk2dTextMesh>().text = level + "";
    }

    /// <summary>
    /// A coroutine: destroys the dialog after showTime seconds, so each level-up gets a new one.
    /// </summary>
    public IEnumerator closeLevelUpDialog()
    {
        yield return new WaitForSeconds(showTime);
        Destroy(gameObject);
    }
}
