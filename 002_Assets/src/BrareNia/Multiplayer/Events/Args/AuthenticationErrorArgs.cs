using System;

namespace Assets.BrareNia.Multiplayer.Events.Args
{
    /// <summary>
    /// Arguments of a failed sign-in.
    /// </summary>
    public class AuthenticationErrorArgs : EventArgs
    {
    }
}
