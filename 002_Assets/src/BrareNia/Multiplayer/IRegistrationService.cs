/*
 * Account registration contract with two overloads: one takes a username and password, the other
 * takes only a device id. Each reports a RegistrationResponse or a RegistrationErrorResponse
 * through callbacks.
 */
using Assets.BrareNia.Multiplayer.Responses;
using GameSparks.Core;
using System;
using UnityEngine;

namespace Assets.BrareNia.Multiplayer
{
    public interface IRegistrationService
    {
        void Register(string username, string password, Action<RegistrationResponse> sucessCallback, Action<RegistrationErrorResponse> errorCalback);
        void Register(string deviceId, Action<RegistrationResponse> sucessCallback, Action<RegistrationErrorResponse> errorCalback);
    }
}
