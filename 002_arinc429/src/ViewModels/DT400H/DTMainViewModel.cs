/*
 * Holds which DT400H function the keypad has chosen as a plain int, compared by value with
 * eDT400HFunction, so 0 is CSAM and 5 is SETUP. PropertyChanged is raised only when the index
 * really changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace arinc429.ViewModels.DT400H
{
    /// <summary>
    /// The DT400H main view: the function the keypad selects (eFunctions order).
    /// </summary>
    public class DTMainViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Starts at 0, the first function, without raising a change.
        /// </summary>
        private int _functionselected = 0;
        #endregion

        #region Properties
        public int FunctionSelected
        {
            get => _functionselected;
            set
            {
                if (value != _functionselected)
                {
                    _functionselected = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
