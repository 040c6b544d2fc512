/*
 * Handler for a property change that receives the changed instance and returns a float.
 */
using System.ComponentModel;

namespace Assets.BrareNia.Slam.Milestones
{
    public delegate float PropertyChangedWithObjectForProgressEventHandler(PropertyChangedEventArgs args, INotifyPropertyChanged instance);
}
