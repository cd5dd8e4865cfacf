// Stands in for the Heyzap ads SDK: there is no ad network, so no ad is ever available; fetching
// and showing report failure to the display listener.
namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
        }
    }

    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            if (listener != null)
                listener("fetch_failed", null);
        }

        public static bool IsAvailable()
        {
            return false;
        }

        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
            if (listener != null)
                listener("failed", showOptions.Tag);
        }
    }

    public class HZIncentivizedShowOptions
    {
        public string Tag;
        public string IncentivizedInfo;
    }
}
