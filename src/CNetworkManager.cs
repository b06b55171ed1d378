using UnityEngine.Networking;

// The game's network manager; SimpleMatchMaker marks whether it hosts or joined
public class CNetworkManager : NetworkManager
{
    public bool isHost;
    public bool isClient;

    public void StopConnection()
    {
        if (isHost)
        {
            StopHost();
        }
        else if (isClient)
        {
            StopClient();
        }
        isHost = false;
        isClient = false;
    }
}
