/*
 * Unity yield instruction that a coroutine can wait on until other code hands it a result or an
 * exception. Once either is set, reading Result returns the value or rethrows the stored error.
 */
using System;
using UnityEngine;

namespace Assets.BrareNia.Core
{
    public class IoTaskCompletionSource : CustomYieldInstruction
    {
        public IoTaskCompletionSource()
        {
   
        }

        public object Result
        {
            get
            {
                if (_error != null)
                    throw _error;
                return _result;
            }
        }
        private Exception _error;
        private object _result;


        public override bool keepWaiting { get { return _result == null && _error == null; } }
        public void SetResult(object o)
        {
            _result = o;
        }

        public void SetError(Exception e)
        {
            _error = e;
        }
    }
}
