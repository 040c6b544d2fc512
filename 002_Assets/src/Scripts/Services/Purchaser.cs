using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class Purchaser : MonoBehaviour
    {
        public void BuyFullVersion()
        {
        }
    }
}
