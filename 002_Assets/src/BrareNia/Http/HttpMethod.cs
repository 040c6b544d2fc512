namespace Assets.BrareNia.Http
{
    public enum HttpMethod
    {
        Get,
        Post
    }
}
