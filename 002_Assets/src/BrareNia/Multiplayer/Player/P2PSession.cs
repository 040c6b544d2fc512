/*
 * Holds match connection details: the local player, host and port as strings, the other players
 * and the match id.
 */
using System.Collections.Generic;

namespace Assets.BrareNia.Multiplayer.Player
{
    public class P2PSession
    {
        public Player Player { get; set; }
        public string Host { get; set; }
        public string Port { get; set; }
        public List<Player> OtherPlayers { get; set; }
        public string MatchId { get; set; }
    }
}
