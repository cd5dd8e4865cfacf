using UnityEngine;

/// <summary>
/// One ticket of a chest's pop-up: shows the reward's icon and value in its "Icon" and "Value"
/// children.
/// </summary>
public class PopUpRewardHandler : MonoBehaviour {

    public RewardManager.Reward me;

    public void showPop(int value, RewardManager.RewardType type, RewardManager.Reward reward)
    {
        me = reward;
        showReward(transform, type, value);
    }

    /// <summary>
    /// Fills a reward item's "Icon" sprite and "Value" text the way RewardManager.prepare fills the
    /// daily slots: sprite boost 0, gold 1, oil 2, time 3, gem 4; gold and oil as formatted
    /// numbers, time and boost as durations, the rest as the plain value.
    /// </summary>
    public static void showReward(Transform item, RewardManager.RewardType type, int value)
    {
        tk2dSprite icon = item.Find("Icon").GetComponent<tk2dSprite>();
        tk2dTextMesh valueText = item.Find("Value").GetComponent<tk2dTextMesh>();
        valueText.text = value + "";
        switch (type)
        {
            case RewardManager.RewardType.ticketBoost:
                icon.spriteId = 0;
                valueText.text = GameManager.Instance.stilizeTime(value, true);
                break;
            case RewardManager.RewardType.ticketGold:
                icon.spriteId = 1;
                valueText.text = GameManager.FormatNumber(value);
                break;
            case RewardManager.RewardType.ticketOil:
                icon.spriteId = 2;
                valueText.text = GameManager.FormatNumber(value);
                break;
            case RewardManager.RewardType.ticketTime:
                icon.spriteId = 3;
                valueText.text = GameManager.Instance.stilizeTime(value, true);
                break;
            case RewardManager.RewardType.rewardGem:
                icon.spriteId = 4;
                break;
        }
    }
}
