/*
 * Drives Unity's internet matchmaker through networkManager to create, find, join or list matches.
 * Creating calls CreateMatch, and on success the server listens, the access token is registered,
 * and the manager starts as host. Finding lists matches by name and joins the last one returned; a
 * successful join registers the token and starts the manager as client. StartMatch combines the
 * two: it joins an existing match or creates one, so the caller ends up either as client or host.
 * Start must run before any callback fires, because the callbacks log through the Match component
 * it fetches.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking.Match;
using System.Collections.Generic;
using System;

public class SimpleMatchMaker : MonoBehaviour {
    public CNetworkManager networkManager;

    /// <summary>
    /// Sibling Match component, fetched in Start and used here only for Log and LogError calls.
    /// </summary>
    private Match match;


    // Use this for initialization
    void Start () {
        match = GetComponent<Match>();
    }

    #region private server match
    /// <summary>
    /// Requests an advertised four-player match with no password, empty client addresses, score 0
    /// and request domain 0, and sends the result to OnInternetMatchCreate. Unlike StartMatch, this
    /// does not start matchMaker itself.
    /// </summary>
    public void CreateInternetMatch(string matchName)
    {
        networkManager.matchMaker.CreateMatch(
            matchName,
            4,
            true,
            "", "", "", 0, 0,
            OnInternetMatchCreate);
    }

    void OnInternetMatchCreate (bool success, string extendedInfo, MatchInfo matchInfo)
    {
        if (success)
        {
            match.Log("Create match succeeded");
            // The token is registered for the match's network id before StartHost, and isHost is
            // set before the host starts.
            NetworkServer.Listen(matchInfo, matchInfo.port);
            Utility.SetAccessTokenForNetwork(matchInfo.networkId, matchInfo.accessToken);
            networkManager.isHost = true;
            networkManager.StartHost(matchInfo);
        }
        else
        {
            match.LogError("Create match failed");
        }
    }

    /// <summary>
    /// Asks for the first page of up to 10 non-private matches whose names match matchName, and
    /// sends the list to OnInternetMatchList.
    /// </summary>
    public void FindInternetMatch(string matchName)
    {
        networkManager.matchMaker.ListMatches(
            0, 10, matchName,
            true, 0, 0, OnInternetMatchList);
    }

    void OnInternetMatchList (bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        if (success)
        {
            if (matches.Count != 0)
            {
                // Joins the newest entry in the list. For example, with three matches returned, it
                // joins matches[2].
                networkManager.matchMaker.JoinMatch(
                    matches[matches.Count - 1].networkId, "", "", "", 0, 0, OnJoinInternetMatch);
            }
            else
            {
                match.Log("No matches in requested room!");
            }
        }
        else
        {
            match.LogError("Couldn't connect to match maker");
        }
    }

    void OnJoinInternetMatch(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        if (success)
        {
            // As on the host side, the token is registered and isClient is set before the client
            // starts.
            Utility.SetAccessTokenForNetwork(matchInfo.networkId, matchInfo.accessToken);
            networkManager.isClient = true;
            networkManager.StartClient(matchInfo);
        }
        else
        {
            match.LogError("Join match failed");
        }
    }
    #endregion
    #region unity mathe maker
    /// <summary>
    /// Starts matchMaker if needed, then lists matches by name. It joins the last match listed, or
    /// creates a new match when the listing fails or comes back empty.
    /// </summary>
    public void StartMatch(string matchName)
    {
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }

        UnityEngine.Networking.Match.NetworkMatch.DataResponseDelegate<List<MatchInfoSnapshot>> callback = delegate (bool success, string extendedInfo, List<MatchInfoSnapshot> responseData) {
            match.Log("ListMatches is success. " + success);
            if (success)
            {
                if (responseData.Count != 0)
                {
                    match.Log("A list of matches was returned. " + responseData.Count);
                    //join the last server (just in case there are two...)
                    networkManager.matchMaker.JoinMatch(
                        responseData[responseData.Count - 1].networkId,
                        "", "", "", 0, 0, OnJoinInternetMatch);
                    return;
                }
                match.Log("the match list is empty.");
            }

            // Reached both on a failed listing and on an empty list. A successful join returns
            // above, so it never also creates a match.
            CreateInternetMatch(matchName);
            return;
        };
        networkManager.matchMaker.ListMatches(0, 10, matchName, true, 0, 0, callback);
    }

    /// <summary>
    /// Diagnostic listing with the same query as StartMatch. It logs each match's name and network
    /// id plus every direct-connect public and private address, and joins nothing.
    /// </summary>
    public void ListMatch(string matchName)
    {
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }

        UnityEngine.Networking.Match.NetworkMatch.DataResponseDelegate<List<MatchInfoSnapshot>> callback = delegate (bool success, string extendedInfo, List<MatchInfoSnapshot> responseData) {
            match.Log("ListMatches is success. " + success + ", " + extendedInfo);
            if (success)
            {
                match.Log("A list of matches was returned. " + responseData.Count);
                for (int i = 0; i < responseData.Count; i++)
                {
                    match.Log("match info is " + responseData[i].name + ", " + responseData[i].networkId);
                    List<MatchInfoSnapshot.MatchInfoDirectConnectSnapshot> list = responseData[i].directConnectInfos;
                    for (int j = 0; j < list.Count; j++)
                    {
                        match.Log("list info " + j + " is " + list[j].publicAddress + ", " + list[j].privateAddress);
                    }
                }
            }
            return;
        };

        networkManager.matchMaker.ListMatches(0, 10, matchName, true, 0, 0, callback);
    }

    public void StopConnection()
    {
        // Teardown is left entirely to the network manager.
        networkManager.StopConnection();
    }
    #endregion
}
