/*
 * Draws a single cell value with the current emblem set, either as a sprite or as text, tinted to
 * match the theme.
 */
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
	public class CellValueView : BaseGameView
	{
		public Text Text;
		public Image Emblem;
		SudokuEmblemCollection _emblems;

		protected override void Start()
		{
			base.Start();
			SetEmblemColor();
		}

		protected override void ThemeChanged(Theme obj)
		{
			base.ThemeChanged(obj);
			SetEmblemColor();
		}

		public void SetEmblems(SudokuEmblemCollection col)
		{
			_emblems = col;
			SetEmblemColor();
		}

		public void SetValue(int value)
		{
			// Without an emblem collection, nothing is drawn.
			if (_emblems == null)
			{
				Emblem.enabled = Text.enabled = false;
				return;
			}
			Emblem.enabled = _emblems.IsIcon;
			Text.enabled = !Emblem.enabled;
			if (_emblems.IsIcon)
			{
				if (value <= 0)
				{
					Emblem.enabled = false;
				}
				else
				{
					SpriteHelpers.LoadEmblem(Emblem, _emblems.Type, value);
					SetEmblemColor();
				}
			}
			else
			{
				// Values are 1-based: value 3 shows _emblems[2]. A value of zero or less leaves
				// the text empty.
				Text.text = value <= 0 ? string.Empty : _emblems[value - 1].Value;
			}

		}

		void SetEmblemColor()
		{
			if (_emblems == null)
			{
				return;
			}
		
			// Colour blocks are tinted white so the sprite's own colours stay untinted. Other
			// icons take the theme's text colour.
			if (_emblems.Type == SudokuEmblemsType.Colorblocks)
			{
				Emblem.color = Color.white;
			}
			else
			{
				Emblem.color = ThemeService.Current.CurrentTheme.TextColor;
			}
		}
	}
}
