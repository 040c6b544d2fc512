/*
 * Keys for theme entries such as background, accent, text, lines, error and highlight values, side
 * panel and MenuActiveAlpha.
 */
namespace Assets.Scripts.Services
{
    public enum ThemeValue
    {
        Background,
        Accent,
        TextColor,
        BorderLine,
        InnerLine,
        ButtonInactiveBackground,
        ErrorHighlight,
        TextSecundaryColor,
        Highlight,
        ContrastTextColor,
        SidePanel,
        MenuActiveAlpha
    }
}
