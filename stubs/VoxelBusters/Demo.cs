// Stand-in for the VoxelBusters native plugins' demo support that the game's disabled demo scripts name: their base
// behaviour, the address book contact and the utility scroll view. None does anything.
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
    public class NPDisabledFeatureDemo : MonoBehaviour
    {
    }
}

namespace VoxelBusters.NativePlugins
{
    public class AddressBookContact
    {
    }
}

namespace VoxelBusters.Utility
{
    public class GUIScrollView
    {
    }
}
