// The player's screen and keyboard: plays one command on the running scene (a click on a button or toggle by its
// object's name or the text on it, a slider moved, a key, typed text, a shared link handed over as the OS would, time
// passing) and prints the page then shown: its name, the texts and the buttons on it, and the popup over it if any.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.BrareNia.Ioc;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Terminal
    {
        /// <summary>
        /// Seconds of play after each command, so that page animations end.
        /// </summary>
        private const float Settle = 0.7f;

        public const string Help = "click <name or text> | slide <name> <value> | key <KeyCode> | type <text> | link <url> | wait <seconds> | page | quit";

        public static string Do(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1] : string.Empty;
            switch (parts[0])
            {
                case "click":
                    if (!Click(argument))
                    {
                        return "no button " + argument + "\n" + Page();
                    }
                    break;
                case "slide":
                    var slider = Find(argument.Substring(0, Math.Max(0, argument.LastIndexOf(' ')))) as Slider;
                    if (slider == null)
                    {
                        return "no slider " + argument + "\n" + Page();
                    }
                    slider.value = float.Parse(argument.Substring(argument.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture);
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                    break;
                case "type":
                    foreach (var character in argument)
                    {
                        Input.PressKey(KeyFor(character));
                        PlayerLoop.Frame();
                    }
                    break;
                case "link":
                    ((SudokuDeepLink)SimpleIoc.Default.GetInstance<IDeepLinkingService>()).ReceiveDeeplink(argument);
                    break;
                case "wait":
                    PlayerLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "page":
                    return Page();
                default:
                    return Help;
            }
            PlayerLoop.Run(Settle);
            return Page();
        }

        /// <summary>
        /// The page in front: the last active page among the canvas' children, and the texts and buttons shown on it.
        /// </summary>
        public static string Page()
        {
            var page = PageNavigationService.Pages.Where(p => p && p.gameObject.activeInHierarchy)
                .OrderBy(p => p.transform.GetSiblingIndex()).LastOrDefault();
            if (page == null)
            {
                return "(no page)";
            }
            var printout = new StringBuilder();
            Describe(page, "== " + page.name + " ==", printout);
            var popup = PlayerLoop.RootObjects.Select(r => r.GetComponent<PopupService>()).FirstOrDefault(p => p && p.gameObject.activeInHierarchy);
            if (popup)
            {
                Describe(popup, "-- popup --", printout);
            }
            return printout.ToString();
        }

        /// <summary>
        /// The texts and the controls shown under a page or popup; a copy made from a prefab goes by its label.
        /// </summary>
        private static void Describe(Component shown, string heading, StringBuilder printout)
        {
            printout.Append(heading).Append('\n');
            foreach (var text in shown.GetComponentsInChildren<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            {
                printout.Append(text.text).Append('\n');
            }
            var buttons = shown.GetComponentsInChildren<Selectable>().Where(b => b.interactable && (b is Button || b is Toggle || b is Slider));
            printout.Append("buttons: ").Append(string.Join(" ", buttons.Select(b => "[" + (b is Slider
                ? b.name + "=" + ((Slider)b).value.ToString("0.##", CultureInfo.InvariantCulture)
                : b.name.EndsWith("(Clone)") && Label(b) != null ? Label(b) : b.name) + "]"))).Append('\n');
        }

        private static string Label(Selectable control)
        {
            var text = control.GetComponentsInChildren<Text>().FirstOrDefault(t => t.enabled && !string.IsNullOrEmpty(t.text));
            return text != null ? text.text : null;
        }

        /// <summary>
        /// The control of that name or label, the one on the page in front first.
        /// </summary>
        private static Selectable Find(string name)
        {
            return PlayerLoop.RootObjects.SelectMany(r => r.GetComponentsInChildren<Selectable>())
                .Where(s => (s.name == name || Label(s) == name) && s.interactable)
                .OrderByDescending(s => s.GetComponentInParent<PageBase>() != null && s.GetComponentInParent<PageBase>().IsVisible)
                .FirstOrDefault();
        }

        private static bool Click(string name)
        {
            var target = Find(name);
            var button = target as Button;
            var toggle = target as Toggle;
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
            }
            return target != null;
        }

        private static KeyCode KeyFor(char character)
        {
            if (char.IsDigit(character))
            {
                return KeyCode.Alpha0 + (character - '0');
            }
            return (KeyCode)Enum.Parse(typeof(KeyCode), character.ToString(), true);
        }
    }
}
