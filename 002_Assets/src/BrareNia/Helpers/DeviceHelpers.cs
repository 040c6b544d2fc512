using UnityEngine;

namespace Assets.BrareNia.Helpers
{
    public static class DeviceHelpers
    {
        //max inches for a phone, pretty simple right? :)
        private const float MaxPhoneDiagonalSize = 6.5f;

        /// <summary>
        /// Assuming Screen.dpi == DPI and that points == pixels
        /// </summary>
        public static float DeviceDiagonalSizeInInches()
        {
            // 1080x1920 at 400 dpi gives 2.7 by 4.8, about 5.5 inches. Screen.dpi is 0 when
            // unknown.
            var w = Screen.width/Screen.dpi;
            var h = Screen.height/Screen.dpi;
            var result = Mathf.Sqrt((Mathf.Pow(w, 2) + Mathf.Pow(h, 2)));
            Debug.Log("Getting device inches: " + result);
            return result;
        }

        public static bool IsTablet()
        {
            return false;
        }
    }
}
