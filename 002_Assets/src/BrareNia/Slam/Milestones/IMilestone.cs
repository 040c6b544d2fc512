/*
 * Milestone contract: an id, a float goal and progress, settable completion and unlock flags, and
 * cleanup. Changes are announced through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Assets.BrareNia.Slam.Milestones
{
    public interface IMilestone : INotifyPropertyChanged
    {
        string Id { get; }
        float Goal { get; }
        float Progress { get; }
        bool HasProgress { get; }
        bool IsCompleted { get; set; }
        bool IsUnlocked { get; set; }
        void Cleanup();
    }
}
