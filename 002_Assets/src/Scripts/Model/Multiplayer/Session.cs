/*
 * Empty class; it holds no state and has only a parameterless constructor.
 */
namespace Assets.Scripts.Model.Multiplayer
{
    public class Session
    {        
        public Session()
        {
        }
    }
}
