/*
 * Counts named events in a dictionary of totals. Increment adds a missing name at 0, adds one and
 * raises PropertyChanged with an empty name, meaning all properties. Get returns 0 for unknown
 * names. The generic overloads key by ToString, so an enum value counts under its name. Writes
 * through the indexer or Add raise no event.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace Assets.BrareNia.Slam
{
    public class EventCounter : Dictionary<string, int>, INotifyPropertyChanged
    {
        public int Total
        {
            get { return Values.Sum(); }
        }

        public void Increment(string name)
        {
            if (!ContainsKey(name))
            {
                Add(name, 0);
            }
            this[name]++;
            OnPropertyChanged();
        }

        public void Increment<T>(T name)
        {
            Increment(name.ToString());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged()
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs( string.Empty));
        }

        public int Get(string id)
        {
            if (ContainsKey(id))
            {
                return this[id];
            }
            return 0;
        }

        public int Get<T>(T id)
        {
            return Get(id.ToString());
        }

        public override string ToString()
        {
            // One 'name count' line per entry, in dictionary order.
            var sb = new StringBuilder();

            foreach (var pair in this)
            {
                sb.AppendLine(pair.Key + " " + pair.Value);
            }

            return sb.ToString();
        }
    }
}
