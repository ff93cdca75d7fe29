/*
 * Holds the display state of one screen as three parallel groups of properties, one per ACK/NAK
 * label entry, plus an editing flag, for a WPF view to bind to. Each group pairs a stored label
 * string with a separate text string and three Visibility switches, one each for an image, the
 * text and the value. Every setter writes its backing field and then raises PropertyChanged
 * through one shared helper, and it does so only when the new value differs from the old one, so
 * bindings refresh once per real change. Nothing in the class links the groups or the flag to each
 * other, so the caller that sets the properties decides which element is shown.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 IMM response mode screen: the ACK/NAK labels, each edited on the keypad.
    /// </summary>
    public class VTIMMResponseModeViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// The three label values start as the three-character string "000", so a bound view shows
        /// that until a caller assigns another value.
        /// </summary>
        private string _acknaklabel = "000";
        /// <summary>
        /// Text fields start as string.Empty rather than null, so the setters' comparisons and any
        /// binding always start from a real string.
        /// </summary>
        private string _acknaklabelvaluetext = string.Empty;
        /// <summary>
        /// For each label the image and the text start Hidden and the value switch starts Visible,
        /// so the first screen shows the stored label but neither the marker image nor the text
        /// field.
        /// </summary>
        private Visibility _acknaklabelvalueimgvisible = Visibility.Hidden;
        private Visibility _acknaklabelvaluetextvisible = Visibility.Hidden;
        private Visibility _acknaklabelvaluevisible = Visibility.Visible;
        /// <summary>
        /// The second group copies the first group's defaults field for field.
        /// </summary>
        private string _labelreqacknak = "000";
        private string _labelreqacknakvaluetext = string.Empty;
        private Visibility _labelreqacknakvalueimgvisible = Visibility.Hidden;
        private Visibility _labelreqacknakvaluetextvisible = Visibility.Hidden;
        private Visibility _labelreqacknakvaluevisible = Visibility.Visible;
        /// <summary>
        /// The third group uses the same defaults again, and no field is shared between groups, so
        /// changing one group's start state leaves the others untouched.
        /// </summary>
        private string _removeacknaklabel = "000";
        private string _removeacknaklabelvaluetext = string.Empty;
        private Visibility _removeacknaklabelvalueimgvisible = Visibility.Hidden;
        private Visibility _removeacknaklabelvaluetextvisible = Visibility.Hidden;
        private Visibility _removeacknaklabelvaluevisible = Visibility.Visible;
        /// <summary>
        /// Starts false, and the class never sets it itself, so it changes only when a caller
        /// assigns Editing.
        /// </summary>
        private bool _editing = false;
        #endregion

        #region Properties
        /// <summary>
        /// Accepts any string with no check on length or characters, so "7", "12345" or null are
        /// stored exactly as given.
        /// </summary>
        public string ACKNAKLabel
        {
            get => _acknaklabel;
            set
            {
                // String != compares contents, so assigning an equal string raises no event, while
                // assigning null when the field holds "000" counts as a change and is stored.
                if (value != _acknaklabel)
                {
                    _acknaklabel = value;
                    // Raised after the field is written, so a handler that reads ACKNAKLabel sees
                    // the new value, and the compiler fills in "ACKNAKLabel" as the name.
                    NotifyPropertyChanged();
                }
            }
        }

        public string ACKNAKLabelValueText
        {
            get => _acknaklabelvaluetext;
            set
            {
                if (value != _acknaklabelvaluetext)
                {
                    _acknaklabelvaluetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Visibility is an enum, so this compares values: setting Hidden when it is already Hidden
        /// does nothing, while Collapsed counts as different from Hidden.
        /// </summary>
        public Visibility ACKNAKLabelValueImageVisible
        {
            get => _acknaklabelvalueimgvisible;
            set
            {
                if (value != _acknaklabelvalueimgvisible)
                {
                    _acknaklabelvalueimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ACKNAKLabelValueTextVisible
        {
            get => _acknaklabelvaluetextvisible;
            set
            {
                if (value != _acknaklabelvaluetextvisible)
                {
                    _acknaklabelvaluetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ACKNAKLabelValueVisible
        {
            get => _acknaklabelvaluevisible;
            set
            {
                if (value != _acknaklabelvaluevisible)
                {
                    _acknaklabelvaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string LabelReqACKNAK
        {
            get => _labelreqacknak;
            set
            {
                if (value != _labelreqacknak)
                {
                    _labelreqacknak = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string LabelReqACKNAKValueText
        {
            get => _labelreqacknakvaluetext;
            set
            {
                if (value != _labelreqacknakvaluetext)
                {
                    _labelreqacknakvaluetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LabelReqACKNAKValueImageVisible
        {
            get => _labelreqacknakvalueimgvisible;
            set
            {
                if (value != _labelreqacknakvalueimgvisible)
                {
                    _labelreqacknakvalueimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LabelReqACKNAKValueTextVisible
        {
            get => _labelreqacknakvaluetextvisible;
            set
            {
                if (value != _labelreqacknakvaluetextvisible)
                {
                    _labelreqacknakvaluetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LabelReqACKNAKValueVisible
        {
            get => _labelreqacknakvaluevisible;
            set
            {
                if (value != _labelreqacknakvaluevisible)
                {
                    _labelreqacknakvaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RemoveACKNAKLabel
        {
            get => _removeacknaklabel;
            set
            {
                if (value != _removeacknaklabel)
                {
                    _removeacknaklabel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RemoveACKNAKLabelValueText
        {
            get => _removeacknaklabelvaluetext;
            set
            {
                if (value != _removeacknaklabelvaluetext)
                {
                    _removeacknaklabelvaluetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RemoveACKNAKLabelValueImageVisible
        {
            get => _removeacknaklabelvalueimgvisible;
            set
            {
                if (value != _removeacknaklabelvalueimgvisible)
                {
                    _removeacknaklabelvalueimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RemoveACKNAKLabelValueTextVisible
        {
            get => _removeacknaklabelvaluetextvisible;
            set
            {
                if (value != _removeacknaklabelvaluetextvisible)
                {
                    _removeacknaklabelvaluetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RemoveACKNAKLabelValueVisible
        {
            get => _removeacknaklabelvaluevisible;
            set
            {
                if (value != _removeacknaklabelvaluevisible)
                {
                    _removeacknaklabelvaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Editing notifies like the other properties, but no other property here reacts to it, so
        /// any switching of the value and text visibilities while editing has to be done by the
        /// caller.
        /// </summary>
        public bool Editing
        {
            get => _editing;
            set
            {
                if (value != _editing)
                {
                    _editing = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region PropertyChanged Implementation
        /// <summary>
        /// Stays null until a view or other listener subscribes, and WPF bindings attach here to
        /// learn which property to read again.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// [CallerMemberName] lets each setter call this with no argument and still pass its own
        /// property name, so renaming a property keeps the event name in step with it.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The ?. operator reads the delegate once and skips the call when nobody has
            // subscribed, so setting properties before a view binds does not throw, and handlers
            // run synchronously on the setting thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
