/*
 * Edits the transmit words of VT429 mailboxes and keeps them in the program-wide transmitter list
 * App.XMTARINC429. The number in MailBox picks a row from a dictionary, creating a fresh ARINC429
 * word for a number not seen before. The word-field properties (Channel, Label, SDI, Data, Rate,
 * Speed, Parity, Accept) read and write that row directly, converting between the row's text forms
 * and the numbers a view binds to. LoadDataAsync pulls existing mailbox rows from the shared list,
 * and SaveDataAsync rebuilds that list with non-mailbox rows first. Each row's own change events
 * are passed on through EventPropertyOnChanged, while the caption and Visibility properties are
 * plain stored values.
 */
using arinc429.Helpers;
using arinc429.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 transmitter setup: the word of each mailbox (channel, label, SDI, data, rate, parity)
    /// and whether it is accepted for transmission.
    /// </summary>
    public class VTTransmitterSetupViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// _mailbox starts at 0, the same mailbox the constructor selects, so MailBox and
        /// _mailboxrow agree from the start.
        /// </summary>
        private short _mailbox = 0;
        /// <summary>
        /// The caption strings are kept apart from the row. They start empty, nothing in this class
        /// fills them, and switching mailboxes leaves them as they are.
        /// </summary>
        private string _mailboxtext = string.Empty;
        private string _channeltext = string.Empty;
        private string _labeltext = string.Empty;
        private string _sditext = string.Empty;
        private string _datatext = string.Empty;
        private string _ratetext = string.Empty;
        private string _ratemsectext = string.Empty;
        private string _paritytext = string.Empty;
        private string _accepttext = string.Empty;
        /// <summary>
        /// Each word field has three Visibility flags. The image and text flags start Hidden, and
        /// the value flags further down start Visible.
        /// </summary>
        private Visibility _mailboximgvisible = Visibility.Hidden;
        private Visibility _channelimgvisible = Visibility.Hidden;
        private Visibility _labelimgvisible = Visibility.Hidden;
        private Visibility _sdiimgvisible = Visibility.Hidden;
        private Visibility _dataimgvisible = Visibility.Hidden;
        private Visibility _rateimgvisible = Visibility.Hidden;
        private Visibility _ratemsecimgvisible = Visibility.Hidden;
        private Visibility _parityimgvisible = Visibility.Hidden;
        private Visibility _acceptimgvisible = Visibility.Hidden;
        private Visibility _mailboxtextvisible = Visibility.Hidden;
        private Visibility _channeltextvisible = Visibility.Hidden;
        private Visibility _labeltextvisible = Visibility.Hidden;
        private Visibility _sditextvisible = Visibility.Hidden;
        private Visibility _datatextvisible = Visibility.Hidden;
        private Visibility _ratetextvisible = Visibility.Hidden;
        private Visibility _ratemsectextvisible = Visibility.Hidden;
        private Visibility _paritytextvisible = Visibility.Hidden;
        private Visibility _accepttextvisible = Visibility.Hidden;
        private Visibility _mailboxnumvisible = Visibility.Visible;
        private Visibility _channelvisible = Visibility.Visible;
        private Visibility _labelvaluevisible = Visibility.Visible;
        private Visibility _sdivaluevisible = Visibility.Visible;
        private Visibility _datavisible = Visibility.Visible;
        private Visibility _ratevisible = Visibility.Visible;
        private Visibility _ratemsecvisible = Visibility.Visible;
        private Visibility _parityvisible = Visibility.Visible;
        private Visibility _acceptvisible = Visibility.Visible;
        private bool _editing = false;
        #endregion

        #region Properties
        public short MailBox
        {
            get => _mailbox;
            set
            {
                if (value != _mailbox)
                {
                    _mailbox = value;
                    // The new number is stored before SelectMailBox runs. The row switch and the
                    // eight field notifications it raises therefore happen before MailBox itself
                    // is announced.
                    SelectMailBox(value);
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The row keeps a one-based channel as text, while the view binds a zero-based index. Text
        /// "1" reads as 0, and writing 2 stores "3". A channel text that int.Parse cannot read
        /// makes both the getter and the setter throw.
        /// </summary>
        public int Channel
        {
            get => int.Parse(_mailboxrow.Channel) - 1;
            set
            {
                if (value != int.Parse(_mailboxrow.Channel) - 1)
                {
                    // Converted back to one-based text. The comparison above uses the same parse,
                    // so writing the current index raises nothing.
                    _mailboxrow.Channel = (value + 1).ToString();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reads and writes the row's label text as it is. A value that fails the octal check is
        /// dropped with no event and no change to the row.
        /// </summary>
        public string Label
        {
            get => _mailboxrow.Label;
            set
            {
                // Only an octal label is kept, as in the program's other label fields.
                if (value != _mailboxrow.Label && OctalToStringConverter.IsOctal(value))
                {
                    _mailboxrow.Label = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The row stores SDI as a binary string, so "10" reads as 2. Writing 1 stores "01" once
        /// PadLeft widens it to two digits. A value of 4 or more keeps all its digits, for example
        /// 5 becomes "101". A negative value comes out of Convert.ToString as 32 binary digits.
        /// </summary>
        public int SDI
        {
            get => Convert.ToInt32(_mailboxrow.SDI, 2);
            set
            {
                if (value != Convert.ToInt32(_mailboxrow.SDI, 2))
                {
                    _mailboxrow.SDI = Convert.ToString(value, 2).PadLeft(2, '0');
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The view sees the row's IData as decimal text. A value that uint.TryParse rejects, such
        /// as "abc", "-1" or a number above 4294967295, stores 0 instead of being refused. Writing
        /// "abc" while IData is already 0 still raises the event, because "abc" differs from "0".
        /// </summary>
        public string Data
        {
            get => _mailboxrow.IData.ToString();
            set
            {
                if (value != _mailboxrow.IData.ToString())
                {
                    _mailboxrow.IData = uint.TryParse(value, out uint data) ? data : 0;
                    // The row's RefreshFormattedData runs after the new IData is in place and
                    // before PropertyChanged is raised.
                    _mailboxrow.RefreshFormattedData();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Rate is a count of RateUnit steps. The row holds milliseconds as text, divided by 10
        /// when Speed is TenMSec and by 1 otherwise. Text "50" at 10 ms reads as 5, and so does
        /// "55", because integer division drops the remainder. A fresh row's "0" reads as 0, but
        /// text that ushort.Parse cannot read, including a negative number, makes the getter throw.
        /// </summary>
        public short Rate
        {
            get => (short)(ushort.Parse(_mailboxrow.Rate) / RateUnit);
            set
            {
                if (value != (short)(ushort.Parse(_mailboxrow.Rate) / RateUnit))
                {
                    // Stored as milliseconds again, the inverse of the getter's division. Writing
                    // 7 at 10 ms stores "70".
                    _mailboxrow.Rate = (value * RateUnit).ToString();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Speed exposes the row's eRateSpeedMSec as its int value, and that same setting decides
        /// RateUnit.
        /// </summary>
        public int Speed
        {
            get => (int)_mailboxrow.RateByMsec;
            set
            {
                if (value != (int)_mailboxrow.RateByMsec)
                {
                    // The step count is read before the unit changes and written back after. Rate
                    // therefore keeps its count of steps while the stored milliseconds follow the
                    // new unit: 5 steps stored as "50" at 10 ms become "5" when the unit goes to 1
                    // ms. Reading Rate after the switch would instead divide "50" by the new unit
                    // and keep 50 ms.
                    short rate = Rate;
                    _mailboxrow.RateByMsec = (eRateSpeedMSec)value;
                    _mailboxrow.Rate = (rate * RateUnit).ToString();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Parity, and Accept below, pass an int straight to and from the row's enum. The cast does
        /// not check that the int names a defined member.
        /// </summary>
        public int Parity
        {
            get => (int)_mailboxrow.ParityName;
            set
            {
                if (value != (int)_mailboxrow.ParityName)
                {
                    _mailboxrow.ParityName = (eParity)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Accept
        {
            get => (int)_mailboxrow.Accept;
            set
            {
                if (value != (int)_mailboxrow.Accept)
                {
                    _mailboxrow.Accept = (eAccept)value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// MailBoxText is a caption only and has no link to the selected row's Mailbox value.
        /// </summary>
        public string MailBoxText
        {
            get => _mailboxtext;
            set
            {
                if (value != _mailboxtext)
                {
                    _mailboxtext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string ChannelText
        {
            get => _channeltext;
            set
            {
                if (value != _channeltext)
                {
                    _channeltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string LabelText
        {
            get => _labeltext;
            set
            {
                if (value != _labeltext)
                {
                    _labeltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string SDIText
        {
            get => _sditext;
            set
            {
                if (value != _sditext)
                {
                    _sditext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string DataText
        {
            get => _datatext;
            set
            {
                if (value != _datatext)
                {
                    _datatext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RateText
        {
            get => _ratetext;
            set
            {
                if (value != _ratetext)
                {
                    _ratetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string RateMsecText
        {
            get => _ratemsectext;
            set
            {
                if (value != _ratemsectext)
                {
                    _ratemsectext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string ParityText
        {
            get => _paritytext;
            set
            {
                if (value != _paritytext)
                {
                    _paritytext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string AcceptText
        {
            get => _accepttext;
            set
            {
                if (value != _accepttext)
                {
                    _accepttext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The image flags only store and announce Visibility. No word-field write above changes
        /// them.
        /// </summary>
        public Visibility MailBoxImageVisible
        {
            get => _mailboximgvisible;
            set
            {
                if (value != _mailboximgvisible)
                {
                    _mailboximgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelImageVisible
        {
            get => _channelimgvisible;
            set
            {
                if (value != _channelimgvisible)
                {
                    _channelimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LabelImageVisible
        {
            get => _labelimgvisible;
            set
            {
                if (value != _labelimgvisible)
                {
                    _labelimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility SDIImageVisible
        {
            get => _sdiimgvisible;
            set
            {
                if (value != _sdiimgvisible)
                {
                    _sdiimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility DataImageVisible
        {
            get => _dataimgvisible;
            set
            {
                if (value != _dataimgvisible)
                {
                    _dataimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RateImageVisible
        {
            get => _rateimgvisible;
            set
            {
                if (value != _rateimgvisible)
                {
                    _rateimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RateMSecImageVisible
        {
            get => _ratemsecimgvisible;
            set
            {
                if (value != _ratemsecimgvisible)
                {
                    _ratemsecimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ParityImageVisible
        {
            get => _parityimgvisible;
            set
            {
                if (value != _parityimgvisible)
                {
                    _parityimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility AcceptImageVisible
        {
            get => _acceptimgvisible;
            set
            {
                if (value != _acceptimgvisible)
                {
                    _acceptimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility MailBoxTextVisible
        {
            get => _mailboxtextvisible;
            set
            {
                if (value != _mailboxtextvisible)
                {
                    _mailboxtextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelTextVisible
        {
            get => _channeltextvisible;
            set
            {
                if (value != _channeltextvisible)
                {
                    _channeltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LabelTextVisible
        {
            get => _labeltextvisible;
            set
            {
                if (value != _labeltextvisible)
                {
                    _labeltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility SDITextVisible
        {
            get => _sditextvisible;
            set
            {
                if (value != _sditextvisible)
                {
                    _sditextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility DataTextVisible
        {
            get => _datatextvisible;
            set
            {
                if (value != _datatextvisible)
                {
                    _datatextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RateTextVisible
        {
            get => _ratetextvisible;
            set
            {
                if (value != _ratetextvisible)
                {
                    _ratetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RateMsecTextVisible
        {
            get => _ratemsectextvisible;
            set
            {
                if (value != _ratemsectextvisible)
                {
                    _ratemsectextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ParityTextVisible
        {
            get => _paritytextvisible;
            set
            {
                if (value != _paritytextvisible)
                {
                    _paritytextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility AcceptTextVisible
        {
            get => _accepttextvisible;
            set
            {
                if (value != _accepttextvisible)
                {
                    _accepttextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The value flags start Visible, the opposite of the image and text flags for the same
        /// field.
        /// </summary>
        public Visibility MailBoxNumVisible
        {
            get => _mailboxnumvisible;
            set
            {
                if (value != _mailboxnumvisible)
                {
                    _mailboxnumvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ChannelVisible
        {
            get => _channelvisible;
            set
            {
                if (value != _channelvisible)
                {
                    _channelvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility LabelValueVisible
        {
            get => _labelvaluevisible;
            set
            {
                if (value != _labelvaluevisible)
                {
                    _labelvaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility SDIValueVisible
        {
            get => _sdivaluevisible;
            set
            {
                if (value != _sdivaluevisible)
                {
                    _sdivaluevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility DataVisible
        {
            get => _datavisible;
            set
            {
                if (value != _datavisible)
                {
                    _datavisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RateVisible
        {
            get => _ratevisible;
            set
            {
                if (value != _ratevisible)
                {
                    _ratevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility RateMsecVisible
        {
            get => _ratemsecvisible;
            set
            {
                if (value != _ratemsecvisible)
                {
                    _ratemsecvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ParityVisible
        {
            get => _parityvisible;
            set
            {
                if (value != _parityvisible)
                {
                    _parityvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility AcceptVisible
        {
            get => _acceptvisible;
            set
            {
                if (value != _acceptvisible)
                {
                    _acceptvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Editing is a stored flag only, and setting it changes nothing else here.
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

        /// <summary>The word of each mailbox set up; a mailbox's number is its queue index on the device.</summary>
        private readonly Dictionary<short, ARINC429> _mailboxes = new Dictionary<short, ARINC429>();
        /// <summary>
        /// The row shown now. It is the same object that _mailboxes holds and that App.XMTARINC429
        /// lists, so every field write above lands in the shared row without a save step. It is
        /// null only until the constructor's first SelectMailBox, and the word-field getters
        /// dereference it.
        /// </summary>
        private ARINC429 _mailboxrow;

        public VTTransmitterSetupViewModel()
        {
            // An empty dictionary means this always creates a row for mailbox 0 and passes it to
            // AddMailBox before any binding can read a word field.
            SelectMailBox(0);
        }

        /// <summary>The rate is counted in 1 ms or 10 ms steps, as Speed says.</summary>
        private int RateUnit => _mailboxrow.RateByMsec == eRateSpeedMSec.TenMSec ? 10 : 1;

        #region Methods
        /// <summary>Shows the word of a mailbox, a new one if the mailbox has none yet.</summary>
        private void SelectMailBox(short mailbox)
        {
            // TryGetValue writes _mailboxrow directly. On a hit it becomes the held row, and on a
            // miss it is set to null and replaced on the next line.
            if (!_mailboxes.TryGetValue(mailbox, out _mailboxrow))
            {
                // A fresh word gets Mailbox and Index equal to the number, label "000", channel
                // "1" (index 0 in Channel) and rate "0", so the parsing getters can read it at
                // once. Its other fields keep ARINC429's defaults.
                _mailboxrow = new ARINC429 { Mailbox = mailbox, Index = mailbox, Label = "000", Channel = "1", Rate = "0" };
                AddMailBox(_mailboxrow);
            }
            // Raising the eight word-field names makes bindings read them again from the row now
            // in _mailboxrow. MailBox is not in the list because its own setter announces it.
            foreach (string property in new[] { nameof(Channel), nameof(Label), nameof(SDI), nameof(Data), nameof(Rate), nameof(Speed), nameof(Parity), nameof(Accept) })
            {
                NotifyPropertyChanged(property);
            }
        }

        /// <summary>
        /// A change of Accept reaches the view with the mailbox's word, which it then queues. The
        /// mailbox joins the transmitter rows at once, where stopping the transmission finds it.
        /// </summary>
        private void AddMailBox(ARINC429 row)
        {
            // The indexer replaces any row already held under the same number, where
            // Dictionary.Add would throw.
            _mailboxes[row.Mailbox] = row;
            // Contains keeps the shared list from holding the same row twice when the row came
            // from that list in LoadDataAsync.
            if (!App.XMTARINC429.Contains(row)) App.XMTARINC429.Add(row);
            // Each call attaches one more forwarding handler, passing the sender and arguments on
            // unchanged. The event field is read when the row fires, so subscribers of
            // EventPropertyOnChanged added later still receive the row's changes.
            row.PropertyChanged += (sender, e) => EventPropertyOnChanged?.Invoke(sender, e);
        }

        /// <summary>Takes the mailboxes from the transmitter rows, where the reset menu finds them.</summary>
        public async Task LoadDataAsync()
        {
            // Only rows numbered 0 or more count as mailboxes, and rows with a negative number are
            // left alone. ContainsValue skips rows already held, so a second load attaches no
            // extra handler to them. Each row comes from App.XMTARINC429, so the Contains check in
            // AddMailBox finds it and the list is not changed while being enumerated. Two rows
            // with the same number both pass, and the later one stays in the dictionary.
            foreach (ARINC429 row in App.XMTARINC429.Where(row => row.Mailbox >= 0 && !_mailboxes.ContainsValue(row)))
            {
                AddMailBox(row);
            }
            // Re-selecting the current number picks up any row the load just placed under it and
            // refreshes every word-field binding.
            SelectMailBox(MailBox);
            // Nothing is awaited for real: the method runs synchronously and returns an already
            // finished task.
            await Task.CompletedTask;
        }

        /// <summary>Keeps the mailboxes set up among the transmitter rows.</summary>
        public async Task SaveDataAsync()
        {
            // The list is rebuilt rather than edited. Rows with a negative mailbox keep their
            // order and come first, followed by every held mailbox whose label passes the octal
            // check. A mailbox with a non-octal label leaves the list but stays in _mailboxes. A
            // numbered row the dictionary no longer holds, such as one replaced under the same
            // number, is dropped. The result is a new list object, so code holding the previous
            // list still sees the old contents.
            App.XMTARINC429 = App.XMTARINC429.Where(row => row.Mailbox < 0)
                .Concat(_mailboxes.Values.Where(row => OctalToStringConverter.IsOctal(row.Label))).ToList();
            // As in LoadDataAsync, the returned task is already complete.
            await Task.CompletedTask;
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// EventPropertyOnChanged carries each mailbox row's own change events, forwarded by
        /// AddMailBox. PropertyChanged reports only this view model's properties.
        /// </summary>
        public event property_onchanged EventPropertyOnChanged;

        /// <summary>
        /// CallerMemberName supplies the setter's name. SelectMailBox instead passes names
        /// explicitly, to announce properties it did not set.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
