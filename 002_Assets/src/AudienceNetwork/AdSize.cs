/*
 * Three ad size choices, each named for a banner or rectangle and a height value.
 */
namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,

        BANNER_HEIGHT_90,

        RECTANGLE_HEIGHT_250,
    }
}
