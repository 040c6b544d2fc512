/*
 * Offers a static store-opening entry point that holds no logic.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class IapService
    {
        public static void OpenStoreForSuperZenkai()
        {
        }
    }
}
