/*
 * Base for setting toggle buttons: a click calls ToogleProp and redraws, and DisabledImage marks
 * the off state.
 */
using Assets.BrareNia.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
	[RequireComponent(typeof(Button))]
	public abstract class SettingsAwareBehaviourBase : IoView
	{
		public GameObject DisabledImage;
		public abstract bool GetPropValue();
		public abstract void ToogleProp();
		protected override void Start()
		{
			base.Start();
			GetComponent<Button>()
				.onClick.AddListener(() =>
				{
					ToogleProp();
					UpdateProp();
				});
			UpdateProp();
		}

		/// <summary>
		/// The disabled image is shown exactly when the property is false.
		/// </summary>
		protected void UpdateProp() => DisabledImage.SetActive(!GetPropValue());
	}
}
