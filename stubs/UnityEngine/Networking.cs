// Plain in-process stand-in for Unity's networking (UNet) and its match-making service, a game's
// server that is not rebuilt: the service keeps the matches made in this process, callbacks get
// its answer at once, and no network is used.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
    public enum NetworkID : ulong
    {
    }

    public class NetworkAccessToken
    {
    }

    public class NetworkManager : MonoBehaviour
    {
        public NetworkMatch matchMaker;
        public MatchInfo matchInfo;     // the match this manager hosts or joined

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StartHost(MatchInfo info)
        {
            // Only records the match; UNet's StartHost also starts a server and a local client,
            // and neither happens here.
            matchInfo = info;
        }

        public void StartClient(MatchInfo info)
        {
            matchInfo = info;
        }

        // Ends the hosted match
        public void StopHost()
        {
            // With no match recorded, this line throws, whereas UNet's StopHost needs no
            // match-maker match; StopClient below does the same.
            MatchService.End(matchInfo.networkId);
            matchInfo = null;
        }

        // Leaves the joined match
        public void StopClient()
        {
            MatchService.Leave(matchInfo.networkId);
            matchInfo = null;
        }
    }

    public static class NetworkServer
    {
        // No network is used, so listening always succeeds
        public static bool Listen(MatchInfo matchInfo, int listenPort)
        {
            return true;
        }
    }

    public static class Utility
    {
        // No relay runs here, so nothing checks the token
        public static void SetAccessTokenForNetwork(NetworkID netId, NetworkAccessToken accessToken)
        {
        }
    }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        public int port;                // no relay here, so no port
        public NetworkID networkId;
        public NetworkAccessToken accessToken = new NetworkAccessToken();
    }

    public class MatchInfoSnapshot
    {
        public string name;
        public NetworkID networkId;
        public int maxSize;
        public int currentSize;
        public bool isPrivate;
        public List<MatchInfoDirectConnectSnapshot> directConnectInfos = new List<MatchInfoDirectConnectSnapshot>();

        public class MatchInfoDirectConnectSnapshot
        {
            public string publicAddress;
            public string privateAddress;
        }
    }

    public class NetworkMatch : MonoBehaviour
    {
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        /// <summary>
        /// UNet answers match-maker requests later, through a returned Coroutine; this stub returns
        /// nothing and calls the callback before it returns.
        /// </summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            NetworkID netId = MatchService.Create(matchName, (int)matchSize, matchAdvertise, matchPassword);
            Answer(MatchService.Join(netId, matchPassword, publicClientAddress, privateClientAddress), callback);
        }

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            callback(true, "", MatchService.List(matchNameFilter, filterOutPrivateMatchesFromResults).Skip(startPageNumber * resultPageSize).Take(resultPageSize).ToList());
        }

        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            Answer(MatchService.Join(netId, matchPassword, publicClientAddress, privateClientAddress), callback);
        }

        static void Answer(MatchInfo info, DataResponseDelegate<MatchInfo> callback)
        {
            callback(info != null, info != null ? "" : "Match is unknown or full", info);
        }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    // The match-making service: the matches made in this process
    public static class MatchService
    {
        class Entry
        {
            public MatchInfoSnapshot snapshot;
            public bool advertise;
            public string password;
        }

        static readonly List<Entry> matches = new List<Entry>();
        static ulong lastId;

        internal static NetworkID Create(string name, int size, bool advertise, string password)
        {
            Entry entry = new Entry { advertise = advertise, password = password };
            entry.snapshot = new MatchInfoSnapshot { name = name, networkId = (NetworkID)(++lastId), maxSize = size, isPrivate = password != "" };
            matches.Add(entry);
            return entry.snapshot.networkId;
        }

        internal static IEnumerable<MatchInfoSnapshot> List(string nameFilter, bool filterOutPrivate)
        {
            return matches.Where(m => m.advertise && m.snapshot.name.Contains(nameFilter) && !(filterOutPrivate && m.snapshot.isPrivate)).Select(m => m.snapshot);
        }

        // Takes a seat and the joiner's addresses; null when the match is unknown, full or locked
        internal static MatchInfo Join(NetworkID networkId, string password, string publicAddress, string privateAddress)
        {
            Entry entry = matches.Find(m => m.snapshot.networkId == networkId);
            if (entry == null || entry.password != password || entry.snapshot.currentSize >= entry.snapshot.maxSize)
            {
                return null;
            }
            entry.snapshot.currentSize++;
            entry.snapshot.directConnectInfos.Add(new MatchInfoSnapshot.MatchInfoDirectConnectSnapshot { publicAddress = publicAddress, privateAddress = privateAddress });
            return new MatchInfo { networkId = networkId };
        }

        internal static void Leave(NetworkID networkId)
        {
            Entry entry = matches.Find(m => m.snapshot.networkId == networkId);
            if (entry != null)
            {
                entry.snapshot.currentSize--;
            }
        }

        internal static void End(NetworkID networkId)
        {
            matches.RemoveAll(m => m.snapshot.networkId == networkId);
        }
    }
}
