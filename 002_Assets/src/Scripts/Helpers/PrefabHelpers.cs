/*
 * Attaches a badge prefab loaded from Resources as a child of a game object at a local offset, and
 * points the badge's ButtonRouter at the given button or, when none is given, the object's own
 * Button.
 */
using Assets.Scripts.Components;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
    public static class PrefabHelpers
	{
		public static GameObject AddAdPrefab(this GameObject obj, Button b = null, float x = 0f, float y = 0f)
		{
	        return AddExtraPrefab(obj, b, "Prefabs/ad", x, y);
		}

        public static GameObject AddSszPrefab(this GameObject obj, Button b = null, float x = 0f, float y = 0f)
        {
            return AddExtraPrefab(obj, b, "Prefabs/SSZ", x, y);
        }

	    /// <summary>
	    /// Returns the new badge for Ads or SuperZenkai, and the object itself for null or any
	    /// other feature, so callers get different objects by case.
	    /// </summary>
	    public static GameObject AddLockedPrefab(this GameObject obj, LockedFeatures lockedType, Button b = null, float x = 0f, float y = 0f)
		{
			if (lockedType == null)
				return obj;

			if (lockedType == LockedFeatures.Ads)
				return AddAdPrefab(obj, b, x, y);

			if (lockedType == LockedFeatures.SuperZenkai)
				return AddSszPrefab(obj, b, x, y);

            return obj;
		}

	    private static GameObject AddExtraPrefab(GameObject obj, Button b, string prefab, float x, float y)
	    {
	        var temp = Object.Instantiate(Resources.Load(prefab), obj.transform) as GameObject;
	        temp.transform.localPosition = new Vector2(x, y);
	        b = b ?? obj.GetComponent<Button>();
	        temp.GetComponent<ButtonRouter>().Button = b;

	        return temp;
	    }
    }
}
