// The player's screen and keyboard: plays one command on the running scene (a click on a button or toggle by its
// object's name, label or text, a slider moved, a key, typed text, a shared link handed over as the OS would, time
// passing, the app sent to the background and back) and prints the page then shown: its name, the texts and the
// buttons on it, and the popup over it if any.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.BrareNia.Ioc;
using Assets.Scripts;
using Assets.Scripts.Components;
using Assets.Scripts.Game;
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

        public const string Help = "click <name or text> | slide <name> <value> | key <KeyCode> | type <text> | link <url> | background | front | wait <seconds> | page | quit";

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
                    var keys = argument.Select(KeyFor).ToArray();
                    if (keys.Contains(KeyCode.None))
                    {
                        return "no key for '" + argument[Array.IndexOf(keys, KeyCode.None)] + "'\n" + Page();
                    }
                    foreach (var key in keys)
                    {
                        Input.PressKey(key);
                        PlayerLoop.Frame();
                    }
                    break;
                case "link":
                    ((SudokuDeepLink)SimpleIoc.Default.GetInstance<IDeepLinkingService>()).ReceiveDeeplink(argument);
                    break;
                case "background":
                case "front":
                    PlayerLoop.ApplicationPause(parts[0] == "background");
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
        /// The page in front: the last active page among the canvas' children, and the texts and buttons shown on it
        /// (a board as its rows of cells), then the popup when one is open.
        /// </summary>
        public static string Page()
        {
            var page = FrontPage();
            if (page == null)
            {
                return "(no page)";
            }
            var printout = new StringBuilder("== " + page.name + " ==\n");
            Print(printout, page);
            var popup = OpenPopup();
            if (popup)
            {
                printout.Append("-- popup --\n");
                Print(printout, popup);
            }
            return printout.ToString();
        }

        private static PageBase FrontPage()
        {
            return PageNavigationService.Pages.Where(p => p && p.gameObject.activeInHierarchy)
                .OrderBy(p => p.transform.GetSiblingIndex()).LastOrDefault();
        }

        private static Component OpenPopup()
        {
            var popup = SimpleIoc.Default.GetInstance<IPopupService>() as Component;
            return popup && popup.gameObject.activeInHierarchy && Shown(popup.GetComponentInChildren<Button>(), popup) ? popup : null;
        }

        private static void Print(StringBuilder printout, Component page)
        {
            var board = page.GetComponentInChildren<BoardView>();
            foreach (var text in page.GetComponentsInChildren<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text) && t.color.a > 0
                         && Shown(t, page) && t.GetComponentInParent<BoardView>() == null && t.GetComponentInParent<Selectable>() == null))
            {
                printout.Append(text.text).Append('\n');
            }
            if (board != null)
            {
                PrintBoard(printout, board);
            }
            var buttons = page.GetComponentsInChildren<Selectable>().Where(b => (b is Button || b is Toggle || b is Slider)
                && Shown(b, page) && !b.GetComponent<CellView>());
            printout.Append("buttons: ").Append(string.Join(" ", buttons.Select(Describe))).Append('\n');
        }

        /// <summary>
        /// The board's rows (a dot for an empty cell), the pencil marks, and the selected cell; a cell is clicked by
        /// its name, "row column".
        /// </summary>
        private static void PrintBoard(StringBuilder printout, BoardView board)
        {
            var cells = board.GetComponentsInChildren<CellView>().OrderBy(c => c.Row * 9 + c.Column).ToArray();
            for (var row = 0; row < 9 && cells.Length == 81; row++)
            {
                printout.Append("board ").Append(row).Append(": ").Append(string.Join(" ", cells.Skip(row * 9).Take(9)
                    .Select(c => ValueName(c.CellValue) ?? "."))).Append('\n');
            }
            foreach (var cell in cells)
            {
                var marks = cell.AnnotationsContainer.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text != "");
                if (marks.Any())
                {
                    printout.Append("pencil ").Append(cell.name).Append(": ").Append(string.Join(" ", marks.Select(t => t.text))).Append('\n');
                }
            }
            var selected = board.GameViewController.SelectedCell;
            printout.Append("selected: ").Append(selected ? selected.name : "none").Append('\n');
        }

        /// <summary>
        /// On screen: not moved off to a side, as hidden menus are (its position summed up to the page), nor it or a parent
        /// below the page shrunk to nothing.
        /// </summary>
        private static bool Shown(Component component, Component page)
        {
            var x = 0f;
            for (var t = component ? component.transform : null; t != null && t != page.transform; t = t.parent)
            {
                x += t.localPosition.x;
                if (t.localScale.x == 0)
                {
                    return false;
                }
            }
            return component && Math.Abs(x) < Screen.width;
        }

        /// <summary>
        /// What shows a cell's or number button's value: its digit's text, or under an icon emblem its icon's sprite name.
        /// </summary>
        private static string ValueName(CellValueView value)
        {
            return value.Text.enabled && value.Text.text != "" ? value.Text.text
                : value.Emblem.enabled && value.Emblem.sprite != null ? value.Emblem.sprite.name : null;
        }

        /// <summary>
        /// What the player sees a button as: its object's name, or for a copy the scripts made, the value it shows
        /// (a number button), its text or icon.
        /// </summary>
        private static string Label(Selectable selectable)
        {
            if (!selectable.name.EndsWith("(Clone)"))
            {
                return selectable.name;
            }
            var value = selectable.GetComponentInChildren<CellValueView>();
            var shown = value != null ? ValueName(value) : null;
            if (shown != null)
            {
                return shown;
            }
            var text = selectable.GetComponentsInChildren<Text>().FirstOrDefault(t => t.enabled && !string.IsNullOrEmpty(t.text));
            var icon = selectable.GetComponentsInChildren<Image>().FirstOrDefault(i => i.enabled && i.sprite != null);
            return text != null ? text.text : icon != null ? icon.sprite.name : selectable.name;
        }

        /// <summary>
        /// A button as [label], or [label: the other texts on it] (a counter, a lock); a toggle that is on as [label (on)];
        /// one that cannot be clicked in round brackets.
        /// </summary>
        private static string Describe(Selectable selectable)
        {
            var label = Label(selectable);
            var value = selectable.GetComponentInChildren<CellValueView>();
            var texts = selectable.GetComponentsInChildren<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text))
                .Where((t, i) => value != null ? t != value.Text : i > 0 || t.text != label).Select(t => t.text).ToArray();
            var toggle = selectable as Toggle;
            var slider = selectable as Slider;
            if (slider != null)
            {
                return "[" + label + "=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            }
            return (selectable.interactable ? "[" : "(") + label + (toggle != null && toggle.isOn ? " (on)" : "")
                + (texts.Length > 0 ? ": " + string.Join(" ", texts) : "") + (selectable.interactable ? "]" : ")");
        }

        /// <summary>
        /// The control of that name, label or text among those on screen: on the page in front, on the open popup, or on
        /// the debug options shown over them.
        /// </summary>
        private static Selectable Find(string name)
        {
            var debug = PlayerLoop.RootObjects.Select(r => r.GetComponentInChildren<DebugOptions>()).FirstOrDefault(d => d);
            var controls = new Component[] { FrontPage(), OpenPopup(), debug }.Where(c => c)
                .SelectMany(c => c.GetComponentsInChildren<Selectable>().Where(s => s.interactable && Shown(s, c))).ToList();
            return controls.FirstOrDefault(s => Label(s) == name || s.name == name)
                   ?? controls.FirstOrDefault(s => s.GetComponentsInChildren<Text>().Any(t => t.enabled && t.text == name));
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
            KeyCode key;
            return character == ' ' ? KeyCode.Space : Enum.TryParse(character.ToString(), true, out key) ? key : KeyCode.None;
        }
    }
}
