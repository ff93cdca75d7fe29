/*
 * Holds the main window's bindable state: enable flags for the Home, Transmitter, Receiver,
 * Measurement and Setting entries, visibility of the simulation, About and programming panels, and
 * the product key and version texts. The class only stores values set from outside and raises
 * PropertyChanged when one changes; it reads no device and checks no key itself.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The main window: which menu entries are enabled or shown, and the About panel.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Every menu entry starts enabled.
        /// </summary>
        private bool _homeenable = true;
        private bool _transmitterenable = true;
        private bool _receiverenable = true;
        private bool _measurementenable = true;
        private bool _settingenable = true;
        /// <summary>
        /// The simulation and programming panels start hidden and the About panel starts visible.
        /// </summary>
        private Visibility _simulationvisible = Visibility.Hidden;
        private Visibility _aboutvisible = Visibility.Visible;
        /// <summary>
        /// The product key starts empty and not editable.
        /// </summary>
        private string _productkey = string.Empty;
        private bool _productkeyenable = false;
        /// <summary>
        /// "??.??" is shown until real hardware and firmware versions are set.
        /// </summary>
        private string _hardwareversion = "??.??";
        private string _firmwareversion = "??.??";
        private Visibility _programmingvisible = Visibility.Hidden;
        #endregion

        #region Properties
        public bool HomeEnable
        {
            get => _homeenable;
            set
            {
                // Setting the same value again raises nothing; every property in this class
                // follows this pattern.
                if (value != _homeenable)
                {
                    _homeenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool TransmitterEnable
        {
            get => _transmitterenable;
            set
            {
                if (value != _transmitterenable)
                {
                    _transmitterenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool ReceiverEnable
        {
            get => _receiverenable;
            set
            {
                if (value != _receiverenable)
                {
                    _receiverenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool MeasurementEnable
        {
            get => _measurementenable;
            set
            {
                if (value != _measurementenable)
                {
                    _measurementenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool SettingEnable
        {
            get => _settingenable;
            set
            {
                if (value != _settingenable)
                {
                    _settingenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility SimulationVisible
        {
            get => _simulationvisible;
            set
            {
                if (value != _simulationvisible)
                {
                    _simulationvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility AboutVisible
        {
            get => _aboutvisible;
            set
            {
                if (value != _aboutvisible)
                {
                    _aboutvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Stores whatever text it is given, without checking or formatting it.
        /// </summary>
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

        public bool ProductKeyEnable
        {
            get => _productkeyenable;
            set
            {
                if (value != _productkeyenable)
                {
                    _productkeyenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string HardwareVersion
        {
            get => _hardwareversion;
            set
            {
                if (value != _hardwareversion)
                {
                    _hardwareversion = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string FirmwareVersion
        {
            get => _firmwareversion;
            set
            {
                if (value != _firmwareversion)
                {
                    _firmwareversion = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ProgrammingVisible
        {
            get => _programmingvisible;
            set
            {
                if (value != _programmingvisible)
                {
                    _programmingvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters call this with no
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
