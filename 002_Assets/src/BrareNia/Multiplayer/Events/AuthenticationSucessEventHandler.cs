/*
 * Handler type for successful authentication, taking the sender and an AuthenticationSucessArgs
 * payload.
 */
using Assets.BrareNia.Multiplayer.Events.Args;

namespace Assets.BrareNia.Multiplayer.Events
{
    public delegate void AuthenticationSucessEventHandler(object sender, AuthenticationSucessArgs args);
}
