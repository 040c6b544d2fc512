/*
 * Connects the inspector-chosen vertical scrollbar to the ScrollRect during Awake.
 */
using Assets.BrareNia.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
	public class VerticalScrollViewerBarSetterBehaviour : IoView 
	{
		public ScrollRect Scroll;
		public Scrollbar VerticalBar;

		protected override void Awake()
		{
			base.Awake();
			Scroll.verticalScrollbar = VerticalBar;
		}
	}
}
