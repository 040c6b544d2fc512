/*
 * Base for machine states: keeps a Completed flag that Reset clears, offers empty enter, step and
 * exit hooks, and bases equality, hashing and text on an optional key object passed in by
 * subclasses.
 */
namespace Assets.BrareNia.Fsm.States
{
    public abstract class StateBase : IState
    {
        private readonly object _obj;

        protected StateBase(object hashEqualObj)
        {
            _obj = hashEqualObj;
        }

        protected StateBase()
        {
        }

        #region IState Members

        public virtual bool Completed { get; protected set; }

        public virtual void Reset()
        {
            Completed = false;
        }

        public virtual void OnEnter(StateMachineData data)
        {
 
        }

        public virtual void OnState(StateMachineData data)
        {
       
        }

        public virtual void OnExit(StateMachineData data)
        {
 
        }

        #endregion

        protected bool Equals(StateBase other)
        {
            // Without a key, a state equals only itself, as its hash follows its identity.
            return _obj != null ? Equals(_obj, other._obj) : ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Different subclasses never compare equal, even when they share the same key.
            if (obj.GetType() != GetType()) return false;
            return Equals((StateBase) obj);
        }

        public override int GetHashCode()
        {
            // Keeps the hash consistent with Equals: the key's hash when there is one, the
            // identity hash otherwise.
            return _obj != null ? _obj.GetHashCode() : base.GetHashCode();
        }

        public static bool operator ==(StateBase left, StateBase right)
        {
            // Uses the static object.Equals, so null operands are handled before the virtual
            // Equals runs.
            return Equals(left, right);
        }

        public static bool operator !=(StateBase left, StateBase right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
             return _obj != null ? _obj.ToString() : base.ToString();
        }
    }
}
