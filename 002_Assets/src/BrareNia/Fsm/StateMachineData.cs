/*
 * String-keyed store shared by all states during one machine run.
 */
using System.Collections.Generic;

namespace Assets.BrareNia.Fsm
{
    public class StateMachineData : Dictionary<string, object>
    {
    }
}
