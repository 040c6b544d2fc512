using System;
using Assets.BrareNia.Multiplayer.Responses;

namespace Assets.BrareNia.Multiplayer
{
    /// <summary>
    /// Signs the player in to the game's server, by name and password or by device.
    /// </summary>
    public interface IAuthenticationService
    {
        void Authenticate(string username, string password, Action<AuthResponse> sucessCallback, Action<AuthResponseError> errorCalback);

        void Authenticate(string deviceId, Action<AuthResponse> sucessCallback, Action<AuthResponseError> errorCalback);

        void RefreshAuthToken(string authToken, Action<AuthResponse> sucessCallback, Action<AuthResponseError> errorCalback);
    }
}
