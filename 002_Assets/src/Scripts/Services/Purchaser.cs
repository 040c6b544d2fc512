/*
 * Buys the full_version product through the native billing plugin. On success it sets
 * SuperZenkaiAcquired on the player data taken from the IoC container, then saves. On failure it
 * logs the error and changes nothing.
 */
using Assets.BrareNia.Ioc;
using Assets.Scripts.Controllers;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Services
{
    public class Purchaser : MonoBehaviour
    {
        private const string FullVersionProductId = "full_version";

        public void BuyFullVersion()
        {
            NPBinding.Billing.BuyProduct(FullVersionProductId, (paid, error) =>
            {
                if (!paid)
                {
                    Debug.Log("Full version not bought: " + error);
                    return;
                }

                var playerController = SimpleIoc.Default.GetInstance<PlayerController>();
                playerController.PlayerData.SuperZenkaiAcquired = true;
                playerController.Save();
            });
        }
    }
}
