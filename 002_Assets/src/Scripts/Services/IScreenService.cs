/*
 * Screen orientation and size, with an event raised when the screen size changes.
 */
using System;

namespace Assets.Scripts.Services
{
    public interface IScreenService
    {
        event EventHandler ScreenSizeChanged;
        bool IsPortrait { get; }
        float ScreenWidth { get; }
        float ScreenHeight { get; }
    }
}
