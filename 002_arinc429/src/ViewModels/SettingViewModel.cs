/*
 * Binds the Settings page to the static Setting store. Most properties own no field and read and
 * write Setting directly, so a value set here is what any other code reading Setting sees, while
 * the visibility flags and UseDefault live only in this object. Each setter writes and raises
 * PropertyChanged only when the new value differs from the current one. SetDefaultValues pushes a
 * fixed set of values through these same setters, so Setting is updated and only the properties
 * whose value really changes notify the view.
 */
using arinc429.Helpers;
using arinc429.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The Settings page: every value is written through to Setting, from which the page builds the
    /// device messages.
    /// </summary>
    public class SettingViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Local to this page; its value never reaches Setting.
        /// </summary>
        private bool _usedefault = false;
        /// <summary>
        /// Starts Hidden, and this class never changes it on its own.
        /// </summary>
        private Visibility _levelshiftingvisibility = Visibility.Hidden;
        /// <summary>
        /// The four frequency and rise/fall visibilities start Visible, unlike the level shifting
        /// flag.
        /// </summary>
        private Visibility _hispeedfreqvisible = Visibility.Visible;
        private Visibility _lospeedfreqvisible = Visibility.Visible;
        private Visibility _hirisefalltimevisible = Visibility.Visible;
        private Visibility _lorisefalltimevisible = Visibility.Visible;
        #endregion

        #region Properties
        public bool UseDefault
        {
            get => _usedefault;
            set
            {
                if (value != _usedefault)
                {
                    _usedefault = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// There is no backing field: the getter reads Setting.Master on every call, but bindings
        /// are not told when Setting changes elsewhere, since only these setters raise the event.
        /// </summary>
        public bool Master
        {
            get => Setting.Master;
            set
            {
                if (value != Setting.Master)
                {
                    Setting.Master = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool LevelShifting
        {
            get => Setting.LevelShifting;
            set
            {
                if (value != Setting.LevelShifting)
                {
                    Setting.LevelShifting = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LevelShiftingVisibility
        {
            get => _levelshiftingvisibility;
            set
            {
                if (value != _levelshiftingvisibility)
                {
                    _levelshiftingvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eFreqMode TxSpeed
        {
            get => Setting.TXSpeed;
            set
            {
                if (value != Setting.TXSpeed)
                {
                    Setting.TXSpeed = value;
                    // The event is raised only if reading Setting.TXSpeed back gives the value
                    // just written, so the view is not told about a write that Setting did not
                    // keep.
                    if (value == Setting.TXSpeed) NotifyPropertyChanged();
                }
            }
        }

        public eFreqMode Tx2Speed
        {
            get => Setting.TX2Speed;
            set
            {
                if (value != Setting.TX2Speed)
                {
                    Setting.TX2Speed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool XMT429Enable
        {
            get => Setting.TXOnOff;
            set
            {
                if (value != Setting.TXOnOff)
                {
                    Setting.TXOnOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool XMT2429Enable
        {
            get => Setting.TX2OnOff;
            set
            {
                if (value != Setting.TX2OnOff)
                {
                    Setting.TX2OnOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The receiver enable flags map to Setting.RX1OnOff and RX2OnOff, the same store that
        /// ReceiverViewModel reads RX1Speed from.
        /// </summary>
        public bool RCV429Enable
        {
            get => Setting.RX1OnOff;
            set
            {
                if (value != Setting.RX1OnOff)
                {
                    Setting.RX1OnOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool RCV2429Enable
        {
            get => Setting.RX2OnOff;
            set
            {
                if (value != Setting.RX2OnOff)
                {
                    Setting.RX2OnOff = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public e429Load OneFullLoad
        {
            get => Setting.OneFullLoad;
            set
            {
                if (value != Setting.OneFullLoad)
                {
                    Setting.OneFullLoad = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility HISpeedFreqVisible
        {
            get => _hispeedfreqvisible;
            set
            {
                if (value != _hispeedfreqvisible)
                {
                    _hispeedfreqvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LOSpeedFreqVisible
        {
            get => _lospeedfreqvisible;
            set
            {
                if (value != _lospeedfreqvisible)
                {
                    _lospeedfreqvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility HIRiseFallTimeVisible
        {
            get => _hirisefalltimevisible;
            set
            {
                if (value != _hirisefalltimevisible)
                {
                    _hirisefalltimevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LORiseFallTimeVisible
        {
            get => _lorisefalltimevisible;
            set
            {
                if (value != _lorisefalltimevisible)
                {
                    _lorisefalltimevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double HighVoltage
        {
            get => Setting.HighVoltage;
            set
            {
                // Double equality is exact, so 10 and 10.0000001 count as different and both are
                // written.
                if (value != Setting.HighVoltage)
                {
                    Setting.HighVoltage = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double NULLLevel
        {
            get => Setting.NullLevel;
            set
            {
                if (value != Setting.NullLevel)
                {
                    Setting.NullLevel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double LowVoltage
        {
            get => Setting.LowVoltage;
            set
            {
                if (value != Setting.LowVoltage)
                {
                    Setting.LowVoltage = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int DutyCycle
        {
            // The getter and the change test both go through an int cast of Setting.DutyCycle, so
            // the page works in whole numbers, and the setter assigns the int back into Setting.
            get => (int)Setting.DutyCycle;
            set
            {
                if (value != (int)Setting.DutyCycle)
                {
                    Setting.DutyCycle = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double HighSpeedFreq
        {
            get => Setting.HighSpeedFreq;
            set
            {
                if (value != Setting.HighSpeedFreq)
                {
                    Setting.HighSpeedFreq = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double LowSpeedFreq
        {
            get => Setting.LowSpeedFreq;
            set
            {
                if (value != Setting.LowSpeedFreq)
                {
                    Setting.LowSpeedFreq = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double HighRiseFallTime
        {
            get => Setting.HighRiseFallTime;
            set
            {
                if (value != Setting.HighRiseFallTime)
                {
                    Setting.HighRiseFallTime = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double LowRiseFallTime
        {
            get => Setting.LowRiseFallTime;
            set
            {
                if (value != Setting.LowRiseFallTime)
                {
                    Setting.LowRiseFallTime = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double NullToOne
        {
            get => Setting.NullToOne;
            set
            {
                if (value != Setting.NullToOne)
                {
                    Setting.NullToOne = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double OneToNull
        {
            get => Setting.OneToNull;
            set
            {
                if (value != Setting.OneToNull)
                {
                    Setting.OneToNull = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double NullToZero
        {
            get => Setting.NullToZero;
            set
            {
                if (value != Setting.NullToZero)
                {
                    Setting.NullToZero = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double ZeroToNull
        {
            get => Setting.ZeroToNull;
            set
            {
                if (value != Setting.ZeroToNull)
                {
                    Setting.ZeroToNull = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Restores the values that Setting starts with; the page sends them once UseDefault is
        /// cleared.
        /// </summary>
        public void SetDefaultValues()
        {
            // Each assignment goes through its property setter, so Setting is updated and
            // PropertyChanged fires only for values that differ; a second call in a row raises no
            // events.
            HighVoltage = 10;
            LowVoltage = -10;
            NULLLevel = 0;
            // Goes through the int property, so 50 is compared against the cast stored value.
            DutyCycle = 50;
            HighRiseFallTime = 1.5;
            LowRiseFallTime = 10;
            HighSpeedFreq = 100;
            LowSpeedFreq = 12.5;
            NullToOne = 3.8;
            OneToNull = 3.2;
            NullToZero = -3.8;
            ZeroToNull = -3.2;
            Master = true;
            LevelShifting = false;
            XMT429Enable = true;
            XMT2429Enable = true;
            RCV429Enable = true;
            RCV2429Enable = true;
            // Goes through TxSpeed's read-back check, so its event depends on Setting keeping LO.
            TxSpeed = eFreqMode.LO;
            Tx2Speed = eFreqMode.LO;
            // The load default, restored with the rest.
            OneFullLoad = e429Load.OneLoad;
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name, so each setter calls this without an
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call does nothing when no view is listening.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
