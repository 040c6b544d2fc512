// Stand-in for the GameSparks client SDK's GameSparks.Platforms.IGameSparksTimer, the timer interface the game's
// IControlledTimer extends. Nothing calls it.
namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
    }
}
