using System;

namespace Assets.Scripts.ViewModels
{
    /// <summary>
    ///     Event args to propagate set mode
    /// </summary>
    public class SetNumberEventArgs : EventArgs
    {
        public int Value { get; set; }

        public int Row { get; set; }

        public int Column { get; set; }

        public bool Local { get; set; }
    }
}
