/*
 * Backs a setup screen for one channel: integer selectors, numeric levels and frequencies, and
 * per-field display text and visibility, each published to bindings through PropertyChanged. The
 * numeric and on/off properties read and write static Setting members. Some mirror a local field
 * (Receiver, Transmitter, FreqMode, RiseFallTime); the levels, frequencies and duty cycle have no
 * field at all. Changing FreqMode sets Setting.TXSpeed and reloads RiseFallTime from the stored
 * time for the new mode, and raises RoutedNotification around that nested change so
 * PropertyChanged handlers can read it. The text and visibility properties only hold what they are
 * given and are derived from nothing else.
 */
namespace arinc429.ViewModels.VT429
{
    using arinc429.Helpers;
    using arinc429.Models;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    /// <summary>
    /// コンフィグ画面のRXモニタ Model
    /// </summary>
    public class VTChannelASetupViewModel : INotifyPropertyChanged
    {
        // タブに転送中を表示するか
        private bool _isblinking = true;
        /// <summary>
        /// This flag is stored and published only. Nothing in this class reads it, so it changes no
        /// other property's behavior.
        /// </summary>
        private bool _editing;
        /// <summary>
        /// Set to true only while FreqMode's setter reassigns RiseFallTime. It is cleared right
        /// after, before the FreqMode notification itself.
        /// </summary>
        private bool _routednotification; // ルートで値が変更されているならイベント発行しない変数
        /// <summary>
        /// Selector index where 0 means enabled: a Setting.RX1OnOff of true starts it at 0, and
        /// false starts it at 1.
        /// </summary>
        private int _receiver = Setting.RX1OnOff ? 0 : 1;
        /// <summary>
        /// Uses the same 0-means-on encoding, seeded from Setting.TXOnOff.
        /// </summary>
        private int _transmitter = Setting.TXOnOff ? 0 : 1;
        /// <summary>
        /// Holds the eFreqMode value as an int, so the FreqMode setter and the RiseFallTime switch
        /// can compare it with (int)eFreqMode members.
        /// </summary>
        private int _freqmode = (int)Setting.TXSpeed;
        /// <summary>
        /// Starts from the stored high-speed time when the mode is HI and from the low-speed time
        /// for any other mode, matching what FreqMode reloads on a mode change.
        /// </summary>
        private double _risefalltime = (int)Setting.TXSpeed == (int)eFreqMode.HI ? Setting.HighRiseFallTime : Setting.LowRiseFallTime;

        /// <summary>
        /// These are the initial label strings. No member derives them from the numeric properties,
        /// so HILevel can change while HILvlText still shows its old string.
        /// </summary>
        private string _receivertext = "ENBL";
        private string _hilvltext = "10.0";
        private string _transmittertext = "ENBL";
        private string _nulllvltext = "0.0";
        private string _hispdfreqtext = "100";
        private string _lolvletext = "-10.0";
        private string _lospdfreqtext = "12.5";
        private string _dutycycletext = "50";
        private string _freqmodetext = "LO";
        private string _risefalltimetext = "10.00";
        private Visibility _receiverstatusimgvisible = Visibility.Hidden;
        private Visibility _receiverstatustextvisible = Visibility.Hidden;
        /// <summary>
        /// This field has no initializer, so it starts as Visibility.Visible, the enum's zero
        /// value, while its image and text fields start Hidden. The same holds for every *visible
        /// field without an initializer below.
        /// </summary>
        private Visibility _receiverstatusvisible;
        private Visibility _hilvlimgvisible = Visibility.Hidden;
        private Visibility _hilvltextvisible = Visibility.Hidden;
        private Visibility _hilvlvisible;
        private Visibility _transmitterstatusimgvisible = Visibility.Hidden;
        private Visibility _transmitterstatustextvisible = Visibility.Hidden;
        private Visibility _transmitterstatusvisible;
        private Visibility _nulllvlimgvisible = Visibility.Hidden;
        private Visibility _nullLvltextvisible = Visibility.Hidden;
        private Visibility _nulllvlvisible;
        private Visibility _hispeedfreqimgvisible = Visibility.Hidden;
        private Visibility _hispeedfreqtextvisible = Visibility.Hidden;
        private Visibility _hispeedfreqvisible;
        private Visibility _lolvlimgvisible = Visibility.Hidden;
        private Visibility _lolvltextvisible = Visibility.Hidden;
        private Visibility _lolvlvisible;
        private Visibility _lospeedfreqimgvisible = Visibility.Hidden;
        private Visibility _lospeedfreqtextvisible = Visibility.Hidden;
        private Visibility _lospeedfreqvisible;
        private Visibility _dutycycleimgvisible = Visibility.Hidden;
        private Visibility _dutycycletextvisible = Visibility.Hidden;
        private Visibility _dutycyclevisible;
        private Visibility _freqmodeimgvisible = Visibility.Hidden;
        private Visibility _freqmodetextvisible = Visibility.Hidden;
        private Visibility _freqmodevisible;
        private Visibility _risefalltimeimgvisible = Visibility.Hidden;
        private Visibility _risefalltimetextvisible = Visibility.Hidden;
        private Visibility _risefalltimevisible;

        /// <summary>
        /// ユーザー入力中か
        /// </summary>
        public bool Editing {
            get { return _editing; }
            set {
                // Except IsBlinking and RoutedNotification, every setter here compares first.
                // Assigning the current value raises no PropertyChanged and writes nothing to
                // Setting.
                if (value != _editing) {
                    _editing = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// タブに転送中を表示するか
        /// </summary>
        public bool IsBlinking {
            get {
                return _isblinking;
            }
            set {
                // Assigned without a comparison and without PropertyChanged, so bound targets are
                // not told when this value changes.
                _isblinking = value;
            }
        }

        /// <summary>
        /// ルートで値が変更されているか
        /// </summary>
        public bool RoutedNotification {
            get { return _routednotification; }
            // A plain flag with no notification. FreqMode's setter raises it around the
            // RiseFallTime reload, so PropertyChanged handlers can read it while RiseFallTime's
            // notification is delivered and tell that change apart from a direct assignment.
            set { _routednotification = value; }
        }

        /// <summary>
        /// RX1のON/OFF
        /// </summary>
        public int Receiver { // RX1 ON/OFF
            get {
                return _receiver;
            }
            set {
                // A value other than 0 is stored as given but maps to RX1 off: assigning 2 leaves
                // Receiver at 2 and sets Setting.RX1OnOff to false. Setting is written before the
                // notification, so handlers already see the new state there.
                if (value != _receiver) {
                    _receiver = value;
                    Setting.RX1OnOff = _receiver == 0;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// RX1ステートラベル用テキスト
        /// </summary>
        public string ReceiverStatusText { // RX1ステートラベル用テキスト
            // Display text only. Assigning it changes no Setting value and no other property, and
            // Receiver changes never touch it.
            get {
                return _receivertext;
            }
            set {
                if (value != _receivertext) {
                    _receivertext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// RX1ステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility ReceiverStatusImageVisible { // RX1ステートラベル用イメージ表示 visible/hidden
            get {
                return _receiverstatusimgvisible;
            }
            set {
                if (value != _receiverstatusimgvisible) {
                    _receiverstatusimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// RX1ステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility ReceiverStatusTextVisible { // RX1ステートラベル用テキスト表示 visibe/hidden
            get {
                return _receiverstatustextvisible;
            }
            set {
                if (value != _receiverstatustextvisible) {
                    _receiverstatustextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// RX1ステートラベル表示 visible/hidden
        /// </summary>
        public Visibility ReceiverStatusVisible {
            get {
                return _receiverstatusvisible;
            }
            set {
                if (value != _receiverstatusvisible) {
                    _receiverstatusvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hi Level
        /// </summary>
        public double HILevel { // Hi Level
            get {
                // There is no backing field: the getter reads Setting.HighVoltage on every call. A
                // change made to Setting outside this class shows on the next read but raises no
                // PropertyChanged here.
                return Setting.HighVoltage;
            }
            set {
                // Compares against the stored Setting value, not a cached copy. NaN never equals
                // itself, so assigning NaN always writes and notifies.
                if (value != Setting.HighVoltage) {
                    Setting.HighVoltage = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// HiLevelステートラベル用テキスト
        /// </summary>
        public string HILvlText { // HiLevelステートラベル用テキスト
            get {
                return _hilvltext;
            }
            set {
                if (value != _hilvltext) {
                    _hilvltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// HiLvlステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility HILvlImageVisible { // HiLvlステートラベル用イメージ表示 visible/hidden
            get {
                return _hilvlimgvisible;
            }
            set {
                // Image, text and whole-label visibility for a field are three separate values.
                // Assigning one leaves the other two as they were, so showing a label with its
                // image takes two or three assignments.
                if (value != _hilvlimgvisible) {
                    _hilvlimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// HiLvlステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility HILvlTextVisible { // HiLvlステートラベル用テキスト表示 visibe/hidden
            get {
                return _hilvltextvisible;
            }
            set {
                if (value != _hilvltextvisible) {
                    _hilvltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// HiLvlステートラベル表示 visible/hidden
        /// </summary>
        public Visibility HILvlVisible {
            get {
                return _hilvlvisible;
            }
            set {
                if (value != _hilvlvisible) {
                    _hilvlvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Transmitterのon/off
        /// </summary>
        public int Transmitter { // TX ON/OFF
            get {
                return _transmitter;
            }
            set {
                // Uses the same encoding as Receiver: 0 enables and every other value disables.
                // For example, assigning 1 sets Setting.TXOnOff to false.
                if (value != _transmitter) {
                    _transmitter = value;
                    Setting.TXOnOff = _transmitter == 0;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Transmitterステートラベル用テキスト
        /// </summary>
        public string TransmitterStatusText {//TransmitterステートラベルText
            get {
                return _transmittertext;
            }
            set {
                // Not tied to Transmitter: switching Transmitter to 1 leaves this text as it was
                // unless the text is assigned too.
                if (value != _transmittertext) {
                    _transmittertext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Transmitterステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility TransmitterStatusImageVisible {// Transmitterステートラベル用イメージ表示 visible/hidden
            get {
                return _transmitterstatusimgvisible;
            }
            set {
                if (value != _transmitterstatusimgvisible) {
                    _transmitterstatusimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Transmitterステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility TransmitterStatusTextVisible {// Transmitterステートラベル用テキスト表示 visibe/hidden
            get {
                return _transmitterstatustextvisible;
            }
            set {
                if (value != _transmitterstatustextvisible) {
                    _transmitterstatustextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Transmitterステートラベル表示 visible/hidden
        /// </summary>
        public Visibility TransmitterStatusVisible {
            get {
                return _transmitterstatusvisible;
            }
            set {
                if (value != _transmitterstatusvisible) {
                    _transmitterstatusvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// NULL Level
        /// </summary>
        public double NULLLevel {// Null Level
            get {
                // Read straight from Setting.NullLevel like HILevel, with the same direct
                // write-back in the setter.
                return Setting.NullLevel;
            }
            set {
                if (value != Setting.NullLevel) {
                    Setting.NullLevel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// NULLLevelステートラベル用テキスト
        /// </summary>
        public string NullLvlText {// NULLLevelステートラベル用テキスト
            get {
                return _nulllvltext;
            }
            set {
                if (value != _nulllvltext) {
                    _nulllvltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// NULLLevelステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility NullLvlImageVisible { // NULLLevelステートラベル用イメージ表示 visible/hidden
            get {
                return _nulllvlimgvisible;
            }
            set {
                if (value != _nulllvlimgvisible) {
                    _nulllvlimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// NULLLevelステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility NullLvlTextVisible {// NULLLevelステートラベル用テキスト表示 visibe/hidden
            get {
                return _nullLvltextvisible;
            }
            set {
                if (value != _nullLvltextvisible) {
                    _nullLvltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// NULLLevelステートラベル表示 visible/hidden
        /// </summary>
        public Visibility NullLvlVisible {
            get {
                return _nulllvlvisible;
            }
            set {
                if (value != _nulllvlvisible) {
                    _nulllvlvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hi SpeedFrequency
        /// </summary>
        public int HISpeedFrequency {// Hi Speed Frequency
            get {
                // If Setting.HighSpeedFreq holds a fractional value, the int cast drops the
                // fraction, so a stored 100.7 reads as 100. The setter compares the new int with
                // the unconverted stored value, so assigning 100 then still counts as a change and
                // writes 100.
                return (int)Setting.HighSpeedFreq;
            }
            set {
                if (value != Setting.HighSpeedFreq) {
                    Setting.HighSpeedFreq = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hi SpeedFrequencyステートラベル用テキスト
        /// </summary>
        public string HiSpeedFreqText { // Hi Speed Frequencyステートラベル用テキスト
            get {
                return _hispdfreqtext;
            }
            set {
                if (value != _hispdfreqtext) {
                    _hispdfreqtext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hi SpeedFrequencyステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility HiSpeedFreqImageVisible { // Hi Speed Frequencyステートラベル用イメージ表示 visible/hidden
            get {
                return _hispeedfreqimgvisible;
            }
            set {
                if (value != _hispeedfreqimgvisible) {
                    _hispeedfreqimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hi SpeedFrequencyステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility HiSpeedFreqTextVisible {// Hi Speed Frequencyステートラベル用テキスト表示 visibe/hidden
            get {
                return _hispeedfreqtextvisible;
            }
            set {
                if (value != _hispeedfreqtextvisible) {
                    _hispeedfreqtextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hi SpeedFrequencyステートラベル表示 visible/hidden
        /// </summary>
        public Visibility HiSpeedFreqVisible {
            get {
                return _hispeedfreqvisible;
            }
            set {
                if (value != _hispeedfreqvisible) {
                    _hispeedfreqvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lo Level
        /// </summary>
        public double LOLevel { // Lo Level
            get {
                // Backed directly by Setting.LowVoltage. The setter writes the new level there
                // before notifying, so handlers already find it in Setting.
                return Setting.LowVoltage;
            }
            set {
                if (value != Setting.LowVoltage) {
                    Setting.LowVoltage = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// LoLevelステートラベル用テキスト
        /// </summary>
        public string LOLvlText { // LoLevelステートラベル用テキスト
            get {
                return _lolvletext;
            }
            set {
                // This string is held as text and never parsed here. LOLevel keeps its own double
                // in Setting, so both must be assigned to keep the label and the value in step.
                if (value != _lolvletext) {
                    _lolvletext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// LoLevelステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility LOLvlImageVisible { // LoLevelステートラベル用イメージ表示 visible/hidden
            get {
                return _lolvlimgvisible;
            }
            set {
                if (value != _lolvlimgvisible) {
                    _lolvlimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// LoLevelステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility LOLvlTextVisible {// LoLevelステートラベル用テキスト表示 visibe/hidden
            get {
                return _lolvltextvisible;
            }
            set {
                if (value != _lolvltextvisible) {
                    _lolvltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// LoLevelステートラベル表示 visible/hidden
        /// </summary>
        public Visibility LOLvlVisible {
            get {
                return _lolvlvisible;
            }
            set {
                if (value != _lolvlvisible) {
                    _lolvlvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lo SpeedFrequency
        /// </summary>
        public double LOSpeedFrequency {// Lo Speed Frequency
            get {
                // Unlike HISpeedFrequency, this is a double with no cast, so fractional
                // frequencies pass through in both directions unchanged.
                return Setting.LowSpeedFreq;
            }
            set {
                if (value != Setting.LowSpeedFreq) {
                    Setting.LowSpeedFreq = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lo SpeedFrequencyステートラベル用テキスト
        /// </summary>
        public string LOSpeedFreqText {// Lo Speed Frequencyステートラベル用テキスト
            get {
                return _lospdfreqtext;
            }
            set {
                if (value != _lospdfreqtext) {
                    _lospdfreqtext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lo SpeedFrequencyステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility LOSpeedFreqImageVisible { // Lo Speed Frequencyステートラベル用イメージ表示 visible/hidden
            get {
                return _lospeedfreqimgvisible;
            }
            set {
                if (value != _lospeedfreqimgvisible) {
                    _lospeedfreqimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lo SpeedFrequencyステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility LOSpeedFreqTextVisible { // Lo Speed Frequencyステートラベル用テキスト表示 visibe/hidden
            get {
                return _lospeedfreqtextvisible;
            }
            set {
                if (value != _lospeedfreqtextvisible) {
                    _lospeedfreqtextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Lo SpeedFrequencyステートラベル表示 visible/hidden
        /// </summary>
        public Visibility LOSpeedFreqVisible {
            get {
                return _lospeedfreqvisible;
            }
            set {
                if (value != _lospeedfreqvisible) {
                    _lospeedfreqvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// デューティ比
        /// </summary>
        public int DutyCycle {// Duty Cycle
            get {
                // Uses the same int cast as HISpeedFrequency: a fractional stored duty cycle reads
                // truncated toward zero, and the setter compares against the unconverted value.
                return (int)Setting.DutyCycle;
            }
            set {
                if (value != Setting.DutyCycle) {
                    Setting.DutyCycle = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// デューティ比ステートラベル用テキスト
        /// </summary>
        public string DutyCycleText {
            get {
                return _dutycycletext;
            }
            set {
                if (value != _dutycycletext) {
                    _dutycycletext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// デューティ比ステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility DutyCycleImageVisible {
            get {
                return _dutycycleimgvisible;
            }
            set {
                if (value != _dutycycleimgvisible) {
                    _dutycycleimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// デューティ比ステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility DutyCycleTextVisible {
            get {
                return _dutycycletextvisible;
            }
            set {
                if (value != _dutycycletextvisible) {
                    _dutycycletextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// デューティ比ステートラベル表示 visible/hidden
        /// </summary>
        public Visibility DutyCycleVisible {
            get {
                return _dutycyclevisible;
            }
            set {
                if (value != _dutycyclevisible) {
                    _dutycyclevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 周波数モード
        /// </summary>
        public int FreqMode {// Freq Mode
            get {
                return _freqmode;
            }
            set {
                // _freqmode must change before RiseFallTime is assigned below. RiseFallTime's
                // switch picks the Setting field to write from _freqmode, so with the old mode
                // still in place, a LO-to-HI change would copy the high-speed time into
                // Setting.LowRiseFallTime.
                if (value != _freqmode) {
                    _freqmode = value;
                    // The reload below selects its source from Setting.TXSpeed, so it too is
                    // updated before the reload.
                    Setting.TXSpeed = (eFreqMode)_freqmode;
                    // Handlers of the RiseFallTime notification raised during the reload see this
                    // as true.
                    RoutedNotification = true;
                    // HI loads the stored high-speed time and every other mode loads the low-speed
                    // one. Assigning through the property also writes the value back to Setting
                    // for HI or LO. If the loaded value equals the current one, no notification is
                    // raised for it.
                    RiseFallTime = (int)Setting.TXSpeed == (int)eFreqMode.HI ? Setting.HighRiseFallTime : Setting.LowRiseFallTime;
                    RoutedNotification = false;
                    // FreqMode's own notification comes after RiseFallTime's, with
                    // RoutedNotification already false again. Example: going from LO to HI with a
                    // current time of 10 and a stored high time of 5 raises RiseFallTime (flag
                    // true) and then FreqMode (flag false).
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Freq Modeステートラベル用テキスト
        /// </summary>
        public string FreqModeText { // Freq Modeラベル用テキスト
            get {
                return _freqmodetext;
            }
            set {
                // Starts as its initial label string and is not updated when FreqMode changes, so
                // the mode and its label text are set separately.
                if (value != _freqmodetext) {
                    _freqmodetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Freq Modeステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility FreqModeImageVisible { // Freq Modeステートラベル用イメージ表示 visible/hidden
            get {
                return _freqmodeimgvisible;
            }
            set {
                // Like the other image visibilities, this one starts Hidden and changes only when
                // assigned.
                if (value != _freqmodeimgvisible) {
                    _freqmodeimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Freq Modeステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility FreqModeTextVisible { // Freq Modeステートラベル用テキスト表示 visibe/hidden
            get {
                return _freqmodetextvisible;
            }
            set {
                if (value != _freqmodetextvisible) {
                    _freqmodetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Freq Modeステートラベル表示 visible/hidden
        /// </summary>
        public Visibility FreqModeVisible {
            get {
                return _freqmodevisible;
            }
            set {
                if (value != _freqmodevisible) {
                    _freqmodevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rise/Fall Time
        /// </summary>
        public double RiseFallTime {// Rise/Fall Time
            get {
                // Reads the local field, not Setting. A Setting rise/fall time changed elsewhere
                // is picked up only when FreqMode changes and reloads it.
                return _risefalltime;
            }
            set {
                // Example in HI mode: assigning 7.5 when the field holds 10 stores 7.5, copies it
                // to Setting.HighRiseFallTime and notifies; assigning 7.5 again does nothing.
                if (value != _risefalltime) {
                    _risefalltime = value;
                    // Only HI and LO are written back. In any other mode the new time lives only
                    // in this instance, and the next mode change overwrites it by reloading from
                    // Setting.
                    switch (_freqmode) {
                        // When this runs from FreqMode's setter, _freqmode already holds the new
                        // mode, so the reloaded time is written back into the same Setting field
                        // it was read from, and that field's value stays the same.
                        case (int)eFreqMode.HI: Setting.HighRiseFallTime = _risefalltime; break;
                        case (int)eFreqMode.LO: Setting.LowRiseFallTime = _risefalltime; break;
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rise/Fall Timeステートラベル用テキスト
        /// </summary>
        public string RiseFallTimeText { // Rise/Fall Timeラベル用テキスト
            get {
                return _risefalltimetext;
            }
            set {
                // Like the other status texts, this is independent of RiseFallTime: reloading a
                // time on a mode change leaves this string as it was.
                if (value != _risefalltimetext) {
                    _risefalltimetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rise/Fall Timeステートラベル用イメージ表示 visible/hidden
        /// </summary>
        public Visibility RiseFallTimeImageVisible { // Rise/Fall Timeステートラベル用イメージ表示 visible/hidden
            get {
                return _risefalltimeimgvisible;
            }
            set {
                // This starts Hidden and is never changed by RiseFallTime or FreqMode.
                if (value != _risefalltimeimgvisible) {
                    _risefalltimeimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rise/Fall Timeステートラベル用テキスト表示 visibe/hidden
        /// </summary>
        public Visibility RiseFallTimeTextVisible { // Rise/Fall Timeステートラベル用テキスト表示 visibe/hidden
            get {
                return _risefalltimetextvisible;
            }
            set {
                if (value != _risefalltimetextvisible) {
                    _risefalltimetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rise/Fall Timeステートラベル表示 visible/hidden
        /// </summary>
        public Visibility RiseFallTimeVisible {
            get {
                return _risefalltimevisible;
            }
            set {
                // The last of the visibility triplets. Like the others, it starts Visible while
                // RiseFallTimeImageVisible and RiseFallTimeTextVisible start Hidden.
                if (value != _risefalltimevisible) {
                    _risefalltimevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        // プロパティ変更通知用イベント
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName gives each setter's call that setter's property name, for example
        /// "RiseFallTime" from RiseFallTime's setter. The name is taken at the call site, so
        /// announcing a different property from inside another setter would need the name passed
        /// explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is null, and the change is simply not announced.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
