using Assets.BrareNia.ComponentModel;
using Newtonsoft.Json;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// One cell of a game's board. Annotations is a bit mask: bit n-1 stands for digit n.
    /// </summary>
    public class SudokuCell : ObservableObject
    {
        private int _value;
        private bool _isPartOfPuzzle;
        private bool _hasError;
        private int _annotations;

        public int Row { get; set; }

        public int Column { get; set; }

        public int Value
        {
            get { return _value; }
            set
            {
                PreviousValue = _value;
                Set(ref _value, value, "Value");
            }
        }

        /// <summary>
        /// The value before the last change; a loaded cell starts from 0, as the counters expect.
        /// </summary>
        [JsonIgnore]
        public int PreviousValue { get; set; }

        public bool IsPartOfPuzzle
        {
            get { return _isPartOfPuzzle; }
            set { Set(ref _isPartOfPuzzle, value, "IsPartOfPuzzle"); }
        }

        public bool HasError
        {
            get { return _hasError; }
            set { Set(ref _hasError, value, "HasError"); }
        }

        public int Annotations
        {
            get { return _annotations; }
            set { Set(ref _annotations, value, "Annotations"); }
        }

        [JsonIgnore]
        public bool IsEmpty
        {
            get { return Value == 0; }
        }

        public void ToogleAnnotation(int value)
        {
            Annotations ^= 1 << (value - 1);
        }

        public void ClearAnnotation(int value)
        {
            Annotations &= ~(1 << (value - 1));
        }

        public bool HasAnnotation(int value)
        {
            return IsSet(Annotations, value);
        }

        public bool IsSet(int annotations, int value)
        {
            return (annotations & (1 << (value - 1))) != 0;
        }
    }
}
