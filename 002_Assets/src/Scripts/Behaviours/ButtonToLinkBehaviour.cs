/*
 * Makes a Button open Url through Application.OpenURL on every click, with the listener added in
 * Start.
 */
using Assets.BrareNia.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
    [RequireComponent(typeof (Button))]
    public class ButtonToLinkBehaviour : IoView
    {
        public string Url;

        protected override void Start()
        {
            base.Start();
            GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(Url));
        }
    }
}
