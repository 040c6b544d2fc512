/*
 * Takes over a button's click. Initialize stores the existing onClick event and replaces it with
 * one that calls OnButtonClicked. Subclasses decide when to run the stored listeners, and Clear
 * puts the original event back.
 */
using System.Collections;
using Assets.BrareNia.Views;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Assets.Scripts.Components
{
	public class ButtonRouter : IoView
	{
		public Button Button;
		Button.ButtonClickedEvent _oldListeners;

		/// <summary>
		/// Must run before InvokeActualListeners or Clear, because both use the stored event.
		/// </summary>
		protected void Initialize()
		{
			_oldListeners = Button.onClick;
			Button.onClick = new Button.ButtonClickedEvent();
			Button.onClick.AddListener(OnButtonClicked);
		}
		
		IEnumerator SetClick()
		{
			yield return new WaitForSeconds(.1f);
		}

		protected virtual void OnButtonClicked()
		{
		}

		protected void InvokeActualListeners()
		{
			_oldListeners.Invoke();
		}

		protected virtual void Clear()
		{
			Button.onClick.RemoveAllListeners();
			Button.onClick = _oldListeners;
		}
	}
}
