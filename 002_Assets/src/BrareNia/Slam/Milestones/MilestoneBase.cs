/*
 * Tracks one milestone's goal, progress, completion and unlock state, and feeds Progress from
 * observed objects. Subclasses bind to objects that raise PropertyChanged. Configure bindings run
 * a callback and leave Progress as it is, while ConfigureForProgress bindings return the new
 * Progress. A single handler per observed object runs every binding that matches the changed
 * property, and ClearBindings detaches it from all of them. Identity is the Id, which defaults to
 * the runtime type name.
 */
using System;
using System.Collections.Generic;
using Assets.BrareNia.ComponentModel;
using System.ComponentModel;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Slam.Milestones
{



    public abstract class MilestoneBase : ObservableObject, IMilestone, IEquatable<MilestoneBase>
    {

        public string Id { get; set; }

        public ICollection<string> Dependencies { get; protected set; }
        public bool IsMission { get; protected set; }

        protected MilestoneBase()
        {
            Dependencies = new List<string>();
            Id = GetType().Name;
        }

        private float _goal;

        public float Goal
        {
            get { return _goal; }
            protected set
            {
                _goal = value;
                // Setting any goal, 0 included, marks the milestone as having progress.
                HasProgress = true;
            }
        }

        float _progress;

        public float Progress
        {
            get { return _progress; }
            set
            {
                // Change events fire only on a real change; Cleanup's reset to 0 raises one only
                // when Progress was not already 0.
                if (_progress == value)
                {
                    return;
                }
                _progress = value;
                RaisePropertyChanged(ProgressPropertyName);
            }
        }

        public bool HasProgress { get; protected set; }


        public const string ProgressPropertyName = "Progress";


        public const string IsCompletedPropertyName = "IsCompleted";

        private bool _isCompleted;

        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }

            set
            {
                if (_isCompleted == value)
                {
                    return;
                }
                _isCompleted = value;
                RaisePropertyChanged(IsCompletedPropertyName);
            }
        }

        public virtual bool IsUnlocked { get; set; }

        #region Extension Functions

        protected MilestoneBase WithDependency<T>()
        {
            // Records the type's name, the same value a milestone of that type gets as its default
            // Id.
            Dependencies.Add(typeof(T).Name);
            return this;
        }

        #endregion

        # region Member
        readonly List<Binding> _bindings = new List<Binding>();

        # endregion

        #region Methods
        protected void Configure(INotifyPropertyChanged obj,
                                      PropertyChangedWithObjectEventHandler callback, string propName = null)
        {
            _bindings.Add(new Binding
                              {
                                  Object = obj,
                                  Callback = ((s, a) =>
                                  {
                                      callback(s, a);
                                      // Leaves the progress a progress binding keeps as it is.
                                      return Progress;
                                  }),
                                  PropertyName = propName
                              });


            // One handler an object: it runs every binding of that object.
            obj.PropertyChanged -= obj_PropertyChanged;
            obj.PropertyChanged += obj_PropertyChanged;

        }

        protected void ConfigureForProgress(INotifyPropertyChanged obj,
                                      PropertyChangedWithObjectForProgressEventHandler callback, string propName = null)
        {
            _bindings.Add(new Binding
            {
                Object = obj,
                Callback = callback,
                PropertyName = propName
            });

            obj.PropertyChanged -= obj_PropertyChanged;
            obj.PropertyChanged += obj_PropertyChanged;
            // Runs once immediately so Progress is set before any change arrives. This call also
            // re-runs any earlier binding on the same object whose name matches or is empty.
            obj_PropertyChanged(obj, new PropertyChangedEventArgs(propName));
        }

        private void obj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A binding matches when its object is the sender by reference and its name is empty
            // or equals the changed one. ToList takes a snapshot, so a callback that adds or
            // clears bindings does not break the loop.
            var bindings = _bindings.Where(b => b.Object == sender).Where(b => string.IsNullOrEmpty(b.PropertyName) || b.PropertyName == e.PropertyName).ToList();
            foreach (var binding in bindings)
            {
                var progress = binding.Callback.Invoke(e, binding.Object);
                // Each matching binding writes Progress in registration order, so with several
                // bindings the last one's value stands.
                Progress = progress;
            }
        }

        public virtual void Cleanup()
        {
            ClearBindings();
            Progress = 0;
            IsCompleted = false;
        }

        protected void ClearBindings()
        {
            foreach (var binding in _bindings)
            {
                // Each binding unsubscribes its object; removing a handler that is no longer
                // attached does nothing, so repeated objects are harmless.
                binding.Object.PropertyChanged -= obj_PropertyChanged;
            }
            _bindings.Clear();
        }

        #endregion

        private class Binding
        {
            public INotifyPropertyChanged Object { get; set; }
            public PropertyChangedWithObjectForProgressEventHandler Callback { get; set; }

            public string PropertyName { get; set; }
        }

        public override string ToString()
        {
            return string.Format("{0} - Unlocked:{1} - Completed:{2}", Id, IsUnlocked, IsCompleted);
        }

        #region Equality members

        public bool Equals(MilestoneBase other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Equals(MilestoneBase) ignores runtime type, while this overload needs the same type,
            // so two subclasses sharing an Id match by one and not the other.
            if (obj.GetType() != GetType()) return false;
            return Equals((MilestoneBase)obj);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }

        #endregion
    }

}
