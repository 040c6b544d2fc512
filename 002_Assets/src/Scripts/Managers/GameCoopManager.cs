/*
 * Wraps three injected services for a two-player match: the authentication service yields a Player
 * whose token and name are kept in _player, the match service creates an invite code or joins by
 * code and keeps the returned P2PSession, and the peer-to-peer service carries broadcasts. Callers
 * pass success and failure callbacks, and service error responses reach them only as their
 * ErrorMessage text. Calls depend on order: AuthenticatePlayer must succeed before SendObject, and
 * StartMultiplayer must run before any message arrives so that _receive is set.
 */
using System;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Multiplayer.Player;
using Assets.BrareNia.Multiplayer.Requests;
using Assets.BrareNia.Multiplayer.Responses;
using Assets.BrareNiaSparks.Responses.Match;
using Player = Assets.BrareNia.Multiplayer.Player.Player;

namespace Assets.Scripts.Managers
{
    public class GameCoopManager
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IMatchService _challengeService;
        private readonly IP2PService _p2PService;
        private Player _player;
        private P2PSession _session;

        /// <summary>
        /// Single callback that both incoming messages and disconnect notices are routed to;
        /// StartMultiplayer sets it.
        /// </summary>
        private Action<object> _receive;

        public GameCoopManager(IAuthenticationService authenticationService, IMatchService challengeService,
            IP2PService p2PService)
        {
            _authenticationService = authenticationService;
            _challengeService = challengeService;
            _p2PService = p2PService;
        }

        public void AuthenticatePlayer(string userName, string password,
            Action<Player> authenticationSucess, Action<string> authenticationError)
        {
            _authenticationService.Authenticate(userName, password,
                (response) =>
                {
                    _player = new Player
                    {
                        AuthToken = response.AuthToken,
                        Name = response.Name
                    };
                    authenticationSucess(_player);
                }, (errorResponse) =>
                {
                    authenticationError(errorResponse.ErrorMessage);
                });
        }

        public void CreateMatchCode(Action<string> sucess, Action<string> fail)
        {
            _challengeService.CreateMatchCode(new MatchRequest {Name = "SudokuCoopMatch"},
                sucessResponse =>
                {
                    // The response is cast to SparksMatchResponse to read the invite code; any
                    // other response type makes this cast throw InvalidCastException.
                    var code = ((SparksMatchResponse) sucessResponse).MatchInviteCode;
                    sucess(code);
                }, errorResponse => { fail(errorResponse.ErrorMessage); });
        }

        public void JoinMatch(string code, Action<P2PSession> sucessJoin, Action<string> errorJoin)
        {
            _challengeService.JoinMatchByInvitationCode(new MatchJoinRequest
            {
                Name = "SudokuCoopMatch",
                InvitationCode = code
            }, sucessResponse =>
            {
                var session = sucessResponse;
                _session = session;
                sucessJoin(session);
            }, errorResponse => { errorJoin(errorResponse.ErrorMessage); }, 30);
        }

        public void StartMultiplayer(Action<object> receiveMessage)
        {
            _receive = receiveMessage;
            // Each call adds another pair of handlers, so calling this twice delivers every
            // message to _receive twice, while _receive itself is replaced rather than added to.
            _p2PService.ReceiveMessageHandler += _p2PService_ReceiveMessageHandler;
            _p2PService.PlayerDisconnectedHandler += _p2PService_DisconnetMessageHandler;
        }

        public void SendObject()
        {
            // Reads _player, which exists only after a successful AuthenticatePlayer.
            _p2PService.Broadcast(_player.Name);
        }

        public void SendString()
        {
            _p2PService.Broadcast("OLa A TODOS");
        }
        
        private void _p2PService_DisconnetMessageHandler(object message)
        {
            _receive(message);
        }

        private void _p2PService_ReceiveMessageHandler(object message)
        {
            _receive(message);
        }
    }
}
