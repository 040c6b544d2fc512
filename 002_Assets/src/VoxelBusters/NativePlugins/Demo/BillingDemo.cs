/*
 * Empty demo component; its behaviour comes entirely from NPDisabledFeatureDemo.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class BillingDemo : NPDisabledFeatureDemo
	{
	}
}
