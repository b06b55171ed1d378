// Plain stand-in for the ad network bridge, which can't be had here: no ad is served; it keeps what
// was asked, so that a caller can see it.
using TeltaNix.Manager;
using TeltaNix.Utils;

namespace TeltaNix.Bridge
{
    public class AdsManager : Singleton<AdsManager>
    {
        public bool initialized;
        public bool bannerShown;

        public void Initialize()
        {
            initialized = true;
            ROFLManager.Log("Ads initialized");
        }

        public void ShowBannerAd()
        {
            bannerShown = true;
            ROFLManager.Log("Banner shown");
        }

        public void HideBannerAd()
        {
            bannerShown = false;
            ROFLManager.Log("Banner hidden");
        }
    }
}
