/*
 * Shows a popup with a description and an action button, and reports a bool outcome.
 */
using System;

namespace Assets.Scripts.Services
{
    public interface IPopupService
    {        
        void Show(string description, string actionButton, Action<bool> onComplete);
    }
}
