/*
 * Persists PlayerData through the injected IStorage as "playerData.dat".
 */
using Assets.BrareNia.Storage;
using Assets.Scripts.Model;

namespace Assets.Scripts.Storage
{
    public class PlayerDataStorage : ApplicationDataPathGenericStorage<PlayerData>
    {
        public PlayerDataStorage(IStorage storage) : base("playerData.dat", storage)
        {
        }
    }
}
