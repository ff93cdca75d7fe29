/*
 * Holds two visibility flags, one per instrument entry of the Simulation menu, both hidden until
 * set; a view binds to them. Each setter stores the new value and raises PropertyChanged naming
 * just that property, which CallerMemberName supplies.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The Simulation menu: each instrument is offered only as the product key includes it.
    /// </summary>
    public class SimulationViewModel : INotifyPropertyChanged
    {
        #region privates
        private Visibility _vt429visible = Visibility.Hidden;
        private Visibility _dt400hvisible = Visibility.Hidden;
        #endregion

        #region Properties
        public Visibility VT429Visible
        {
            get => _vt429visible;
            set
            {
                // Skipping an equal value keeps a repeated assignment from raising a needless
                // change notification.
                if (value != _vt429visible)
                {
                    _vt429visible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility DT400HVisible
        {
            get => _dt400hvisible;
            set
            {
                if (value != _dt400hvisible)
                {
                    _dt400hvisible = value;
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
