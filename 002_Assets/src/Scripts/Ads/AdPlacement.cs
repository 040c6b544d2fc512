/*
 * Describes one ad placement: its id, its availability state and the kind of ad it serves.
 */
using System;

namespace Assets.Scripts.Ads
{
    public class AdPlacement
    {
        public AdPlacement(string id)
        {
            this.Id = id;
            // Type is not set here, so it keeps the enum's default value, while the state-only
            // constructor sets PlacementType.Unknown.
            this.State = PlacementAvailable.Unknown;
        }

        public AdPlacement(string id, PlacementAvailable state)
        {
            this.Id = id;
            this.State = state;
            this.Type = PlacementType.Unknown;
        }

        public AdPlacement(string id, PlacementType type)
        {
            this.Id = id;
            this.State = PlacementAvailable.Unknown;
            this.Type = type;
        }

        public AdPlacement(string id, PlacementAvailable state, PlacementType type)
        {
            this.Id = id;
            this.State = state;
            this.Type = type;
        }

        public string Id { get; private set; }
        public PlacementAvailable State { get; set; }
        public PlacementType Type { get; set; }

        public bool IsPlacementAvailable
        {
            // Unknown counts as available, so a placement whose state was never reported is still
            // treated as showable.
            get { return State == PlacementAvailable.Available || State == PlacementAvailable.Unknown; }
        }
    }
}
