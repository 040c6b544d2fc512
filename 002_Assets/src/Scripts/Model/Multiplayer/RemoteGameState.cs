/*
 * States of a remote game: connected, disconnected, the other player quit, or ended.
 */
namespace Assets.Scripts.Model.Multiplayer
{
    public enum RemoteGameState
    {
        Connected, Disconnected, OtherPlayerQuit, Ended
    }
}
