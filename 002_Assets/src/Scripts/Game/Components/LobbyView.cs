/*
 * Lists joinable multiplayer rooms. While refreshing is on, Update asks the view model for matches
 * every RefreshStep seconds, and OnMatchesReceived rebuilds the panel with one RoomView per room,
 * newest first, growing the panel height per row. OnMenuLoaded turns refreshing on and zeroes the
 * next-refresh time so the first fetch happens on the next frame; OnMenuBack turns it off. A
 * RoomView click comes back through RoomSelected, which joins by room code via the level selection
 * page.
 */
using System.Linq;
using Assets.BrareNia.Helpers;
using Assets.BrareNiaSparks.Responses.Match;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace Assets.Scripts.Game.Components
{
    public class LobbyView : BaseGameView<MultiplayerViewModel>
    {

        /// <summary>
        /// Seconds between match requests while the lobby menu is shown.
        /// </summary>
        public float RefreshStep = 30;
        public RectTransform Prefab;
        public RectTransform Panel;
        public LevelSelectionPage LevelSelectionPage;

        public Text NoRoomsText;

        private float _spacing;

        public bool _refresh;
        private float _refreshTime;
        

        protected override void Start()
        {
            base.Start();
            // The template stays inactive; each clone is activated only after RoomView.Init has
            // run on it.
            Prefab.gameObject.SetActive(false);
            // Panel must have a VerticalLayoutGroup; its spacing is used when growing the panel
            // height per row.
            _spacing = Panel.GetComponent<VerticalLayoutGroup>().spacing;
        }

        public override void OnMenuLoaded()
        {
            _refresh = true;
            _refreshTime = 0;
            base.OnMenuLoaded();
        }

        private void Update()
        {
            // The next-refresh time is pushed forward right after the request is made, not when
            // the callback arrives, so requests are spaced by RefreshStep regardless of response
            // time.
            if (_refresh && _refreshTime <= Time.time)
            {
                NoRoomsText.gameObject.SetActive(false);
                DataContext.GetMatches(OnMatchesReceived);
                _refreshTime = Time.time + RefreshStep;
            }
        }

        private void OnMatchesReceived(SudokuRoom[] sudokuRooms)
        {
            // Every response clears all rows and resets the panel height to zero before
            // rebuilding. A null or empty array leaves the panel empty and shows the no-rooms
            // text.
            GameObjectHelpers.DestroyAllChildren(Panel.gameObject);
            Panel.sizeDelta = new Vector2(Panel.sizeDelta.x, 0);
            if (sudokuRooms == null || sudokuRooms.Length == 0)
            {
               NoRoomsText.gameObject.SetActive(true);
                return;
            }
            foreach (var room in sudokuRooms.OrderByDescending(r => r.CreationTime))
            {
                var go = Instantiate(Prefab.gameObject, Panel.transform);
                go.GetComponent<RoomView>().Init(room, this);
                go.SetActive(true);

                
                // Each row adds its prefab height plus twice the spacing. Example: a prefab height
                // of 100 and spacing of 10 add 120 per room, so three rooms give a height of 360.
                Panel.sizeDelta += new Vector2(0, Prefab.sizeDelta.y + _spacing*2);
            }
        }

        public override void OnMenuBack()
        {
            base.OnMenuBack();
            _refresh = false;
        }

        public void RoomSelected(SudokuRoom room)
        {
            LevelSelectionPage.JoinGame(room.Code);
        }
    }
}
