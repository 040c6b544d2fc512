// Stand-in for Unity's UnityEngine.Input and KeyCode: the host presses keys for the next frame; during that frame each
// pressed key reads as gone down and come up again (a tap), and the characters it types are in inputString.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        private static readonly KeyCode[] SubmitKeys = { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
        private static List<KeyCode> _pending = new List<KeyCode>();
        private static List<KeyCode> _pressed = new List<KeyCode>();

        /// <summary>
        /// Presses a key during the next frame: it goes down and comes up again in that frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            _pending.Add(key);
        }

        public static bool anyKeyDown
        {
            get { return _pressed.Count > 0; }
        }

        /// <summary>
        /// The characters the frame's keys typed: digits, lower-case letters, space, '\b' and '\n'.
        /// </summary>
        public static string inputString
        {
            get { return new string(_pressed.Select(Character).Where(c => c != '\0').ToArray()); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _pressed.Contains(key);
        }

        /// <summary>
        /// The "Submit" button is Return, keypad Enter or Space; no other button is set up.
        /// </summary>
        public static bool GetButtonUp(string buttonName)
        {
            return buttonName == "Submit" && _pressed.Any(SubmitKeys.Contains);
        }

        /// <summary>
        /// Called by the PlayerLoop as a frame begins: the keys pressed for it become the frame's keys.
        /// </summary>
        internal static void BeginFrame()
        {
            _pressed = _pending;
            _pending = new List<KeyCode>();
        }

        internal static void Reset()
        {
            _pending.Clear();
            _pressed.Clear();
        }

        private static char Character(KeyCode key)
        {
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
            {
                return (char)('0' + (key - KeyCode.Alpha0));
            }
            if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
            {
                return (char)('0' + (key - KeyCode.Keypad0));
            }
            if (key >= KeyCode.A && key <= KeyCode.Z)
            {
                return (char)('a' + (key - KeyCode.A));
            }
            switch (key)
            {
                case KeyCode.Space:
                    return ' ';
                case KeyCode.Backspace:
                    return '\b';
                case KeyCode.Return:
                case KeyCode.KeypadEnter:
                    return '\n';
                default:
                    return '\0';
            }
        }
    }
}
