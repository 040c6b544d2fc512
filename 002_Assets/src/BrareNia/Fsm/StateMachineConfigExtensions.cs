/*
 * Fluent helpers that append ready-made states to a state machine configuration: a timed wait, and
 * switching a game object's 2D collider on or off. The collider is looked up when the state runs,
 * not when it is added, so the object needs its Collider2D only by then. The overloads on the
 * control configuration hand the state to its setter and return the owning configuration, so the
 * chain can go on.
 */
using Assets.BrareNia.Fsm.States;
using UnityEngine;

namespace Assets.BrareNia.Fsm
{
    public static class StateMachineConfigExtensions
    {
        /// <summary>
        /// Appends a wait of the given seconds of scaled game time.
        /// </summary>
        public static StateMachineConfiguration Wait(this StateMachineConfiguration config, float seconds)
        {
            return config.Then(new WaitState(seconds));
        }
        
        public static StateMachineConfiguration ThenDisableCollider2D(this StateMachineConfiguration config, GameObject parent)
        {
            return config.Then( new SingleActionState(_ => parent.GetComponent<Collider2D>().enabled = false));
        }
        
        public static StateMachineConfiguration ThenEnableCollider2D(this StateMachineConfiguration config, GameObject parent) {
            return config.Then(new SingleActionState(_ => parent.GetComponent<Collider2D>().enabled = true));
        }

        public static StateMachineConfiguration ThenDisableCollider2D(this StateMachineConfiguration.StateMachineControlConfiguration config, GameObject parent)
        {
            config.StateSetter( new SingleActionState(_ => parent.GetComponent<Collider2D>().enabled = false));
            return config.StateMachineConfiguration;
        }
        
        public static StateMachineConfiguration ThenEnableCollider2D(this StateMachineConfiguration.StateMachineControlConfiguration config, GameObject parent) {
            config.StateSetter(new SingleActionState(_ => parent.GetComponent<Collider2D>().enabled = true));
            return config.StateMachineConfiguration;
        }

    }
}
