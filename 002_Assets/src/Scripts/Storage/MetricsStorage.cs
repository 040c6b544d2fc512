/*
 * Persists the whole MetricsDatabase through the injected IStorage as "metrics.dat".
 */
using Assets.BrareNia.Storage;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Storage
{
    public class MetricsStorage : ApplicationDataPathGenericStorage<MetricsDatabase>
    {
        public MetricsStorage(IStorage storage)
            : base("metrics.dat", storage)
        { 
        }
    }
}
