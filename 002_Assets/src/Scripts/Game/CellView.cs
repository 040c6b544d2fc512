/*
 * Shows one Sudoku board cell: its value, nine annotation digits, and layered backgrounds for
 * selection, row, column or square context, errors and highlights, all coloured from the current
 * theme. SetSudokuCell binds the view to a model cell and to player settings and decides whether
 * it is locked. A locked cell ignores SetValue and can show the puzzle background. Clicks go to
 * the owning BoardView, which drives Select, Unselect and ContextSelect.
 */
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Resources;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class CellView : BaseGameView
    {
        /// <summary>
        /// BoardView.ApplyToAdjacent picks RowOrColumn or Square; Error and Highlight also toggle
        /// the error and selected backgrounds in ContextSelect.
        /// </summary>
        public enum ContextSelectType
        {
            RowOrColumn,
            Square,
            Error,
            Highlight,
        }

        public Image SelectedBackground;
        public Image ContextSelectBackground;
        public Image ErrorSelectBackground;
        public Image EmblemImage;
        public CellValueView CellValue;
        public GridLayoutGroup AnnotationsContainer;
        /// <summary>
        /// Alpha for the context background with every type except Square, which uses
        /// ContextSelectSquareOpacity. Square also sets the alpha of the Highlight overlay.
        /// </summary>
        public float ContextSelectOpacity = 0.5f;
        public float ContextSelectSquareOpacity = 0.3f;
        public BoardView BoardView { get; set; }
        private Button _button;
        private CellValueView[] _annotations;
        private SudokuEmblemCollection _currEmblems;
        /// <summary>
        /// Set for cells that belong to the puzzle; while true, SetValue returns without changing
        /// anything.
        /// </summary>
        private bool _locked;
        /// <summary>
        /// Copied from the player's EnablePuzzleBackground setting when Lock runs. SetupButton uses
        /// the inactive background only when this and _locked are both true.
        /// </summary>
        private bool _canShowPuzzleBg;

        /// <summary>
        /// Fetched lazily and cached, so the first theme setup fills _button, which SetValue uses
        /// directly.
        /// </summary>
        private Button Button { get { return _button ?? (_button = GetComponent<Button>()); } }
        public int CurrentValue { get; private set; }
        public int Column { get; set; }
        public int Row { get; set; }
        public SudokuCell SudokuCell { get; private set; }

        #region ctor
        /// <summary>
        /// The theme is applied before the selection background is hidden and annotations are
        /// created, so every colour is set before first display.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            ThemeChanged(ThemeService.CurrentTheme);

            
            SelectedBackground.gameObject.SetActive(false);
            EnsureAnnotations();

            
        }

        /// <summary>
        /// The selected background takes the button's highlighted colour, and the context
        /// background reuses its RGB at ContextSelectOpacity alpha.
        /// </summary>
        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);
            SetupButton(obj);

            SelectedBackground.color = Button.colors.highlightedColor;
            var selectedColor = SelectedBackground.color;

            ContextSelectBackground.color = new Color(selectedColor.r, selectedColor.g, selectedColor.b, ContextSelectOpacity);
        }

        private void SetupButton(Theme obj)
        {
            var puzzleBackground = _locked && _canShowPuzzleBg ? obj.ButtonInactiveBackground : obj.Background;
            Button.ApplyHighlightColorToButton(Assets.Scripts.Services.ThemeService.Current.CurrentTheme.Accent, puzzleBackground, obj.ButtonInactiveBackground,
                obj.Accent);
        }
        #endregion

        #region public methods
        /// <summary>
        /// When isLocal is false the button graphic flashes to the theme accent and fades back to
        /// white over one second with DOTween.
        /// </summary>
        public void SetValue(int value, bool isLocal)
        {
            if (_locked) return;

            CurrentValue = value;
            CellValue.SetValue(value);

            if (!isLocal)
            {
                Color color = Color.white;

                _button.targetGraphic.color = ThemeService.CurrentTheme.Accent;
                _button.targetGraphic.DOColor(color, 1f);
            }
        }

        public void Lock()
        {
            _locked = true;
            // Reads the setting at lock time, so a later change to it shows only after the cell is
            // locked again.
            _canShowPuzzleBg = GetService<PlayerController>().PlayerData.Settings.EnablePuzzleBackground;
            SetupButton(ThemeService.CurrentTheme);
        }

        void Unlock()
        {
            _locked = false;
            SetupButton(ThemeService.CurrentTheme);
        }
        #endregion

        #region  UI Events
        /// <summary>
        /// Event trigger when the cell of the board is clicked
        /// </summary>
        public void OnClicked()
        {
            BoardView.CellSelected(this);
        }

        public void Unselect()
        {
            SelectedBackground.gameObject.SetActive(false);
            ContextSelectBackground.gameObject.SetActive(false);
            ErrorSelectBackground.gameObject.SetActive(false);
        }

        public void Select()
        {
            SelectedBackground.color = ThemeService.CurrentTheme.Accent;
            SelectedBackground.gameObject.SetActive(true);
        }

        /// <summary>
        /// Square uses the lower square opacity. Error also shows the error background and hides
        /// any selection. Highlight shows an accent selection at square opacity unless an error is
        /// already showing.
        /// </summary>
        public void ContextSelect(ContextSelectType type)
        {
            ContextSelectBackground.color = 
                type == ContextSelectType.Square ? 
                ThemeService.CurrentTheme.Highlight.WithAlpha(ContextSelectSquareOpacity) :
                ThemeService.CurrentTheme.Highlight.WithAlpha(ContextSelectOpacity);
            ContextSelectBackground.gameObject.SetActive(true);
            if (type == ContextSelectType.Error)
            {
                ErrorSelectBackground.gameObject.SetActive(true);
                if (SelectedBackground.gameObject.activeSelf)
                {
                    SelectedBackground.gameObject.SetActive(false);
                }
            }
            if(type == ContextSelectType.Highlight && !ErrorSelectBackground.gameObject.activeSelf)
            {
                SelectedBackground.color = ThemeService.CurrentTheme.Accent.WithAlpha(ContextSelectSquareOpacity);
                SelectedBackground.gameObject.SetActive(true);
            }
        }

        public void ClearError()
        {
            ErrorSelectBackground.gameObject.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Runs once: later calls return at once. It clones CellValue nine times into the
        /// annotations grid with 60% alpha text, best-fit sizing, emblems stretched to fill, and a
        /// blank value.
        /// </summary>
        private void EnsureAnnotations()
        {
            if (_annotations != null) return;

            var valueColor = CellValue.Text.color.WithAlpha(0.6f);
            var list = new CellValueView[9];
            for (int i = 0; i < 9; i++)
            {
                var value = Instantiate(CellValue, AnnotationsContainer.transform);
                value.Text.resizeTextForBestFit = true;
                value.Text.color = valueColor;
                var rect = value.Emblem.rectTransform;
                rect.offsetMax = rect.offsetMin = default(Vector2);
                value.SetEmblems(_currEmblems);
                value.SetValue(0);
                list[i] = value;
            }

            _annotations = list;
        }

        /// <summary>
        /// Old bindings are disposed first so the previous cell stops updating this view. The
        /// settings binding fires at once, refreshes the emblems on the value and annotations, and
        /// re-applies the current value as a non-local update. Annotations are bound with an
        /// immediate call. IsPartOfPuzzle is not, so the lock state is set explicitly below. Unlock
        /// comes before SetValue because a locked cell ignores new values.
        /// </summary>
        public void SetSudokuCell(SudokuCell sudokuCell)
        {
            Unselect();
            Binder.Dispose();

            SudokuCell = sudokuCell;

            Binder.Bind<PlayerSettings>(
                GetService<PlayerController>().PlayerData.Settings,
                set =>
                {
                    _currEmblems = SudokuEmblems.Instance[set.Emblem];
                    CellValue.SetEmblems(_currEmblems);
                    if (_annotations != null)
                    {
                        foreach (var item in _annotations)
                        {
                            item.SetEmblems(_currEmblems);
                        }
                    }
                    SetValue(CurrentValue, false);
                }, true);

            Binder.Bind<SudokuCell>(SudokuCell, "Annotations", OnAnnotationChanged, true);
            Binder.Bind<SudokuCell>(SudokuCell, "IsPartOfPuzzle",
                prop =>
                {
                    if (SudokuCell.IsPartOfPuzzle)
                        Lock();
                }, false);

            Unlock();
            SetValue(sudokuCell.Value, true);
            if (sudokuCell.IsPartOfPuzzle)
                Lock();
            else
                Unlock();
        }

        /// <summary>
        /// The annotation mask holds bit i for digit i+1. For example, 5 (binary 101) shows 1 and 3
        /// and blanks the others. A zero mask with no views yet creates nothing.
        /// </summary>
        private void OnAnnotationChanged(SudokuCell cell)
        {
            var val = cell.Annotations;
            if (val == 0 && _annotations == null) return;
            EnsureAnnotations();

            for (int i = 0; i < 9; i++)
            {
                _annotations[i].SetValue((val & (1 << i)) == 0 ? 0 : i + 1);
            }
        }
    }
}
