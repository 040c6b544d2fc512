/*
 * A milestone that attaches to a metrics database of type T and detaches from it again.
 */
namespace Assets.BrareNia.Slam.Milestones
{
    public interface IGenericGameMilestone<T> : IMilestone where T : BaseMetricsDatabase
    {
        void Attach(T metrics);
        void Detach();
    }
}
