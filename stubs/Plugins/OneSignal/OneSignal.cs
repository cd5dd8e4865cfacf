// Stands in for the OneSignal push SDK: the init builder, the subscription switch and tags are
// taken, but no push service is reached, so the subscription state never gets a user id and the
// subscription observer is never called.
public class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }

    static readonly OSSubscriptionState subscription = new OSSubscriptionState();

    public static OSInFocusDisplayOption inFocusDisplayType;

#pragma warning disable CS0067
    public static event SubscriptionObservable subscriptionObserver;
#pragma warning restore CS0067

    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        return new UnityBuilder();
    }

    // Without a user id and push token the device is not subscribed, whatever the switch says.
    public static void SetSubscription(bool enable)
    {
    }

    public static void SendTag(string tagName, string tagValue)
    {
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        OSPermissionSubscriptionState state = new OSPermissionSubscriptionState();
        state.subscriptionStatus = subscription;
        return state;
    }
}

public class OSSubscriptionState
{
    public string userId;
    public string pushToken;
    public bool subscribed;
}

public class OSSubscriptionStateChanges
{
    public OSSubscriptionState to;
}

public class OSPermissionSubscriptionState
{
    public OSSubscriptionState subscriptionStatus;
}

public class OSNotificationOpenedResult
{
}
