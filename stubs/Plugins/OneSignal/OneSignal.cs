// Stands in for the OneSignal push SDK: the init builder and tags are taken, and no push service is
// reached, so nothing is ever pushed. Subscribing plays the service's plain part: the device gets a
// user id made on this machine, and the subscription observer is called with the change.
using System;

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

    static string userId;
    static bool subscribed;

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static event SubscriptionObservable subscriptionObserver;

    public static UnityBuilder StartInit(string appId, string googleProjectNumber)
    {
        return new UnityBuilder();
    }

    public static void SetSubscription(bool enable)
    {
        if (enable == subscribed) return;
        subscribed = enable;
        userId = userId ?? Guid.NewGuid().ToString();
        subscriptionObserver?.Invoke(new OSSubscriptionStateChanges { to = State() });
    }

    public static void SendTag(string tagName, string tagValue)
    {
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        OSPermissionSubscriptionState state = new OSPermissionSubscriptionState();
        state.subscriptionStatus = State();
        return state;
    }

    static OSSubscriptionState State()
    {
        return new OSSubscriptionState { userId = userId, subscribed = subscribed };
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
