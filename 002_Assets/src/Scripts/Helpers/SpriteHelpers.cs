/*
 * Sets an Image's sprite from Resources paths built from an emblem type's name and value, or from
 * an achievement id.
 */
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Helpers
{
	public static class SpriteHelpers
	{
		public static void LoadEmblem(this Image img, SudokuEmblemsType type, int value)
		{
            img.sprite = Resources.Load<Sprite>($"Emblems/{type}/{value}");
		}

        public static void LoadAchievement(this Image img, string id)
        {
            img.sprite = Resources.Load<Sprite>($"Sprites/Achievements/{id}");
        }
	}
}
