using System;
using System.Windows;
using System.Windows.Input;



namespace arinc429.Helpers
{
    /// <summary>
    /// We must change the mouse pointer to tell the user that he must wait.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            // OverrideCursor applies to the whole application, not just one control.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }

        #endregion
    }
}
