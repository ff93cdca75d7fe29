/*
 * Holds the product key text and whether the update control is enabled, for a window bound to it.
 * Each setter stores a new value and raises PropertyChanged with its own name, and does neither
 * when the value is unchanged, so repeated writes do not refresh bindings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The product key window.
    /// </summary>
    public class PKeyViewModel : INotifyPropertyChanged
    {
        #region privates
        private string _productkey = string.Empty;
        private bool _updateenable = false;
        #endregion

        #region Properties
        public string ProductKey
        {
            get => _productkey;
            set
            {
                if (value != _productkey)
                {
                    _productkey = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool UpdateEnable
        {
            get => _updateenable;
            set
            {
                if (value != _updateenable)
                {
                    _updateenable = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter calls this with no
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call does nothing when no view has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
