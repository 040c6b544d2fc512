/*
 * Inside this namespace the name EventHandler resolves to this delegate, which takes
 * AuthenticationErrorArgs, and not to System.EventHandler.
 */
using Assets.BrareNia.Multiplayer.Events.Args;

namespace Assets.BrareNia.Multiplayer.Events
{
    public delegate void EventHandler(object sender, AuthenticationErrorArgs args);
}
