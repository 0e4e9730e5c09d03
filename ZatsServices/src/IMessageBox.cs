using System;

namespace Zats.Services
{
    /// <summary>
    /// This interface is a wrapper for the real Windows.Forms.MessageBox
    /// But will only show MessageBoxes when SmartQA is disabled, in other cases
    /// it will return a DialogResult "Yes"
    /// </summary>
    public interface IMessageBox
    {
        /// <summary>
        /// The icon defaults to Asterisk. Callers branch on the DialogResult, so a skipped dialog
        /// still has to hand back an answer.
        /// </summary>
        DialogResult Show(string message, string title, MessageBoxButtons messageBoxButtons, MessageBoxIcon messageBoxIcon = MessageBoxIcon.Asterisk);

        /// <summary>
        /// The title defaults to an empty string. No buttons or icon are passed, so the
        /// implementation chooses them.
        /// </summary>
        DialogResult Show(string message, string title = "");

        void DisableSkip();

        /// <summary>
        /// Takes a callback and returns nothing, unlike Show. Pairs with DisableSkip.
        /// </summary>
        void ShowSkip(Action skipCallback);
    }
}
