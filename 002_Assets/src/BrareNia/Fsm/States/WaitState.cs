using UnityEngine;

namespace Assets.BrareNia.Fsm.States
{
    public class WaitState : StateBase
    {
        private readonly float _duration;
        private float _exitTime;

        public WaitState(float duration)
        {
            _duration = duration;
        }


        /// <summary>
        /// OnEnter is called by the state machine when this state is transitioned into
        /// </summary>
        public override void OnEnter(StateMachineData data)
        {
            // The deadline is fixed on entry, so entering again restarts the full wait.
            _exitTime = Time.time + _duration;
        }

        /// <summary>
        /// Called once during every step of the state machine
        /// </summary>
        public override void OnState(StateMachineData data)
        {
            // Strictly greater. Time.time does not change within a frame, so even a zero duration
            // completes only on a later frame.
            Completed = Time.time > _exitTime;
        }
    }
}
