using System.Linq;

namespace arinc429.Helpers
{
    /// <summary>
    /// Logic of Keyboard focus change
    /// Tabbing Key - Change focus only by tabbing
    /// Clicking Mouse - Move focus to control which is clicked by mose
    /// Programmatically - Moving focus programmatically from one control to another
    /// </summary>
    public enum eKeyboardFocusSource
    {
        /// <summary>
        /// TabbingKey is 0, so an unset focus source reads as TabbingKey.
        /// </summary>
        TabbingKey,
        ClickingMouse,
        Programmatically
    }
}
