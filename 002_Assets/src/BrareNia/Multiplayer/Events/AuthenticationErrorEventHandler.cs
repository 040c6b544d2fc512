/*
 * Handler type for failed authentication, taking the sender and an AuthenticationErrorArgs
 * payload.
 */
using Assets.BrareNia.Multiplayer.Events.Args;

namespace Assets.BrareNia.Multiplayer.Events
{
    public delegate void AuthenticationErrorEventHandler(object sender, AuthenticationErrorArgs args);
}
