/*
 * Holds the bindable state for page 2 of a channel setup screen. Each setting is stored several
 * ways: a numeric value, a display string, an image visibility, a text visibility and a visibility
 * for the whole field. A view or controller toggles these to draw and blink the page. Every
 * property with a change check raises PropertyChanged through one shared helper, and only when the
 * new value differs from the old one. Two settings reach outside the instance: Receiver writes the
 * static Setting.RX2OnOff, and RxKillTime reads and writes ReceiverSetting.MissTime directly.
 * Numbers and their texts are never linked here, so whatever edits the page must set both.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using arinc429.Models;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// There is no constructor, so the field initializers below set the whole starting state, and
    /// they read the static settings once when the instance is created.
    /// </summary>
    public class VTChannelBCDSetupPageTwoViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Page starts at 2 and PageNumText starts at "2". Changing one does not update the other.
        /// </summary>
        private int _page = 2;
        /// <summary>
        /// Channel starts at 0 while ChannelValueText starts as "B". This class holds no mapping
        /// between the number and the letter.
        /// </summary>
        private int _channel;
        private int _wrapmode;
        /// <summary>
        /// Receiver uses 0 for on and 1 for off. For example, if RX2OnOff is true at construction
        /// the field starts at 0, otherwise at 1. Later changes other code makes to the flag are
        /// not picked up here.
        /// </summary>
        private int _receiver = Setting.RX2OnOff ? 0 : 1;
        /// <summary>
        /// TestMode and Transmitter both start at 0, while their texts start as "OFF" and "ENBL".
        /// Only the initial texts differ.
        /// </summary>
        private int _testmode;
        private int _transmitter;
        /// <summary>
        /// The bit period numbers and their texts start in step (8 and "8", 64 and "64") and must
        /// be kept in step by callers.
        /// </summary>
        private int _hibitperiod = 8;
        private int _lobitperiod = 64;
        private bool _editing;
        /// <summary>
        /// Blinking starts switched on.
        /// </summary>
        private bool _isblinking = true;
        private string _pagenumtext = "2";
        private string _channelvaluetext = "B";
        private string _wrapmodevaluetext = "0";
        /// <summary>
        /// Reads the same flag as _receiver, so at construction "ENBL" pairs with Receiver 0 and
        /// "DSBL" with Receiver 1.
        /// </summary>
        private string _receiverstatustext = Setting.RX2OnOff ? "ENBL" : "DSBL";
        private string _testmodevaluetext = "OFF";
        private string _transmittervaluetext = "ENBL";
        /// <summary>
        /// A snapshot of the shared miss time taken once as text. It does not follow later changes,
        /// unlike RxKillTime, which reads the shared value live.
        /// </summary>
        private string _rxkilltimesectext = ReceiverSetting.MissTime.ToString();
        private string _hibitperiodtext = "8";
        private string _lobitperiodtext = "64";
        /// <summary>
        /// Image and text visibilities start Hidden for every field, so nothing but the field
        /// itself is shown until the page turns one on.
        /// </summary>
        private Visibility _pagenumimgvisible = Visibility.Hidden;
        private Visibility _pagenumtextvisible = Visibility.Hidden;
        /// <summary>
        /// The whole-field visibilities have no initializer, so they start at Visibility.Visible,
        /// the enum's zero value, unlike the Hidden image and text flags.
        /// </summary>
        private Visibility _pagenumvisible;
        private Visibility _channelvalueimgvisible = Visibility.Hidden;
        private Visibility _channelvaluetextvisible = Visibility.Hidden;
        private Visibility _channelvaluevisible;
        private Visibility _wrapmodevalueimgvisible = Visibility.Hidden;
        private Visibility _wrapmodevaluetextvisible = Visibility.Hidden;
        private Visibility _wrapmodevaluevisible;
        private Visibility _receiverstatusimgvisible = Visibility.Hidden;
        private Visibility _receiverstatustextvisible = Visibility.Hidden;
        private Visibility _receiverstatusvisible;
        private Visibility _testmodevalueimgvisible = Visibility.Hidden;
        private Visibility _testmodevaluetextvisible = Visibility.Hidden;
        private Visibility _testmodevaluevisible;
        private Visibility _transmittervalueimgvisible = Visibility.Hidden;
        private Visibility _transmittervaluetextvisible = Visibility.Hidden;
        private Visibility _transmittervaluevisible;
        private Visibility _rxkilltimesecimgvisible = Visibility.Hidden;
        /// <summary>
        /// Backs RxKillTimeSecTextVisible. The capital V differs from the other field names but is
        /// used consistently below.
        /// </summary>
        private Visibility _rxkilltimesectextVisible = Visibility.Hidden;
        private Visibility _rxkilltimesecvisible;
        private Visibility _hibitperiodimgvisible = Visibility.Hidden;
        private Visibility _hibitperiodtextvisible = Visibility.Hidden;
        private Visibility _hibitperiodvisible;
        private Visibility _lobitperiodimgvisible = Visibility.Hidden;
        private Visibility _lobitperiodtextvisible = Visibility.Hidden;
        private Visibility _lobitperiodvisible;
        #endregion
        #region properties
        /// <summary>
        /// Raises a notification only on a real change, so setting the same value twice fires one
        /// event at most.
        /// </summary>
        public bool Editing
        {
            get { return _editing; }
            set
            {
                if (value != _editing)
                {
                    _editing = value;
                    NotifyPropertyChanged("Editing");
                }
            }
        }
        /// <summary>
        /// The setter has no equality check and raises no PropertyChanged. Code that reads
        /// IsBlinking directly sees the new value, but a binding is not told it changed.
        /// </summary>
        public bool IsBlinking
        {
            get { return _isblinking; }
            set
            {
                _isblinking = value;
            }
        }
        /// <summary>
        /// The page number follows the same rule: the field starts at 2 and notifies only when a
        /// different number is set.
        /// </summary>
        public int Page
        {
            get { return _page; }
            set
            {
                if (value != _page)
                {
                    _page = value;
                    NotifyPropertyChanged("Page");
                }
            }
        }
        public string PageNumText
        {
            get { return _pagenumtext; }
            set
            {
                if (value != _pagenumtext)
                {
                    _pagenumtext = value;
                    NotifyPropertyChanged("PageNumText");
                }
            }
        }
        /// <summary>
        /// First of the image, text and whole-field visibility triples. Each triple is three
        /// independent flags, and setting one never changes the other two.
        /// </summary>
        public Visibility PageNumImageVisible
        {
            get { return _pagenumimgvisible; }
            set
            {
                if (value != _pagenumimgvisible)
                {
                    _pagenumimgvisible = value;
                    NotifyPropertyChanged("PageNumImageVisible");
                }
            }
        }
        public Visibility PageNumTextVisible
        {
            get { return _pagenumtextvisible; }
            set
            {
                if (value != _pagenumtextvisible)
                {
                    _pagenumtextvisible = value;
                    NotifyPropertyChanged("PageNumTextVisible");
                }
            }
        }
        /// <summary>
        /// The whole-field flag is separate from the image and text flags. Hiding the field does
        /// not reset them.
        /// </summary>
        public Visibility PageNumVisible
        {
            get { return _pagenumvisible; }
            set
            {
                if (value != _pagenumvisible)
                {
                    _pagenumvisible = value;
                    NotifyPropertyChanged("PageNumVisible");
                }
            }
        }
        /// <summary>
        /// The channel number notifies only when it changes. Its letter text is set separately
        /// through ChannelValueText.
        /// </summary>
        public int Channel
        {
            get { return _channel; }
            set
            {
                if (value != _channel)
                {
                    _channel = value;
                    NotifyPropertyChanged("Channel");
                }
            }
        }
        public string ChannelValueText
        {
            get { return _channelvaluetext; }
            set
            {
                if (value != _channelvaluetext)
                {
                    _channelvaluetext = value;
                    NotifyPropertyChanged("ChannelValueText");
                }
            }
        }
        public Visibility ChannelValueImageVisible
        {
            get { return _channelvalueimgvisible; }
            set
            {
                if (value != _channelvalueimgvisible)
                {
                    _channelvalueimgvisible = value;
                    NotifyPropertyChanged("ChannelValueImageVisible");
                }
            }
        }
        public Visibility ChannelValueTextVisible
        {
            get { return _channelvaluetextvisible; }
            set
            {
                if (value != _channelvaluetextvisible)
                {
                    _channelvaluetextvisible = value;
                    NotifyPropertyChanged("ChannelValueTextVisible");
                }
            }
        }
        public Visibility ChannelValueVisible
        {
            get { return _channelvaluevisible; }
            set
            {
                if (value != _channelvaluevisible)
                {
                    _channelvaluevisible = value;
                    NotifyPropertyChanged("ChannelValueVisible");
                }
            }
        }
        /// <summary>
        /// WrapMode and WrapModeValueText start as 0 and "0". The setter does not format the number
        /// into the text.
        /// </summary>
        public int WrapMode
        {
            get { return _wrapmode; }
            set
            {
                if (value != _wrapmode)
                {
                    _wrapmode = value;
                    NotifyPropertyChanged("WrapMode");
                }
            }
        }
        public string WrapModeValueText
        {
            get { return _wrapmodevaluetext; }
            set
            {
                if (value != _wrapmodevaluetext)
                {
                    _wrapmodevaluetext = value;
                    NotifyPropertyChanged("WrapModeValueText");
                }
            }
        }
        public Visibility WrapModeValueImageVisible
        {
            get { return _wrapmodevalueimgvisible; }
            set
            {
                if (value != _wrapmodevalueimgvisible)
                {
                    _wrapmodevalueimgvisible = value;
                    NotifyPropertyChanged("WrapModeValueImageVisible");
                }
            }
        }
        public Visibility WrapModeValueTextVisible
        {
            get { return _wrapmodevaluetextvisible; }
            set
            {
                if (value != _wrapmodevaluetextvisible)
                {
                    _wrapmodevaluetextvisible = value;
                    NotifyPropertyChanged("WrapModeValueTextVisible");
                }
            }
        }
        public Visibility WrapModeValueVisible
        {
            get { return _wrapmodevaluevisible; }
            set
            {
                if (value != _wrapmodevaluevisible)
                {
                    _wrapmodevaluevisible = value;
                    NotifyPropertyChanged("WrapModeValueVisible");
                }
            }
        }
        /// <summary>
        /// Besides storing the value, the setter pushes it into the shared static flag.
        /// </summary>
        public int Receiver
        {
            get { return _receiver; }
            set
            {
                if (value != _receiver)
                {
                    _receiver = value;
                    // The shared flag is written before the notification, so a PropertyChanged
                    // handler already sees it updated. Setting 0 makes RX2OnOff true, and any
                    // other value, such as 1 or 2, makes it false. ReceiverStatusText is not
                    // touched here.
                    Setting.RX2OnOff = _receiver == 0;
                    NotifyPropertyChanged("Receiver");
                }
            }
        }
        public string ReceiverStatusText
        {
            get { return _receiverstatustext; }
            set
            {
                if (value != _receiverstatustext)
                {
                    _receiverstatustext = value;
                    NotifyPropertyChanged("ReceiverStatusText");
                }
            }
        }
        public Visibility ReceiverStatusImageVisible
        {
            get { return _receiverstatusimgvisible; }
            set
            {
                if (value != _receiverstatusimgvisible)
                {
                    _receiverstatusimgvisible = value;
                    NotifyPropertyChanged("ReceiverStatusImageVisible");
                }
            }
        }
        public Visibility ReceiverStatusTextVisible
        {
            get { return _receiverstatustextvisible; }
            set
            {
                if (value != _receiverstatustextvisible)
                {
                    _receiverstatustextvisible = value;
                    NotifyPropertyChanged("ReceiverStatusTextVisible");
                }
            }
        }
        public Visibility ReceiverStatusVisible
        {
            get { return _receiverstatusvisible; }
            set
            {
                if (value != _receiverstatusvisible)
                {
                    _receiverstatusvisible = value;
                    NotifyPropertyChanged("ReceiverStatusVisible");
                }
            }
        }
        /// <summary>
        /// Only 0 is stored at start. The setter accepts any int without a range check.
        /// </summary>
        public int TestMode
        {
            get { return _testmode; }
            set
            {
                if (value != _testmode)
                {
                    _testmode = value;
                    NotifyPropertyChanged("TestMode");
                }
            }
        }
        public string TestModeValueText
        {
            get { return _testmodevaluetext; }
            set
            {
                if (value != _testmodevaluetext)
                {
                    _testmodevaluetext = value;
                    NotifyPropertyChanged("TestModeValueText");
                }
            }
        }
        public Visibility TestModeValueImageVisible
        {
            get { return _testmodevalueimgvisible; }
            set
            {
                if (value != _testmodevalueimgvisible)
                {
                    _testmodevalueimgvisible = value;
                    NotifyPropertyChanged("TestModeValueImageVisible");
                }
            }
        }
        public Visibility TestModeValueTextVisible
        {
            get { return _testmodevaluetextvisible; }
            set
            {
                if (value != _testmodevaluetextvisible)
                {
                    _testmodevaluetextvisible = value;
                    NotifyPropertyChanged("TestModeValueTextVisible");
                }
            }
        }
        public Visibility TestModeValueVisible
        {
            get { return _testmodevaluevisible; }
            set
            {
                if (value != _testmodevaluevisible)
                {
                    _testmodevaluevisible = value;
                    NotifyPropertyChanged("TestModeValueVisible");
                }
            }
        }
        /// <summary>
        /// The transmitter setting stores only the number. TransmitterValueText has its own setter.
        /// </summary>
        public int Transmitter
        {
            get { return _transmitter; }
            set
            {
                if (value != _transmitter)
                {
                    _transmitter = value;
                    NotifyPropertyChanged("Transmitter");
                }
            }
        }
        public string TransmitterValueText
        {
            get { return _transmittervaluetext; }
            set
            {
                if (value != _transmittervaluetext)
                {
                    _transmittervaluetext = value;
                    NotifyPropertyChanged("TransmitterValueText");
                }
            }
        }
        public Visibility TransmitterValueImageVisible
        {
            get { return _transmittervalueimgvisible; }
            set
            {
                if (value != _transmittervalueimgvisible)
                {
                    _transmittervalueimgvisible = value;
                    NotifyPropertyChanged("TransmitterValueImageVisible");
                }
            }
        }
        public Visibility TransmitterValueTextVisible
        {
            get { return _transmittervaluetextvisible; }
            set
            {
                if (value != _transmittervaluetextvisible)
                {
                    _transmittervaluetextvisible = value;
                    NotifyPropertyChanged("TransmitterValueTextVisible");
                }
            }
        }
        public Visibility TransmitterValueVisible
        {
            get { return _transmittervaluevisible; }
            set
            {
                if (value != _transmittervaluevisible)
                {
                    _transmittervaluevisible = value;
                    NotifyPropertyChanged("TransmitterValueVisible");
                }
            }
        }
        /// <summary>
        /// Has no backing field. The getter reads ReceiverSetting.MissTime on every access, so a
        /// change made elsewhere shows on the next read but raises no notification from this
        /// instance.
        /// </summary>
        public int RxKillTime
        {
            get { return ReceiverSetting.MissTime; }
            set
            {
                // The comparison is against the current shared value, not a cached copy. Setting
                // the value the shared setting already holds does nothing.
                if (value != ReceiverSetting.MissTime)
                {
                    // Writes straight to the shared static, so every other reader of MissTime sees
                    // the new value immediately.
                    ReceiverSetting.MissTime = value;
                    NotifyPropertyChanged("RxKillTime");
                }
            }
        }
        /// <summary>
        /// Not refreshed when RxKillTime changes. For example, setting RxKillTime to 5 leaves this
        /// text at whatever MissTime was at construction until it is set too.
        /// </summary>
        public string RxKillTimeSecText
        {
            get { return _rxkilltimesectext; }
            set
            {
                if (value != _rxkilltimesectext)
                {
                    _rxkilltimesectext = value;
                    NotifyPropertyChanged("RxKillTimeSecText");
                }
            }
        }
        public Visibility RxKillTimeSecImageVisible
        {
            get { return _rxkilltimesecimgvisible; }
            set
            {
                if (value != _rxkilltimesecimgvisible)
                {
                    _rxkilltimesecimgvisible = value;
                    NotifyPropertyChanged("RxKillTimeSecImageVisible");
                }
            }
        }
        public Visibility RxKillTimeSecTextVisible
        {
            get { return _rxkilltimesectextVisible; }
            set
            {
                if (value != _rxkilltimesectextVisible)
                {
                    _rxkilltimesectextVisible = value;
                    NotifyPropertyChanged("RxKillTimeSecTextVisible");
                }
            }
        }
        public Visibility RxKillTimeSecVisible
        {
            get { return _rxkilltimesecvisible; }
            set
            {
                if (value != _rxkilltimesecvisible)
                {
                    _rxkilltimesecvisible = value;
                    NotifyPropertyChanged("RxKillTimeSecVisible");
                }
            }
        }
        /// <summary>
        /// There is no range check. Any int is stored and HIBitPeriodText is left unchanged.
        /// </summary>
        public int HIBitPeriod
        {
            get { return _hibitperiod; }
            set
            {
                if (value != _hibitperiod)
                {
                    _hibitperiod = value;
                    NotifyPropertyChanged("HIBitPeriod");
                }
            }
        }
        public string HIBitPeriodText
        {
            get { return _hibitperiodtext; }
            set
            {
                if (value != _hibitperiodtext)
                {
                    _hibitperiodtext = value;
                    NotifyPropertyChanged("HIBitPeriodText");
                }
            }
        }
        public Visibility HIBitPeriodImageVisible
        {
            get { return _hibitperiodimgvisible; }
            set
            {
                if (value != _hibitperiodimgvisible)
                {
                    _hibitperiodimgvisible = value;
                    NotifyPropertyChanged("HIBitPeriodImageVisible");
                }
            }
        }
        public Visibility HIBitPeriodTextVisible
        {
            get { return _hibitperiodtextvisible; }
            set
            {
                if (value != _hibitperiodtextvisible)
                {
                    _hibitperiodtextvisible = value;
                    NotifyPropertyChanged("HIBitPeriodTextVisible");
                }
            }
        }
        public Visibility HIBitPeriodVisible
        {
            get { return _hibitperiodvisible; }
            set
            {
                if (value != _hibitperiodvisible)
                {
                    _hibitperiodvisible = value;
                    NotifyPropertyChanged("HIBitPeriodVisible");
                }
            }
        }
        /// <summary>
        /// Same pattern as HIBitPeriod. It starts at 64, with its text kept separately in
        /// LOBitPeriodText.
        /// </summary>
        public int LOBitPeriod
        {
            get { return _lobitperiod; }
            set
            {
                if (value != _lobitperiod)
                {
                    _lobitperiod = value;
                    NotifyPropertyChanged("LOBitPeriod");
                }
            }
        }
        public string LOBitPeriodText
        {
            get { return _lobitperiodtext; }
            set
            {
                if (value != _lobitperiodtext)
                {
                    _lobitperiodtext = value;
                    NotifyPropertyChanged("LOBitPeriodText");
                }
            }
        }
        public Visibility LOBitPeriodImageVisible
        {
            get { return _lobitperiodimgvisible; }
            set
            {
                if (value != _lobitperiodimgvisible)
                {
                    _lobitperiodimgvisible = value;
                    NotifyPropertyChanged("LOBitPeriodImageVisible");
                }
            }
        }
        public Visibility LOBitPeriodTextVisible
        {
            get { return _lobitperiodtextvisible; }
            set
            {
                if (value != _lobitperiodtextvisible)
                {
                    _lobitperiodtextvisible = value;
                    NotifyPropertyChanged("LOBitPeriodTextVisible");
                }
            }
        }
        public Visibility LOBitPeriodVisible
        {
            get { return _lobitperiodvisible; }
            set
            {
                if (value != _lobitperiodvisible)
                {
                    _lobitperiodvisible = value;
                    NotifyPropertyChanged("LOBitPeriodVisible");
                }
            }
        }
        #endregion
        #region PpopertyChanged Implementation
        /// <summary>
        /// Raised by every property setter above except IsBlinking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every caller passes its property name explicitly. If the argument is omitted,
        /// CallerMemberName fills in the calling member's name instead.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is null and the call is skipped, so setters work
            // before any view binds.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion PpopertyChanged Implementation
    }
}
