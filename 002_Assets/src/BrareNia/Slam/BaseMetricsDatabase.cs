/*
 * Holds milestone data in a dictionary created on first read. The getter never returns null, since
 * assigning null only makes the next read create an empty dictionary.
 */
using Assets.BrareNia.ComponentModel;
using System.Collections.Generic;

namespace Assets.BrareNia.Slam
{
    public class BaseMetricsDatabase : ObservableObject
    {
        private Dictionary<string, object> _data;

        public BaseMetricsDatabase()
        {

        }

        public Dictionary<string, object> MilestoneData
        {
            get { return _data ?? (_data = new Dictionary<string, object>()); }

            set
            {
                _data = value;
            }
        }
    }
}
