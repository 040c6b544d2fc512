/*
 * Persists AdUnlockableContent through the injected IStorage under the file name "ads.dat".
 */
using Assets.BrareNia.Storage;
using Assets.Scripts.Model;

namespace Assets.Scripts.Storage
{
    public class AdUnlockableContentStorage : ApplicationDataPathGenericStorage<AdUnlockableContent>
    {
        public AdUnlockableContentStorage(IStorage storage) : base("ads.dat", storage)
        {
        }
    }
}
