/*
 * Marks in the player data that rating was chosen, then opens the app's store page using the
 * configured store identifier.
 */
using Assets.BrareNia.Ioc;
using Assets.Scripts.Controllers;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Services
{
    public class RateService
    {
        public static void LaunchRate()
        {
            SimpleIoc.Default.GetInstance<PlayerController>().PlayerData.RateClicked = true;
            NPBinding.Utility.OpenStoreLink(NPSettings.Application.StoreIdentifier);
        }
    }
}
