using UnityEngine;

namespace TeltaNix.Manager
{
    // TeltaNix settings
    [CreateAssetMenu(menuName = "TeltaNix/Settings")]
    public class ROFLSettings : ScriptableObject
    {
        // GIFT
        public bool showAnnounce;               // If you want to show your ads for Gift event
        [Header("Gift")]
        public int notifyStage = 1;             // After passing cleared stage, will display gift ads.
        public string facebookGiftUrl;          // Link for facebook which include gift event information
        public string giftCode;                 // gift code
        public int giftCoins;                   // gift coins

        [Header("Diffuse")]
        public string marketUrl;                // Link for app market, which will display developer's other app

        [Header("Switchers")]
        public string SERVICE_UNAVAILABLE = "SERVICE_UNAVAILABLE";
        public bool enableDiffuse = true;       // This enable diffuse page
        public bool enableRate = true;          // This enable rate popup
        /// <summary>
        /// Rating prompt is not shown before this stage number.
        /// </summary>
        public int requestRatingStage = 5;      // start stage to display rating popup ... by default set to 5 stage

        public bool enableLeaderboard = true;   // Leaderboard availabled - Must change Google Service Settings
        public bool enableAchievement = true;   // Achievement availabled - Must change Google Service Settings
        public bool enableIAP = true;           // Set to true to use TeltaNix IAP

        [Header("Ads Rate")]
        public int adsStartStage = 3;
        /// <summary>
        /// Compared against a generated integer; a banner is shown only when that integer is below
        /// this value.
        /// </summary>
        public int adsSpawnRate = 5;   // if generated integer is less this value, banner ads will be displayed        
    }
}
