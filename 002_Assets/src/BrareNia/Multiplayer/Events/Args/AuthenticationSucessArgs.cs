using System;

namespace Assets.BrareNia.Multiplayer.Events.Args
{
    /// <summary>
    /// Arguments of a sign-in that went through.
    /// </summary>
    public class AuthenticationSucessArgs : EventArgs
    {
    }
}
