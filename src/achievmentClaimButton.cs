using UnityEngine;

/// <summary>
/// The claim button of an achievement or message row, and the "more" button of a message row. Rows
/// set activate once there is something to claim or open; a click (tk2dUIItem SendMessage target)
/// opens link when it is set, otherwise claims messageId: an achievement through
/// GameManager.sendClaimAchievmentRequest, any other message as a personal message with msg.
/// </summary>
public class achievmentClaimButton : MonoBehaviour {

    public bool activate;
    public int messageId;
    public message msg;
    public string link;

    public void onClick()
    {
        if (!activate)
        {
            return;
        }
        if (!string.IsNullOrEmpty(link))
        {
            Application.OpenURL(link);
            return;
        }
        // Claimed once; the reply refreshes the rows.
        activate = false;
        // Server message type 3 is an achievement (see WebSocketManager's message list handler).
        if (msg.type == 3)
        {
            GameManager.Instance.sendClaimAchievmentRequest(messageId);
        }
        else
        {
            WebServiceUtil.sendClaimMessageRequest(GameManager.Instance, messageId, RewardManager.messageType.personalMessage, msg);
        }
    }
}
