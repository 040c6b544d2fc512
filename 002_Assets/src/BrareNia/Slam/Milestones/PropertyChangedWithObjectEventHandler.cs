/*
 * Handler for a property change that also receives the instance that changed.
 */
using System.ComponentModel;

namespace Assets.BrareNia.Slam.Milestones
{
    public delegate void PropertyChangedWithObjectEventHandler(PropertyChangedEventArgs args, INotifyPropertyChanged instance);
}
