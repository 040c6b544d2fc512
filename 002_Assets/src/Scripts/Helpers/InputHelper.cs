using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class InputHelper
    {
        /// <summary>
        /// Returns true if a character was input
        /// </summary>
        /// <param name="c">Last input character</param>
        public static bool TryGetCharFromKeyboard(out char c)
        {
            c = '\0';
            if (string.IsNullOrEmpty(Input.inputString))
            {
                return false;
            }
            c = Input.inputString[Input.inputString.Length - 1];
            return true;
        }
    }
}
