// Stand-in for the GameSparks client SDK's requests: each builds a JSON object (its class name under "@class", the
// fields set) and sends it through GS, answering the success or the error callback with its typed response.
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameSparks.Api.Requests
{
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        private readonly JObject _request = new JObject();
        private readonly Func<string, TResponse> _toResponse;

        protected GSTypedRequest(Func<string, TResponse> toResponse)
        {
            // This stub puts the bare type name under "@class", where the SDK's requests carry it
            // with a leading dot, as in ".LogEventRequest".
            _request["@class"] = GetType().Name;
            _toResponse = toResponse;
        }

        protected TRequest Set(string key, JToken value)
        {
            _request[key] = value;
            return (TRequest)this;
        }

        /// <summary>
        /// Sends the request; timeoutMillis 0 is the SDK's default wait.
        /// </summary>
        public void Send(Action<TResponse> onSuccess, Action<TResponse> onError, int timeoutMillis = 0)
        {
            GS.Send(_request.ToString(Formatting.None), timeoutMillis, answer =>
            {
                var response = _toResponse(answer);
                var callback = response.HasErrors ? onError : onSuccess;
                if (callback != null)
                    callback(response);
            });
        }
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base(json => new AuthenticationResponse(json))
        {
        }

        public AuthenticationRequest SetUserName(string userName)
        {
            return Set("userName", userName);
        }

        public AuthenticationRequest SetPassword(string password)
        {
            return Set("password", password);
        }
    }

    /// <summary>
    /// Signs in with this device's id, which the SDK adds itself.
    /// </summary>
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base(json => new AuthenticationResponse(json))
        {
            Set("deviceId", SystemInfo.deviceUniqueIdentifier);
        }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base(json => new RegistrationResponse(json))
        {
        }

        public RegistrationRequest SetUserName(string userName)
        {
            return Set("userName", userName);
        }

        public RegistrationRequest SetPassword(string password)
        {
            return Set("password", password);
        }

        public RegistrationRequest SetDisplayName(string displayName)
        {
            return Set("displayName", displayName);
        }
    }

    /// <summary>
    /// Runs a cloud-code event: its key under "eventKey", its attributes beside it.
    /// </summary>
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base(json => new LogEventResponse(json))
        {
        }

        public LogEventRequest SetEventKey(string eventKey)
        {
            return Set("eventKey", eventKey);
        }

        public LogEventRequest SetEventAttribute(string attributeName, string value)
        {
            return Set(attributeName, value);
        }
    }

    public class MatchDetailsRequest : GSTypedRequest<MatchDetailsRequest, MatchDetailsResponse>
    {
        public MatchDetailsRequest() : base(json => new MatchDetailsResponse(json))
        {
        }

        public MatchDetailsRequest SetMatchId(string matchId)
        {
            return Set("matchId", matchId);
        }

        public MatchDetailsRequest SetRealtimeEnabled(bool realtimeEnabled)
        {
            return Set("realtimeEnabled", realtimeEnabled);
        }
    }

    public class CreateChallengeRequest : GSTypedRequest<CreateChallengeRequest, CreateChallengeResponse>
    {
        public CreateChallengeRequest() : base(json => new CreateChallengeResponse(json))
        {
        }

        public CreateChallengeRequest SetChallengeShortCode(string challengeShortCode)
        {
            return Set("challengeShortCode", challengeShortCode);
        }

        public CreateChallengeRequest SetEndTime(DateTime endTime)
        {
            return Set("endTime", endTime);
        }

        public CreateChallengeRequest SetMaxPlayers(int maxPlayers)
        {
            return Set("maxPlayers", maxPlayers);
        }

        public CreateChallengeRequest SetMinPlayers(int minPlayers)
        {
            return Set("minPlayers", minPlayers);
        }

        public CreateChallengeRequest SetAccessType(string accessType)
        {
            return Set("accessType", accessType);
        }
    }
}
