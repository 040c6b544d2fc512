/*
 * Base for view models. It adds a lazily created binding controller and SafeRun helpers that retry
 * a function and hand back a value plus the last exception instead of throwing.
 */
using System;
using Assets.BrareNia.ComponentModel;
using Assets.BrareNia.ComponentModel.Binding;
using UnityEngine;

namespace Assets.BrareNia.ViewModels
{
    public abstract class GameViewModelBase : ObservableObject
    {
        private DataBindingController _binder;

        #region ViewModelBase Members

        protected DataBindingController Binder
        {
            get
            {
                return _binder ?? (_binder = new DataBindingController());
            }
        }

        #endregion

        protected T SafeRun<T>(Func<T> f)
        {
            Exception exception;
            var returnT = SafeRun(f, out exception);
            if (exception != null)
            {
                // An exception with a non-null result means a retry succeeded after a failure, or
                // a value type returned its default, so it goes to LogException. A null result
                // after every try failed goes to LogError.
                if (returnT != null)
                    Debug.LogException(exception);
                else
                    Debug.LogError(exception);
            }
            return returnT;
        }

        protected T SafeRun<T>(Func<T> f, out Exception e, int nrOfTries = 3)
        {
            // e keeps the last failure even when a later try succeeds, which the overload above
            // relies on.
            e = null;
            // With the default of 3, f runs at most three times. A count of 0 or less still runs
            // it once, because the test comes after the body.
            do
            {
                try
                {
                    return f();
                }
                catch (Exception ex)
                {
                    e = ex;
                }
            }
            while (--nrOfTries > 0);
            // Reached only when every try threw.
            return default(T);
        }
    }
}
