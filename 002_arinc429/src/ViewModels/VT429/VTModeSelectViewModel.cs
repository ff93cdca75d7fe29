/*
 * Holds marker visibility for four modes, one Visibility property each, all starting Hidden, for a
 * WPF view to bind to. The setters store a value and raise PropertyChanged only on a real change.
 * The properties are independent of each other, so a caller that moves the selection must hide the
 * old marker and show the new one itself.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 mode select screen: the marker of the mode selected.
    /// </summary>
    public class VTModeSelectViewMode : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// All four start Hidden, so no mode appears selected until a caller sets one to Visible.
        /// </summary>
        private Visibility _standardmodeimgvisible = Visibility.Hidden;
        private Visibility _immresponsemodeimgvisible = Visibility.Hidden;
        private Visibility _cfdsnormalmodeimgvisible = Visibility.Hidden;
        private Visibility _cfdsmenumodeimgvisible = Visibility.Hidden;
        #endregion

        #region Properties
        public Visibility StandardModeImageVisible
        {
            get => _standardmodeimgvisible;
            set
            {
                // When the values are equal, the setter skips both the write and the event, so
                // repeated assignments cause no refresh.
                if (value != _standardmodeimgvisible)
                {
                    _standardmodeimgvisible = value;
                    // The compiler fills in "StandardModeImageVisible" as the event name.
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility IMMResponseModeImageVisible
        {
            get => _immresponsemodeimgvisible;
            set
            {
                if (value != _immresponsemodeimgvisible)
                {
                    _immresponsemodeimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility CFDSNormalModeImageVisible
        {
            get => _cfdsnormalmodeimgvisible;
            set
            {
                if (value != _cfdsnormalmodeimgvisible)
                {
                    _cfdsnormalmodeimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility CFDSMenuModeImageVisible
        {
            get => _cfdsmenumodeimgvisible;
            set
            {
                if (value != _cfdsmenumodeimgvisible)
                {
                    _cfdsmenumodeimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        /// <summary>
        /// Views subscribe here to be told which property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The ?. operator skips the call when no handler is attached, and the name comes from
            // the calling setter through CallerMemberName.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
