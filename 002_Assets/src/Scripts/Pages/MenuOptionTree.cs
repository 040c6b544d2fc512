/*
 * Tracks a tree of menu panels together with the node currently shown. Each node holds a
 * GameObject, its optional BaseGameView and a parent link. Show and Back animate the old panel out
 * and the new one in, then call OnMenuLoaded on the new node's view. The shared back button scales
 * in when leaving the root and out when returning to it. The constructor's node is the root, and
 * later nodes are found by GameObject, optionally narrowed by their parent's GameObject, because
 * one panel may sit under several parents.
 */
using Assets.Scripts.Views;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Pages
{
    public class MenuOptionTree
    {
        readonly GameObject _backOption;
        readonly List<MenuOption> _options = new List<MenuOption>();

        public class MenuOption
        {
            public MenuOption Parent { get; set; }
            public GameObject Option { get; set; }
            /// <summary>
            /// Set from the panel's BaseGameView in AddOption, and null when that component is
            /// absent.
            /// </summary>
            public BaseGameView View { get; set; }
        }

        public MenuOption FirstOption { get; private set; }
        public MenuOption CurrentState { get; private set; }

        public MenuOptionTree(GameObject backOption, MenuOption firstOption)
        {
            _backOption = backOption;
            _options.Add(firstOption);
            FirstOption = firstOption;
            CurrentState = firstOption;
        }

        public MenuOption AddOption(GameObject state, MenuOption parent = null)
        {
            var o = new MenuOption
            {
                Parent = parent,
                Option = state,
                View = state.GetComponent<BaseGameView>()
            };
            // Nodes are kept in insertion order, which decides which match Show picks first.
            _options.Add(o);
            return o;
        }

        public void Show(GameObject option, GameObject parent = null, bool immediate = false)
        {
            MenuOption current;
            if (parent == null)
            {
                // Returns the first node holding this panel, so the earliest-added copy wins when
                // a panel appears more than once.
                current = _options.FirstOrDefault(o => o.Option == option);
            }
            else
            {
                current = _options.FirstOrDefault(o => o.Option == option && o.Parent != null && o.Parent.Option == parent);
            }
            // Immediate mode hides the old panel without animation and shows the new one with a
            // duration of 0.
            if (!immediate)
            {
                PageAnimations.Disappear(CurrentState.Option, true);
                PageAnimations.Appear(current.Option, true);
            }
            else
            {
                PageAnimations.Hide(CurrentState.Option, true);
                PageAnimations.Appear(current.Option, true, 0);
            }
            // Checked before CurrentState changes: leaving the root brings the back button in over
            // half a second.
            if (CurrentState.Parent == null)
            {
                _backOption.transform.DOScale(1, 0.5f);
            }
            CurrentState = current;
            if (current.View != null)
            {
                current.View.OnMenuLoaded();
            }
        }

        public bool Back()
        {
            // Returns false at the root, leaving the caller to decide what happens next. Otherwise
            // the leaving node's view gets OnMenuBack before the parent appears.
            var parent = CurrentState.Parent;
            if (parent == null)
            {
                return false;
            }
            PageAnimations.Disappear(CurrentState.Option, false);
            if (CurrentState.View != null)
            {
                CurrentState.View.OnMenuBack();
            }
            PageAnimations.Appear(parent.Option, false);
            CurrentState = parent;
            // Once back at the root, the back button scales out.
            if (CurrentState.Parent == null)
            {
                _backOption.transform.DOScale(0, 0.5f);
            }
            if (CurrentState.View != null)
            {
                CurrentState.View.OnMenuLoaded();
            }
            return true;
        }

        public void Reset()
        {
            // Every node except the root is hidden at once, the root is shown immediately, and the
            // back button is scaled to zero with no animation.
            foreach (var option in _options)
            {
                if (option != FirstOption)
                {
                    PageAnimations.Hide(option.Option, true);
                }
            }
            PageAnimations.Appear(FirstOption.Option, true, 0);
            _backOption.transform.DOScale(0, 0);
            CurrentState = FirstOption;
        }

        public void ScreenChanged()
        {
            foreach (var option in _options)
            {
                // Hides every panel except the current one, without animation.
                if (option != CurrentState)
                {
                    PageAnimations.Hide(option.Option, true);
                }
            }
        }
    }
}
