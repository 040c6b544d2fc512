/*
 * Adapts GameSparks SDK requests to the program's authentication and registration service
 * interfaces. Each method builds a request and sends it with separate success and error callbacks.
 * It then wraps the SDK response in the matching Sparks response or error type and passes it to
 * the caller's callback, so results reach the caller only through those callbacks. The
 * authentication callbacks also write the outcome to the Unity log.
 */
using System;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNiaSparks.Responses.Auth;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using RegistrationResponse = Assets.BrareNia.Multiplayer.Responses.RegistrationResponse;

namespace Assets.BrareNiaSparks.Authentication
{
    public class SparksAuthenticationService : IAuthenticationService
    {
        #region IAuthenticationService Members

        public void Authenticate(string username, string password, Action<AuthResponse> sucessCallback, Action<AuthResponseError> errorCalback)
        {
            // Username and password are set on the request before Send; the SDK decides which
            // callback runs.
            new AuthenticationRequest()
            .SetUserName(username)
            .SetPassword(password)
            .Send(responseSucess =>
            {
                Debug.Log("Authentication Sucess\n");
                var response = new SparksAuthenticationResponse(responseSucess);
                sucessCallback(response);
            },
            (AuthenticationResponse responseError) =>
            {
                // The raw error JSON is logged before it is wrapped for the caller.
                Debug.Log("Authentication Error: " + responseError.Errors.JSON + "\n");
                var erroResponse = new SparksAuthenticationErrorResponse(responseError);
                errorCalback(erroResponse);
            });
        }

        public void RefreshAuthToken(string authToken, Action<AuthResponse> sucessCallback, Action<AuthResponseError> errorCalback)
        {
        }

        public void Authenticate(string deviceId, Action<AuthResponse> sucessCallback, Action<AuthResponseError> errorCalback)
        {
            // Handles both responses the same way as the username and password overload above.
            new DeviceAuthenticationRequest()
            .Send(responseSucess =>
            {
                Debug.Log("Authentication Sucess\n");
                var response = new SparksAuthenticationResponse(responseSucess);
                sucessCallback(response);
            },
            (AuthenticationResponse responseError) =>
            {
                Debug.Log("Authentication Error: " + responseError.Errors.JSON + "\n");
                var erroResponse = new SparksAuthenticationErrorResponse(responseError);
                errorCalback(erroResponse);
            });
        }

        #endregion
    }

    public class SparksRegistrationService : IRegistrationService
    {
        #region IRegistrationService Members

        public void Register(string username, string password, Action<RegistrationResponse> sucessCallback, Action<RegistrationErrorResponse> errorCalback)
        {
            new RegistrationRequest()
              .SetUserName(username)
              .SetPassword(password)
              .Send((GameSparks.Api.Responses.RegistrationResponse responseSucess) =>
              {
                  // Unlike authentication, registration results are not logged.
                  var response = new SparksRegistrationResponse(responseSucess);
                  sucessCallback(response);
              },
              (GameSparks.Api.Responses.RegistrationResponse responseError) =>
              {
                  var erroResponse = new SparksRegistrationErrorResponse(responseError);
                  errorCalback(erroResponse);
              });
        }

        public void Register(string deviceId, Action<RegistrationResponse> sucessCallback, Action<RegistrationErrorResponse> errorCalback)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
