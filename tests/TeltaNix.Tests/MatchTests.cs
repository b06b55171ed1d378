/*
 * Drives two SimpleMatchMaker objects through the in-process match service. The first to ask for a
 * room name hosts it, and the second to ask joins that same match. Listing the room and searching
 * another room name are checked against the text in SceneTest's log. After both stop, the same
 * room name gives a fresh match.
 */
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace TeltaNix.Tests
{
    public class MatchTests : SceneTest
    {
        SimpleMatchMaker MakeMatchMaker(string name)
        {
            GameObject gameObject = Make(name);
            SimpleMatchMaker matchMaker = gameObject.AddComponent<SimpleMatchMaker>();
            matchMaker.networkManager = gameObject.AddComponent<CNetworkManager>();
            gameObject.AddComponent<Match>();
            gameObject.SetActive(true);
            return matchMaker;
        }

        [Fact]
        public void StartMatchCreatesThenJoinsAndStopConnectionLeaves()
        {
            SimpleMatchMaker first = MakeMatchMaker("First");
            SimpleMatchMaker second = MakeMatchMaker("Second");
            Frames(1);
            first.StartMatch("room");
            Assert.True(first.networkManager.isHost);
            second.StartMatch("room");
            Assert.True(second.networkManager.isClient);
            NetworkID room = first.networkManager.matchInfo.networkId;
            Assert.Equal(room, second.networkManager.matchInfo.networkId);

            second.ListMatch("room");
            Assert.Contains("match info is room, " + room, log.ToString());
            Assert.Contains("list info 1 is ", log.ToString());
            second.FindInternetMatch("hall");
            Assert.Contains("No matches in requested room!", log.ToString());

            // The client leaves first and frees its seat, then the host ends the match.
            second.StopConnection();
            first.StopConnection();
            Assert.False(first.networkManager.isHost || first.networkManager.isClient || second.networkManager.isClient);
            first.StartMatch("room");
            Assert.True(first.networkManager.isHost);
            // Ending the host removed the match from MatchService, so this StartMatch creates a
            // new one with the next id rather than joining the old one.
            Assert.NotEqual(room, first.networkManager.matchInfo.networkId);
        }
    }
}
