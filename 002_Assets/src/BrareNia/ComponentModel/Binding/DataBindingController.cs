using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Assets.BrareNia.ComponentModel.Binding
{
    /// <summary>
    /// Keeps a view's bindings: a callback runs when its source raises PropertyChanged for the bound property (or for
    /// any property), until Dispose unbinds them all.
    /// </summary>
    public class DataBindingController
    {
        private readonly List<Action> _unbinders = new List<Action>();

        public void Bind<T>(T source, string propertyName, Action<T> callback, bool invokeNow = true) where T : INotifyPropertyChanged
        {
            PropertyChangedEventHandler handler = (sender, e) =>
            {
                if (propertyName == null || string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                {
                    callback(source);
                }
            };
            source.PropertyChanged += handler;
            _unbinders.Add(() => source.PropertyChanged -= handler);
            if (invokeNow)
            {
                callback(source);
            }
        }

        public void Bind<T>(T source, Action<T> callback, bool invokeNow = true) where T : INotifyPropertyChanged
        {
            Bind(source, null, callback, invokeNow);
        }

        public void Dispose()
        {
            foreach (var unbind in _unbinders)
            {
                unbind();
            }
            _unbinders.Clear();
        }
    }
}
