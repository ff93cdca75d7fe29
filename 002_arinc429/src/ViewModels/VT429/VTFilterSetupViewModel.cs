/*
 * Edits two filter words, a receiver filter and a trigger filter, held in the shared
 * ReceiverFilter and TriggerFilter objects that the properties read and write directly. Label and
 * SDI changes rebuild the packed word through Word while keeping its data bits. Data and mask are
 * shown as bits 10 to 28 in five hex digits and read back through Hex, which clears anything above
 * 19 bits. Each field also has an edit box with its own text, a value display and a marker image.
 * SetEditing, SetMarker, GetText and SetText reach these by building property names from
 * eFilterSetupProperties member names with reflection.
 */
using arinc429.Helpers;
using arinc429.Models;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels.VT429
{
    /// <summary>
    /// The VT429 filter setup: the receiver filter, which the receiving side applies when it fills the
    /// filter FIFO, and the trigger filter, held in ReceiverFilter and TriggerFilter.
    /// </summary>
    public class VTFilterSetupViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Edit-box text of each field, kept apart from the filter values; nothing in this class
        /// copies it into ReceiverFilter or TriggerFilter.
        /// </summary>
        private string _filterlabeltext = string.Empty;
        private string _filtersditext = string.Empty;
        private string _triggerlabeltext = string.Empty;
        private string _triggersditext = string.Empty;
        private string _filterdatatext = string.Empty;
        private string _triggerdatatext = string.Empty;
        private string _filtermasktext = string.Empty;
        private string _triggermasktext = string.Empty;
        private string _channeltext = string.Empty;
        private string _paritytext = string.Empty;
        private string _modetext = string.Empty;
        /// <summary>
        /// Marker images beside each field, all hidden until SetMarker shows one.
        /// </summary>
        private Visibility _filterlabelimgvisible = Visibility.Hidden;
        private Visibility _filtersdiimgvisible = Visibility.Hidden;
        private Visibility _triggerlabelimgvisible = Visibility.Hidden;
        private Visibility _triggersdiimgvisible = Visibility.Hidden;
        private Visibility _filterdataimgvisible = Visibility.Hidden;
        private Visibility _triggerdataimgvisible = Visibility.Hidden;
        private Visibility _filtermaskimgvisible = Visibility.Hidden;
        private Visibility _triggermaskimgvisible = Visibility.Hidden;
        private Visibility _channelimgvisible = Visibility.Hidden;
        private Visibility _parityimgvisible = Visibility.Hidden;
        private Visibility _modeimgvisible = Visibility.Hidden;
        /// <summary>
        /// Edit boxes, hidden at start; SetEditing shows one while its field is typed in and hides
        /// the matching value display.
        /// </summary>
        private Visibility _filterlabeltextvisible = Visibility.Hidden;
        private Visibility _filtersditextvisible = Visibility.Hidden;
        private Visibility _triggerlabeltextvisible = Visibility.Hidden;
        private Visibility _triggersditextvisible = Visibility.Hidden;
        private Visibility _filterdatatextvisible = Visibility.Hidden;
        private Visibility _triggerdatatextvisible = Visibility.Hidden;
        private Visibility _filtermasktextvisible = Visibility.Hidden;
        private Visibility _triggermasktextvisible = Visibility.Hidden;
        private Visibility _channeltextvisible = Visibility.Hidden;
        private Visibility _paritytextvisible = Visibility.Hidden;
        private Visibility _modetextvisible = Visibility.Hidden;
        /// <summary>
        /// Value displays, visible at start; SetEditing keeps each the opposite of its matching
        /// TextVisible property.
        /// </summary>
        private Visibility _filterlabelvisible = Visibility.Visible;
        private Visibility _filtersdivisible = Visibility.Visible;
        private Visibility _triggerlabelvisible = Visibility.Visible;
        private Visibility _triggersdivisible = Visibility.Visible;
        private Visibility _filterdatavisible = Visibility.Visible;
        private Visibility _triggerdatavisible = Visibility.Visible;
        private Visibility _filtermaskvisible = Visibility.Visible;
        private Visibility _triggermaskvisible = Visibility.Visible;
        private Visibility _channelvisible = Visibility.Visible;
        private Visibility _parityvisible = Visibility.Visible;
        private Visibility _modevisible = Visibility.Visible;
        /// <summary>
        /// One flag for the whole page, not one per field: the last SetEditing call decides it, so
        /// ending the edit of any field clears it.
        /// </summary>
        private bool _editing = false;
        #endregion

        #region Properties
        /// <summary>
        /// Reads and writes ReceiverFilter itself, so the value belongs to that shared object and
        /// not to this view model.
        /// </summary>
        public string FilterLabel
        {
            get => ReceiverFilter.Label;
            set
            {
                if (value != ReceiverFilter.Label)
                {
                    ReceiverFilter.Label = value;
                    // Rebuilds the packed word so its label bits follow the new label; Word
                    // carries the data bits already in DWord over unchanged.
                    ReceiverFilter.DWord = Word(value, ReceiverFilter.SDI, ReceiverFilter.DWord);
                    NotifyPropertyChanged();
                }
            }
        }

        public int FilterSDI
        {
            get => ReceiverFilter.SDI;
            set
            {
                if (value != ReceiverFilter.SDI)
                {
                    ReceiverFilter.SDI = value;
                    // SDI is an int here, and Word turns it into two-character binary text: 0
                    // becomes "00", 2 becomes "10"; the data bits of the old word are kept.
                    ReceiverFilter.DWord = Word(ReceiverFilter.Label, value, ReceiverFilter.DWord);
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// TriggerFilter is a separate object, so trigger edits leave the receiver filter's word as
        /// it was.
        /// </summary>
        public string TriggerLabel
        {
            get => TriggerFilter.Label;
            set
            {
                if (value != TriggerFilter.Label)
                {
                    TriggerFilter.Label = value;
                    // Same rebuild as FilterLabel, on the trigger filter's own label, SDI and
                    // word.
                    TriggerFilter.DWord = Word(value, TriggerFilter.SDI, TriggerFilter.DWord);
                    NotifyPropertyChanged();
                }
            }
        }

        public int TriggerSDI
        {
            get => TriggerFilter.SDI;
            set
            {
                if (value != TriggerFilter.SDI)
                {
                    TriggerFilter.SDI = value;
                    // Same rebuild as FilterSDI, on the trigger filter's word.
                    TriggerFilter.DWord = Word(TriggerFilter.Label, value, TriggerFilter.DWord);
                    NotifyPropertyChanged();
                }
            }
        }

        public string FilterData
        {
            // Shows bits 10 to 28 of the word as five hex digits, so data of 1 reads "00001".
            get => DataBits(ReceiverFilter.DWord);
            set
            {
                // The comparison is on text, so typing "1" when the data is already 1 still
                // differs from "00001"; the word is rewritten to the same value and a change is
                // raised, after which the field reads "00001".
                if (value != DataBits(ReceiverFilter.DWord))
                {
                    // Hex gives 0 for text that does not parse and clears anything above 19 bits;
                    // the shift puts the value back at bit 10, and Word lays the current label and
                    // SDI over it. Example: "ABC" gives 0xABC, shifted to 0x2AF000, and the field
                    // then reads "00ABC".
                    ReceiverFilter.DWord = Word(ReceiverFilter.Label, ReceiverFilter.SDI, Hex(value) << 10);
                    NotifyPropertyChanged();
                }
            }
        }

        public string TriggerData
        {
            get => DataBits(TriggerFilter.DWord);
            set
            {
                if (value != DataBits(TriggerFilter.DWord))
                {
                    // Same as FilterData, written into the trigger filter's word.
                    TriggerFilter.DWord = Word(TriggerFilter.Label, TriggerFilter.SDI, Hex(value) << 10);
                    NotifyPropertyChanged();
                }
            }
        }

        public string FilterMask
        {
            // The mask is shown the same way as the data, bits 10 to 28 as five hex digits.
            get => DataBits(ReceiverFilter.Mask);
            set
            {
                if (value != DataBits(ReceiverFilter.Mask))
                {
                    // Only the data part of the mask is typed in; the mask does not go through
                    // Word but is the shifted data part ORed with LabelSDIBits, so its low bits
                    // come from that value.
                    ReceiverFilter.Mask = (Hex(value) << 10) | ReceiverFilter.LabelSDIBits;
                    NotifyPropertyChanged();
                }
            }
        }

        public string TriggerMask
        {
            get => DataBits(TriggerFilter.Mask);
            set
            {
                if (value != DataBits(TriggerFilter.Mask))
                {
                    // Built as FilterMask is, from the typed data part shifted to bit 10 and the
                    // same LabelSDIBits.
                    TriggerFilter.Mask = (Hex(value) << 10) | ReceiverFilter.LabelSDIBits;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Channel
        {
            // The list index is one less than the eChannels value: index 0 stands for value 1, and
            // setting index 1 stores (eChannels)2.
            get => (int)ReceiverFilter.Channel - 1;
            set
            {
                if (value != (int)ReceiverFilter.Channel - 1)
                {
                    ReceiverFilter.Channel = (eChannels)(value + 1);
                    NotifyPropertyChanged();
                }
            }
        }

        public int Parity
        {
            // Unlike Channel, parity uses the enum value itself as the list index; like channel
            // and mode, it exists only on the receiver filter.
            get => (int)ReceiverFilter.Parity;
            set
            {
                if (value != (int)ReceiverFilter.Parity)
                {
                    ReceiverFilter.Parity = (eParity)value;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Mode
        {
            // Mode also maps list index straight to the eFilterMode value, with no offset.
            get => (int)ReceiverFilter.Mode;
            set
            {
                if (value != (int)ReceiverFilter.Mode)
                {
                    ReceiverFilter.Mode = (eFilterMode)value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Read and written by GetText and SetText under the name formed from the field name plus
        /// "Text", so renaming it breaks that lookup.
        /// </summary>
        public string FilterLabelText
        {
            get => _filterlabeltext;
            set
            {
                if (value != _filterlabeltext)
                {
                    _filterlabeltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string FilterSDIText
        {
            get => _filtersditext;
            set
            {
                if (value != _filtersditext)
                {
                    _filtersditext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string TriggerLabelText
        {
            get => _triggerlabeltext;
            set
            {
                if (value != _triggerlabeltext)
                {
                    _triggerlabeltext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string TriggerSDIText
        {
            get => _triggersditext;
            set
            {
                if (value != _triggersditext)
                {
                    _triggersditext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string FilterDataText
        {
            get => _filterdatatext;
            set
            {
                if (value != _filterdatatext)
                {
                    _filterdatatext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string TriggerDataText
        {
            get => _triggerdatatext;
            set
            {
                if (value != _triggerdatatext)
                {
                    _triggerdatatext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string FilterMaskText
        {
            get => _filtermasktext;
            set
            {
                if (value != _filtermasktext)
                {
                    _filtermasktext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string TriggerMaskText
        {
            get => _triggermasktext;
            set
            {
                if (value != _triggermasktext)
                {
                    _triggermasktext = value;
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

        public string ModeText
        {
            get => _modetext;
            set
            {
                if (value != _modetext)
                {
                    _modetext = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Looked up by SetMarker as the field name plus "ImageVisible"; each marker property must
        /// keep that exact name.
        /// </summary>
        public Visibility FilterLabelImageVisible
        {
            get => _filterlabelimgvisible;
            set
            {
                if (value != _filterlabelimgvisible)
                {
                    _filterlabelimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterSDIImageVisible
        {
            get => _filtersdiimgvisible;
            set
            {
                if (value != _filtersdiimgvisible)
                {
                    _filtersdiimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerLabelImageVisible
        {
            get => _triggerlabelimgvisible;
            set
            {
                if (value != _triggerlabelimgvisible)
                {
                    _triggerlabelimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerSDIImageVisible
        {
            get => _triggersdiimgvisible;
            set
            {
                if (value != _triggersdiimgvisible)
                {
                    _triggersdiimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterDataImageVisible
        {
            get => _filterdataimgvisible;
            set
            {
                if (value != _filterdataimgvisible)
                {
                    _filterdataimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerDataImageVisible
        {
            get => _triggerdataimgvisible;
            set
            {
                if (value != _triggerdataimgvisible)
                {
                    _triggerdataimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterMaskImageVisible
        {
            get => _filtermaskimgvisible;
            set
            {
                if (value != _filtermaskimgvisible)
                {
                    _filtermaskimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerMaskImageVisible
        {
            get => _triggermaskimgvisible;
            set
            {
                if (value != _triggermaskimgvisible)
                {
                    _triggermaskimgvisible = value;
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

        public Visibility ModeImageVisible
        {
            get => _modeimgvisible;
            set
            {
                if (value != _modeimgvisible)
                {
                    _modeimgvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set by SetEditing under the field name plus "TextVisible", paired with
        /// FilterLabelVisible, which always gets the opposite value.
        /// </summary>
        public Visibility FilterLabelTextVisible
        {
            get => _filterlabeltextvisible;
            set
            {
                if (value != _filterlabeltextvisible)
                {
                    _filterlabeltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterSDITextVisible
        {
            get => _filtersditextvisible;
            set
            {
                if (value != _filtersditextvisible)
                {
                    _filtersditextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerLabelTextVisible
        {
            get => _triggerlabeltextvisible;
            set
            {
                if (value != _triggerlabeltextvisible)
                {
                    _triggerlabeltextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerSDITextVisible
        {
            get => _triggersditextvisible;
            set
            {
                if (value != _triggersditextvisible)
                {
                    _triggersditextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterDataTextVisible
        {
            get => _filterdatatextvisible;
            set
            {
                if (value != _filterdatatextvisible)
                {
                    _filterdatatextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerDataTextVisible
        {
            get => _triggerdatatextvisible;
            set
            {
                if (value != _triggerdatatextvisible)
                {
                    _triggerdatatextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterMaskTextVisible
        {
            get => _filtermasktextvisible;
            set
            {
                if (value != _filtermasktextvisible)
                {
                    _filtermasktextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerMaskTextVisible
        {
            get => _triggermasktextvisible;
            set
            {
                if (value != _triggermasktextvisible)
                {
                    _triggermasktextvisible = value;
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

        public Visibility ModeTextVisible
        {
            get => _modetextvisible;
            set
            {
                if (value != _modetextvisible)
                {
                    _modetextvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Set by SetEditing under the field name plus "Visible"; it is hidden while the matching
        /// edit box shows.
        /// </summary>
        public Visibility FilterLabelVisible
        {
            get => _filterlabelvisible;
            set
            {
                if (value != _filterlabelvisible)
                {
                    _filterlabelvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterSDIVisible
        {
            get => _filtersdivisible;
            set
            {
                if (value != _filtersdivisible)
                {
                    _filtersdivisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerLabelVisible
        {
            get => _triggerlabelvisible;
            set
            {
                if (value != _triggerlabelvisible)
                {
                    _triggerlabelvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerSDIVisible
        {
            get => _triggersdivisible;
            set
            {
                if (value != _triggersdivisible)
                {
                    _triggersdivisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterDataVisible
        {
            get => _filterdatavisible;
            set
            {
                if (value != _filterdatavisible)
                {
                    _filterdatavisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerDataVisible
        {
            get => _triggerdatavisible;
            set
            {
                if (value != _triggerdatavisible)
                {
                    _triggerdatavisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility FilterMaskVisible
        {
            get => _filtermaskvisible;
            set
            {
                if (value != _filtermaskvisible)
                {
                    _filtermaskvisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility TriggerMaskVisible
        {
            get => _triggermaskvisible;
            set
            {
                if (value != _triggermaskvisible)
                {
                    _triggermaskvisible = value;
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

        public Visibility ModeVisible
        {
            get => _modevisible;
            set
            {
                if (value != _modevisible)
                {
                    _modevisible = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Raises a change like the other properties, so a view can bind to whether any field is
        /// being typed in.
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

        #region Methods
        /// <summary>The wanted word: the label (bit order reversed, as sent) and SDI, over the data bits of word.</summary>
        private static long Word(string label, int sdi, long word)
        {
            // SDI goes in as binary text padded to two characters, 1 becoming "01"; a value above
            // 3 gives three or more characters, for example 4 gives "100".
            ARINC429 a429 = new ARINC429 { Label = label, SDI = Convert.ToString(sdi, 2).PadLeft(2, '0') };
            // Only bits 10 to 28 of the old word are kept as data, 19 bits, so the old word's
            // label, SDI and top bits take no part in the result.
            a429.IData = (uint)((word >> 10) & 0x7FFFF);
            // Cutting to 0x1FFFFFFF keeps bits 0 to 28, so bits 29 to 31 of the returned word are
            // always zero.
            return a429.GetArinc429() & 0x1FFFFFFF;
        }

        /// <summary>
        /// Bits 10 to 28 as upper-case hex padded to five digits; 19 bits fit in five, the largest
        /// being "7FFFF".
        /// </summary>
        private static string DataBits(long word) => ((word >> 10) & 0x7FFFF).ToString("X5");

        /// <summary>
        /// HexNumber accepts hex digits with leading or trailing spaces but no "0x" prefix, so
        /// "0x1F", empty text and non-hex text all give 0; the invariant culture keeps parsing the
        /// same on every machine. The result is cut to 19 bits, so "FFFFF" gives 0x7FFFF.
        /// </summary>
        private static long Hex(string text) => long.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long value) ? value & 0x7FFFF : 0;

        /// <summary>Shows a field's edit box in place of its value while it is typed in, or the other way round.</summary>
        public void SetEditing(eFilterSetupProperties field, bool editing)
        {
            // The property names are built from the enum member: FilterMask gives
            // FilterMaskTextVisible and FilterMaskVisible. Each member needs both properties,
            // since GetProperty returns null for a missing name and calling SetValue on it throws
            // a NullReferenceException. Going through the setters raises PropertyChanged as a
            // direct assignment would.
            GetType().GetProperty(field + "TextVisible").SetValue(this, editing ? Visibility.Visible : Visibility.Hidden);
            GetType().GetProperty(field + "Visible").SetValue(this, editing ? Visibility.Hidden : Visibility.Visible);
            // A single flag for all fields, so it reflects only the most recent call.
            Editing = editing;
        }

        /// <summary>Puts the marker beside one field, none when field is null.</summary>
        public void SetMarker(eFilterSetupProperties? field)
        {
            // Every member is visited, so the previous marker is hidden in the same pass; with
            // field null no member equals it, and all markers hide.
            foreach (eFilterSetupProperties f in Enum.GetValues(typeof(eFilterSetupProperties)))
            {
                GetType().GetProperty(f + "ImageVisible").SetValue(this, f == field ? Visibility.Visible : Visibility.Hidden);
            }
        }

        /// <summary>
        /// Returns the edit-box text, not the filter value: for Channel it reads ChannelText; a
        /// member with no matching Text property makes GetProperty return null and the call throw.
        /// </summary>
        public string GetText(eFilterSetupProperties field) => (string)GetType().GetProperty(field + "Text").GetValue(this);

        /// <summary>
        /// Changes only the edit-box text; the filter word stays as it is until a value property
        /// such as FilterData is set.
        /// </summary>
        public void SetText(eFilterSetupProperties field, string text) => GetType().GetProperty(field + "Text").SetValue(this, text);
        #endregion

        #region PropertyChanged Implementation
        /// <summary>
        /// Raised by every setter above, also when the setter is reached through reflection.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so each notification names
        /// exactly the property that changed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
