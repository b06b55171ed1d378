// Plain stand-in for the platform's game services bridge (sign-in, leaderboards, achievements),
// which can't be had here: nothing signs in; it keeps that it was initialized.
using TeltaNix.Manager;
using TeltaNix.Utils;

namespace TeltaNix.Bridge
{
    public class ServicesManager : Singleton<ServicesManager>
    {
        public bool initialized;

        public void Initialize()
        {
            initialized = true;
            ROFLManager.Log("Services initialized");
        }
    }
}
