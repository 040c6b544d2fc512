using Assets.BrareNia.Ioc;
using UnityEngine;

namespace Assets.BrareNia.Behaviours
{
    /// <summary>
    /// Registers the game's services in SimpleIoc.Default when it wakes.
    /// </summary>
    public abstract class IoCBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
            RegisterServices(SimpleIoc.Default);
        }

        protected abstract void RegisterServices(SimpleIoc container);
    }
}
