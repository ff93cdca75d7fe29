/*
 * Holds the state shown on the first page of a channel BCD setup screen as bindable properties, so
 * a view can display and edit it. The page number and eight settings each have an int value, a
 * display string and three Visibility flags: one for an image, one for the text, and one for the
 * whole item. Every setter except IsBlinking stores the new value and raises PropertyChanged
 * through NotifyPropertyChanged. The setter skips the event when the value is unchanged. TxSpeed
 * is the one property tied to state outside the instance: it reads its start value from
 * Setting.TXSpeed and writes every change back there.
 */
#region References 

using arinc429.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Runtime.CompilerServices;

#endregion References

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// Nothing here links a number to its text or its visibility flags. Code that changes Channel,
    /// for example, must also set ChannelValueText if the display should follow. No member calls
    /// another, so properties can be set in any order.
    /// </summary>
    public class VTChannelBCDSetupPageOneViewModel : INotifyPropertyChanged
    {
        #region Private Variables

        /// <summary>
        /// Starts at 1, matching the "1" in _pagenumtext below.
        /// </summary>
        private int _page = 1;
        private int _channel;
        private int _default;
        /// <summary>
        /// Read once, when the instance is created, from the static Setting.TXSpeed. A later change
        /// made directly to Setting.TXSpeed is not picked up by this field.
        /// </summary>
        private int _txspeed = (int)Setting.TXSpeed;
        private int _rxspeed;
        private int _gap = 4;
        private int _diffvltg;
        private int _bits = 32;
        private int _txclock = 10;

        /// <summary>
        /// Plain flag with no logic of its own. It reaches the view only through Editing's change
        /// notification.
        /// </summary>
        private bool _editing;
        /// <summary>
        /// Starts true. Its setter raises no event, so a binding does not see changes made after it
        /// first reads the value.
        /// </summary>
        private bool _isblinking = true;

        /// <summary>
        /// Initial display strings for each field. They are separate from the int fields, so
        /// Channel starts at 0 while its text starts as "B", and RxSpeed starts at 0 while its text
        /// starts as "HI".
        /// </summary>
        private string _pagenumtext = "1";
        private string _channelvaluetext = "B";
        private string _defaultvaluetext = "N";
        private string _txspeedvaluetext = "HI";
        private string _rxspeedvaluetext = "HI";
        private string _gapvaluetext = "4";
        private string _diffvltgvaluetext = "0";
        private string _bitsvaluetext = "32";
        private string _txclockvaluetext = "10";

        /// <summary>
        /// Image and text flags for each field start as Hidden. The view shows a field's image or
        /// text only after code sets its flag.
        /// </summary>
        private Visibility _pagenumimgvisible = Visibility.Hidden;
        private Visibility _pagenumtextvisible = Visibility.Hidden;
        /// <summary>
        /// The whole-item flags have no initializer, so they take the enum's default,
        /// Visibility.Visible, whose underlying value is 0. Each item therefore starts visible
        /// while its image and text parts start hidden.
        /// </summary>
        private Visibility _pagenumvisible;
        private Visibility _channelvalueimgvisible = Visibility.Hidden;
        private Visibility _channelvaluetextvisible = Visibility.Hidden;
        private Visibility _channelvaluevisible;
        private Visibility _defaultvalueimgvisible = Visibility.Hidden;
        private Visibility _defaultvaluetextvisible = Visibility.Hidden;
        private Visibility _defaultvaluevisible;
        private Visibility _txspeedvalueimgvisible = Visibility.Hidden;
        private Visibility _txspeedvaluetextvisible = Visibility.Hidden;
        private Visibility _txspeedvaluevisible;
        private Visibility _rxspeedvalueimgvisible = Visibility.Hidden;
        private Visibility _rxspeedvaluetextvisible = Visibility.Hidden;
        private Visibility _rxspeedvaluevisible;
        private Visibility _gapvalueimgvisible = Visibility.Hidden;
        private Visibility _gapvaluetextvisible = Visibility.Hidden;
        private Visibility _gapvaluevisible;
        private Visibility _diffvltgvalueimgvisible = Visibility.Hidden;
        private Visibility _diffvltgvaluetextvisible = Visibility.Hidden;
        private Visibility _diffvltgvaluevisible;
        private Visibility _bitsvalueimgvisible = Visibility.Hidden;
        private Visibility _bitsvaluetextvisible = Visibility.Hidden;
        private Visibility _bitsvaluevisible;
        private Visibility _txclockvalueimgvisible = Visibility.Hidden;
        private Visibility _txclockvaluetextvisible = Visibility.Hidden;
        private Visibility _txclockvaluevisible;

        #endregion Private Variables

        #region Properties

        /// <summary>
        /// Assigning the current value again, such as true while already true, raises no
        /// PropertyChanged. A listener can treat each event as a real change.
        /// </summary>
        public bool Editing
        {
            get { return _editing; }
            set { if (value != _editing) { _editing = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Unlike the other properties, this one never calls NotifyPropertyChanged.
        /// </summary>
        public bool IsBlinking
        {
            get { return _isblinking; }
            // Stores unconditionally, with no equality check and no event.
            set { _isblinking = value; }
        }

        /// <summary>
        /// Page and PageNumText are separate values. Setting Page to 2 leaves PageNumText at "1"
        /// until it is also assigned.
        /// </summary>
        public int Page
        {
            get { return _page; }
            set { if (value != _page) { _page = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// The comparison is string equality, so assigning an equal string held in a different
        /// object raises no event.
        /// </summary>
        public string PageNumText
        {
            get { return _pagenumtext; }
            set { if (value != _pagenumtext) { _pagenumtext = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// The page number has the same three-flag layout as every setting. This flag covers its
        /// image.
        /// </summary>
        public Visibility PageNumImageVisible
        {
            get { return _pagenumimgvisible; }
            set { if (value != _pagenumimgvisible) { _pagenumimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility PageNumTextVisible
        {
            get { return _pagenumtextvisible; }
            set { if (value != _pagenumtextvisible) { _pagenumtextvisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Whole-item flag for the page number. Unlike the other two flags, it starts Visible.
        /// </summary>
        public Visibility PageNumVisible
        {
            get { return _pagenumvisible; }
            set { if (value != _pagenumvisible) { _pagenumvisible = value; NotifyPropertyChanged(); } }
        }

        /// <summary>
        /// The remaining settings all repeat the same group of five properties: a number, a text,
        /// an image flag, a text flag and a whole-item flag. Each setter works the same way as
        /// those above.
        /// </summary>
        public int Channel
        {
            get { return _channel; }
            set { if (value != _channel) { _channel = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Starts as "B" even though Channel starts at 0.
        /// </summary>
        public string ChannelValueText
        {
            get { return _channelvaluetext; }
            set { if (value != _channelvaluetext) { _channelvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility ChannelValueImageVisible
        {
            get { return _channelvalueimgvisible; }
            set { if (value != _channelvalueimgvisible) { _channelvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility ChannelValueTextVisible
        {
            get { return _channelvaluetextvisible; }
            set { if (value != _channelvaluetextvisible) { _channelvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility ChannelValueVisible
        {
            get { return _channelvaluevisible; }
            set { if (value != _channelvaluevisible) { _channelvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Default starts at 0 and its text starts as "N".
        /// </summary>
        public int Default
        {
            get { return _default; }
            set { if (value != _default) { _default = value; NotifyPropertyChanged(); } }
        }
        public string DefaultValueText
        {
            get { return _defaultvaluetext; }
            set { if (value != _defaultvaluetext) { _defaultvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility DefaultValueImageVisible
        {
            get { return _defaultvalueimgvisible; }
            set { if (value != _defaultvalueimgvisible) { _defaultvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility DefaultValueTextVisible
        {
            get { return _defaultvaluetextvisible; }
            set { if (value != _defaultvaluetextvisible) { _defaultvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility DefaultValueVisible
        {
            get { return _defaultvaluevisible; }
            set { if (value != _defaultvaluevisible) { _defaultvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Unlike the other numbers, TxSpeed is also stored in the static Setting.TXSpeed, so other
        /// code that reads Setting sees the new speed.
        /// </summary>
        public int TxSpeed
        {
            get { return _txspeed; }
            // The int is cast to Helpers.eFreqMode before it is written to Setting. The write
            // happens before the notification, so a PropertyChanged handler that reads
            // Setting.TXSpeed already sees the new value. Assigning the same value again leaves
            // Setting untouched.
            set { if (value != _txspeed) { _txspeed = value; Setting.TXSpeed = (Helpers.eFreqMode)_txspeed; NotifyPropertyChanged(); } }
        }
        public string TxSpeedValueText
        {
            get { return _txspeedvaluetext; }
            set { if (value != _txspeedvaluetext) { _txspeedvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility TxSpeedValueImageVisible
        {
            get { return _txspeedvalueimgvisible; }
            set { if (value != _txspeedvalueimgvisible) { _txspeedvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility TxSpeedValueTextVisible
        {
            get { return _txspeedvaluetextvisible; }
            set { if (value != _txspeedvaluetextvisible) { _txspeedvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility TxSpeedValueVisible
        {
            get { return _txspeedvaluevisible; }
            set { if (value != _txspeedvaluevisible) { _txspeedvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Unlike TxSpeed, RxSpeed starts at 0 and is not written to Setting.
        /// </summary>
        public int RxSpeed
        {
            get { return _rxspeed; }
            set { if (value != _rxspeed) { _rxspeed = value; NotifyPropertyChanged(); } }
        }
        public string RxSpeedValueText
        {
            get { return _rxspeedvaluetext; }
            set { if (value != _rxspeedvaluetext) { _rxspeedvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility RxSpeedValueImageVisible
        {
            get { return _rxspeedvalueimgvisible; }
            set { if (value != _rxspeedvalueimgvisible) { _rxspeedvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility RxSpeedValueTextVisible
        {
            get { return _rxspeedvaluetextvisible; }
            set { if (value != _rxspeedvaluetextvisible) { _rxspeedvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility RxSpeedValueVisible
        {
            get { return _rxspeedvaluevisible; }
            set { if (value != _rxspeedvaluevisible) { _rxspeedvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Gap and its text both start at 4, so the number and its display agree at first.
        /// </summary>
        public int Gap
        {
            get { return _gap; }
            set { if (value != _gap) { _gap = value; NotifyPropertyChanged(); } }
        }
        public string GapValueText
        {
            get { return _gapvaluetext; }
            set { if (value != _gapvaluetext) { _gapvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility GapValueImageVisible
        {
            get { return _gapvalueimgvisible; }
            set { if (value != _gapvalueimgvisible) { _gapvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility GapValueTextVisible
        {
            get { return _gapvaluetextvisible; }
            set { if (value != _gapvaluetextvisible) { _gapvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility GapValueVisible
        {
            get { return _gapvaluevisible; }
            set { if (value != _gapvaluevisible) { _gapvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// The number and its text both start at zero. The property names use DiffVltg, while the
        /// number property is spelled DiffVLTG.
        /// </summary>
        public int DiffVLTG
        {
            get { return _diffvltg; }
            set { if (value != _diffvltg) { _diffvltg = value; NotifyPropertyChanged(); } }
        }
        public string DiffVltgValueText
        {
            get { return _diffvltgvaluetext; }
            set { if (value != _diffvltgvaluetext) { _diffvltgvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility DiffVltgValueImageVisible
        {
            get { return _diffvltgvalueimgvisible; }
            set { if (value != _diffvltgvalueimgvisible) { _diffvltgvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility DiffVltgValueTextVisible
        {
            get { return _diffvltgvaluetextvisible; }
            set { if (value != _diffvltgvaluetextvisible) { _diffvltgvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility DiffVltgValueVisible
        {
            get { return _diffvltgvaluevisible; }
            set { if (value != _diffvltgvaluevisible) { _diffvltgvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// Starts at 32 with matching text "32". No range is checked, so any int is stored.
        /// </summary>
        public int Bits
        {
            get { return _bits; }
            set { if (value != _bits) { _bits = value; NotifyPropertyChanged(); } }
        }
        public string BitsValueText
        {
            get { return _bitsvaluetext; }
            set { if (value != _bitsvaluetext) { _bitsvaluetext = value; NotifyPropertyChanged(); } }
        }

        public Visibility BitsValueImageVisible
        {
            get { return _bitsvalueimgvisible; }
            set { if (value != _bitsvalueimgvisible) { _bitsvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility BitsValueTextVisible
        {
            get { return _bitsvaluetextvisible; }
            set { if (value != _bitsvaluetextvisible) { _bitsvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility BitsValueVisible
        {
            get { return _bitsvaluevisible; }
            set { if (value != _bitsvaluevisible) { _bitsvaluevisible = value; NotifyPropertyChanged(); } }
        }
        /// <summary>
        /// TxClock and its text both start at 10, and the setter places no limit on the value.
        /// </summary>
        public int TxClock
        {
            get { return _txclock; }
            set { if (value != _txclock) { _txclock = value; NotifyPropertyChanged(); } }
        }
        public string TxClockValueText
        {
            get { return _txclockvaluetext; }
            set { if (value != _txclockvaluetext) { _txclockvaluetext = value; NotifyPropertyChanged(); } }
        }
        public Visibility TxClockValueImageVisible
        {
            get { return _txclockvalueimgvisible; }
            set { if (value != _txclockvalueimgvisible) { _txclockvalueimgvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility TxClockValueTextVisible
        {
            get { return _txclockvaluetextvisible; }
            set { if (value != _txclockvaluetextvisible) { _txclockvaluetextvisible = value; NotifyPropertyChanged(); } }
        }
        public Visibility TxClockValueVisible
        {
            get { return _txclockvaluevisible; }
            set { if (value != _txclockvaluevisible) { _txclockvaluevisible = value; NotifyPropertyChanged(); } }
        }

        #endregion Properties

        #region Event Handler

        /// <summary>
        /// Handlers attached here are invoked by NotifyPropertyChanged with the name of the
        /// property that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so a call from the TxSpeed
        /// setter reports "TxSpeed". The empty default is used only if a caller leaves the name out
        /// and the compiler supplies none.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event field is null. The check avoids a
            // NullReferenceException when properties are set before any view binds.
            if (PropertyChanged != null)
            {
                // A new event-args object is created for each change, and this instance is passed
                // as the sender.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion Event Handler
    }
}
