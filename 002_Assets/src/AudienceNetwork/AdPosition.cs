/*
 * Three placement choices for an ad view: a custom position, the top or the bottom.
 */
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM,

        TOP,

        BOTTOM,
    }
}
