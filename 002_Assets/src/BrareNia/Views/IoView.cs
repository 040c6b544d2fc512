/*
 * Base MonoBehaviour for views. It creates a binding controller and a state machine only on first
 * use and disposes whichever exist in OnDestroy. It resolves services from SimpleIoc.Default and,
 * when UsesLocalizedResources is true at Awake, subscribes to ResourceManager language changes,
 * unsubscribing on destroy. Start defers AfterStart to the end of the frame. IoView<T> fills
 * DataContext from the container before the base Awake runs, and StateMachineView steps its state
 * machine each frame while it is running.
 */
using System;
using System.Collections;
using Assets.BrareNia.ComponentModel.Binding;
using Assets.BrareNia.Fsm;
using Assets.BrareNia.Ioc;
using Assets.BrareNia.Resources;
using UnityEngine;

namespace Assets.BrareNia.Views
{
    public class IoView : MonoBehaviour
    {
        private DataBindingController _binder;
        private FiniteStateMachine _stateMachine;

        public IoView()
        {
            // Defaults to true, so localized views get OnLanguageChanged once during Awake.
            // UsesLocalizedResources stays false unless a subclass sets it before base.Awake runs.
            CallLanguageChangedOnAwake = true;
        }

        protected DataBindingController Binder
        {
            get
            {
                return _binder ?? (_binder = new DataBindingController());
            }
        }

        protected FiniteStateMachine StateMachine
        {
            get
            {
                return _stateMachine ?? (_stateMachine = new FiniteStateMachine());
            }
        }

        protected bool UsesLocalizedResources { get; set; }

        protected bool CallLanguageChangedOnAwake { get; set; }

        protected T GetService<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        #region MonoBehaviour Events

        protected virtual void Awake()
        {
            if (UsesLocalizedResources)
            {
                ResourceManager.Instance.LanguageChanged += Instance_LanguageChanged;
                // Runs the handler once so localized content is set up without waiting for a
                // change event.
                if (CallLanguageChangedOnAwake)
                    OnLanguageChanged();
            }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            OnLanguageChanged();
        }

        protected virtual void OnLanguageChanged()
        {
        }

        protected virtual void Start()
        {
            // AfterStart waits until the end of the frame in which Start ran.
            StartCoroutine(WaitForEndOfFrame(AfterStart));
        }

        protected virtual void AfterStart()
        {
        }

        protected virtual void OnDestroy()
        {
            // Reads the fields rather than the properties, so nothing is created only to be
            // disposed.
            if (_binder != null)
                _binder.Dispose();
            if (_stateMachine != null)
                _stateMachine.Dispose();
            // UsesLocalizedResources must hold the same value it had in Awake for this to undo the
            // subscription.
            if (UsesLocalizedResources)
            {
                ResourceManager.Instance.LanguageChanged -= Instance_LanguageChanged;
            }
        }

        #endregion

        #region Methods

        protected void RunOnEndOfFrame(System.Action a)
        {
            StartCoroutine(WaitForEndOfFrame(a));
        }

        private IEnumerator WaitForEndOfFrame(System.Action a)
        {
            // If the object is destroyed or deactivated first, the coroutine stops and the action
            // never runs.
            yield return new WaitForEndOfFrame();
            a();
        }

        #endregion
    }

    public class IoView<T> : IoView
    {
        #region Properties

        public T DataContext { get; set; }

        #endregion

        #region MonoBehaviour Events

        protected override void Awake()
        {
            // Resolved before base.Awake, so an OnLanguageChanged triggered there can already use
            // DataContext.
            DataContext = GetService<T>();
            base.Awake();
        }

        #endregion
    }

    public class StateMachineView : IoView
    {
        #region Lifecycle Events

        protected virtual void Update()
        {
            // If nothing has created the state machine yet, the first Update creates it through
            // the property.
            if (StateMachine.IsRunning)
                StateMachine.Step();
        }

        #endregion
    }
}
