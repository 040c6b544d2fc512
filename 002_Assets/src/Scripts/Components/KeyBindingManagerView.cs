/*
 * Lets the player rebind the Hint, Last Valid Board, Annotations and Eraser keys. Clicking a label
 * opens a full-screen capture popup, the next key pressed is stored through that label's setter,
 * and the label shows the new key.
 */
using System;
using Assets.BrareNia.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class KeyBindingManagerView : IoView<PlayerController>
    {
        public GameObject FullScreenPopup;
        public Text Hint;
        public Text LastValidBoard;
        public Text Annotations;
        public Text Eraser;
        PlayerKeyBindings _bindings;

        Action<KeyCode> _setter;
        Text _currLabel;

        protected override void Start()
        {
            // DataContext is the PlayerController, so the bindings edited here are the live player
            // data object.
            _bindings = DataContext.PlayerData.KeyBindings;

            // Each label gets a getter and setter pair over one PlayerKeyBindings property.
            Configure(Annotations, () => _bindings.Pencil, k => _bindings.Pencil = k);
            Configure(LastValidBoard, () => _bindings.LastValidBoard, k => _bindings.LastValidBoard = k);
            Configure(Hint, () => _bindings.Hint, k => _bindings.Hint = k);
            Configure(Eraser, () => _bindings.Eraser, k => _bindings.Eraser = k);
        }

        /// <summary>
        /// Shows the current key. A click remembers which label and setter to use and opens the
        /// popup that waits for a key.
        /// </summary>
        void Configure(Text label, Func<KeyCode> get, Action<KeyCode> set)
        {
            label.text = get().ToString();
            label.GetComponentInParent<Button>()
                .onClick.AddListener(() =>
                {
                    _currLabel = label;
                    _setter = set;
                    FullScreenPopup.SetActive(true);
                });
        }

        void Update()
        {
            // Keys are captured only while the popup is open.
            if (!FullScreenPopup.activeSelf)
                return;

            if (Input.anyKeyDown)
            {
                // Scans KeyCode values in enum order and takes the first one pressed this frame.
                // If several keys go down together, the one earliest in the enum wins.
                foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(keyCode))
                    {
                        KeySelected(keyCode);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the popup first, then stores the key and updates the remembered label.
        /// </summary>
        void KeySelected(KeyCode keyCode)
        {
            FullScreenPopup.SetActive(false);
            _setter(keyCode);
            _currLabel.text = keyCode.ToString();
        }

        /// <summary>
        /// Re-reads all four bindings into the labels, for when they were changed elsewhere.
        /// </summary>
        public void Refresh()
        {
            Hint.text = _bindings.Hint.ToString();
            LastValidBoard.text = _bindings.LastValidBoard.ToString();
            Annotations.text = _bindings.Pencil.ToString();
            Eraser.text = _bindings.Eraser.ToString();
        }
    }
}
