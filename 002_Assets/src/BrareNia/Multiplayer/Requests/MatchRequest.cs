// ReSharper disable once CheckNamespace

namespace Assets.BrareNia.Multiplayer.Requests
{
    public class MatchRequest
    {
        public string Name { get; set; }
        public bool IsPublic { get; set; }
        public string Grading { get; set; }
    }

    /// <summary>
    /// Adds an invitation code, as a public field, to the inherited name, visibility and grading
    /// settings.
    /// </summary>
    public class MatchJoinRequest : MatchRequest
    {
        public string InvitationCode;
    }
}
