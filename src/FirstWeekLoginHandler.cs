using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The seven-day starter login gifts (WeekDailyLoginGifts): one child per day, marked like the
/// monthly slots with a "tick" for a claimed day and a "glow" for the day to claim, and holding the
/// day's rewards in its LoginRewardHandler, which shows them when clicked.
/// </summary>
public class FirstWeekLoginHandler : MonoBehaviour {

    /// <summary>
    /// available is the number of days already claimed. The next day glows while a starter reward
    /// is available (RewardManager.loginAvailabe).
    /// </summary>
    public void initantiation(int available)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform day = transform.GetChild(i);
            day.Find("tick").localScale = i < available ? Vector3.one : Vector3.zero;
            day.Find("glow").localScale = (i == available && RewardManager.Instance.loginAvailabe) ? Vector3.one : Vector3.zero;
        }
    }

    public void setObject(int index, List<RewardManager.Reward> rewards)
    {
        transform.GetChild(index).GetComponent<LoginRewardHandler>().rewards = rewards;
    }
}
