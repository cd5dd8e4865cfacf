using UnityEngine;

/// <summary>
/// Drives the tutorial hints: startState makes the step current in GameManager.toutorialState and
/// shows that step's hint item. A hint item (toutorialItemHandler) starts the next step when it is
/// shown through.
/// </summary>
public class ToutorialHandler : MonoBehaviour {

    /// <summary>
    /// Hint prefab for each tutorial step, indexed by step; a step without a hint has no entry.
    /// </summary>
    public GameObject[] stateItems;

    public void startState(int state)
    {
        GameManager.Instance.toutorialState = state;
        if (state >= stateItems.Length || stateItems[state] == null)
        {
            return;
        }
        GameObject item = Instantiate(stateItems[state]) as GameObject;
        item.GetComponent<toutorialItemHandler>().state = state;
    }
}
