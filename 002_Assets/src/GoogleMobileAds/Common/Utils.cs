/*
 * Turns encoded image bytes into a Unity texture, whose 1×1 placeholder LoadImage resizes;
 * unloadable data throws InvalidOperationException.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    internal class Utils
    {
        public static Texture2D GetTexture2DFromByteArray(byte[] img)
        {
            var texture = new Texture2D(1, 1);

            if (!texture.LoadImage(img))
            {
                throw new InvalidOperationException(@"Could not load custom native template
                        image asset as texture");
            }

            return texture;
        }
    }
}
