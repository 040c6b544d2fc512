/*
 * An empty MonoBehaviour; DisallowMultipleComponent lets Unity attach at most one per GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
}
