/*
 * Plain data for one participant: name, peer id and auth token.
 */
namespace Assets.BrareNia.Multiplayer.Player
{
    public class Player
    {
        public string Name { get; set; }
        public string PeerID { get; set; }
        public string AuthToken { get; set; }
    }
}
