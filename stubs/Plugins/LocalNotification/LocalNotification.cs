// Stands in for LocalNotification (Android local notifications): there is no device to notify,
// so nothing is shown.
using UnityEngine;

public class LocalNotification
{
    public enum NotificationExecuteMode
    {
        ExactAndAllowWhileIdle
    }

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
    }
}
