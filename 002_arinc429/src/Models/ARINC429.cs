/*
 * Models one ARINC 429 word as a data-bound grid row. It keeps the label as octal text, SDI and
 * SSM as two-bit values, the 19 data bits (word bits 11 to 29) in IData, and a parity sense. It
 * keeps all of these in step with the text shown for the row. Writing Data, or one of the
 * per-format properties that route through SetFormattedData, parses text in one format into IData
 * and mirrors the bits into the Bit11 to Bit29 strings; writing a single Bit property goes the
 * other way and patches IData. The flags _ignorechanges, _updatingdata and _refreshingdata keep
 * these paths from feeding back into each other, and RefreshFormattedData is the call to make
 * after IData is written directly. GetArinc429 and its overloads assemble the word from the
 * fields, and the uint overload decodes a received word back into them.
 */
using arinc;
using arinc429.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

using FTD2XX_NET;

namespace arinc429.Models
{
    /// <summary>
    /// One instance backs one grid row; besides its own properties it raises change events for four
    /// derived views (EngData, Hex19LData, Hex19MData, Hex32Data) that have no backing field and
    /// are recomputed on each read.
    /// </summary>
    public class ARINC429: INotifyPropertyChanged
    {
        private string _unit = string.Empty;

        #region Fileds
        /// <summary>
        /// Text as last entered or formatted for the row's DataFormat; reads never parse it back,
        /// IData holds the value that goes into the word.
        /// </summary>
        private string _data = string.Empty;
        /// <summary>
        /// Label as octal digits, e.g. "310"; GetArinc429 parses it in base 8 and mirrors its bits
        /// into the word's low byte.
        /// </summary>
        private string _label = string.Empty;
        /// <summary>
        /// Two binary digits; the SDI setter converts them into _isdi.
        /// </summary>
        private string _sdi = "00";
        private string _ssm = "00";
        /// <summary>
        /// Text form of _iparity: "1" asks GetArinc429 for odd word parity, "0" for even.
        /// </summary>
        private string _parity = "1";
        private string _rate = "100";
        private string _stamp = "";
        private string _status = "??";
        private string _rowstatus = eRowStatus.Unknown.ToString();

        /// <summary>
        /// The 19 data bits with bit 0 = word bit 11 and bit 18 = word bit 29; the Bit11 to Bit29
        /// strings are display copies of these bits.
        /// </summary>
        private uint _idata;
        private uint _elapsedtime;
        private eDataFormat _dataformat = eDataFormat.Binary;
        private byte _isdi;
        private byte _issm;
        /// <summary>
        /// Starts at 1, so a new row encodes with odd parity until Parity is set.
        /// </summary>
        private byte _iparity = 1;
        private short _mailbox = -1;
        private bool _outofrange;
        private bool _transmitting;
        private short _index = -1;
        private ushort _irate = 100;
        private Equipment _equipment;
        private Parameter _engparameter;
        /// <summary>
        /// Scratch output for the uint.TryParse calls in Data's setter; the 19L path also reuses it
        /// to hold the bits while reversing them.
        /// </summary>
        private uint _iresult;
        private eRateSpeedMSec _ratemsec;
        private eAccept _accept;

        /// <summary>
        /// Each BitNN string is "0" or "1", one IData bit as text; SetBinaryData refreshes them all
        /// from IData.
        /// </summary>
        private string _bit11 = "0";
        private string _bit12 = "0";
        private string _bit13 = "0";
        private string _bit14 = "0";
        private string _bit15 = "0";
        private string _bit16 = "0";
        private string _bit17 = "0";
        private string _bit18 = "0";
        private string _bit19 = "0";
        private string _bit20 = "0";
        private string _bit21 = "0";
        private string _bit22 = "0";
        private string _bit23 = "0";
        private string _bit24 = "0";
        private string _bit25 = "0";
        private string _bit26 = "0";
        private string _bit27 = "0";
        private string _bit28 = "0";
        private string _bit29 = "0";
        private string _dword = "";
        private string _buffer = "0";

        private string _sisdi = "";
        private string _channel = "1";
        private string _previouschannel = "1";
        /// <summary>
        /// Starts padded to three digits, but _equipment stays null until the EquipmentId setter
        /// runs a lookup.
        /// </summary>
        private string _equipmentid = "002";
        
        /// <summary>
        /// Loop settings kept as text; LoopMin and LoopMax clamp to EngParameter's scale, and
        /// assigning EngParameter overwrites min, max and step.
        /// </summary>
        private string _loopcounter = "1";
        private string _loopmin = "0";
        private string _loopmax = "0";
        private string _loopstep = "0";
        private string _loopperiod = "0";

        /// <summary>
        /// While true, Data's setter only checks and stores the text in the row format and leaves
        /// IData and the bits alone.
        /// </summary>
        private bool _updatingdata = false;
        /// <summary>
        /// While true, Data's setter drops every value without storing it or raising an event.
        /// </summary>
        private bool _refreshingdata = false;
        /// <summary>
        /// While true, Bit setters only update their strings without writing into IData, and SDI
        /// does not reformat Data; parsing raises it so SetBinaryData can mirror bits without
        /// feeding them back.
        /// </summary>
        private bool _ignorechanges = false;

        private DateTime _timestamp = DateTime.Now;
        private bool _isloop = false;
        private eParity _parityname = eParity.ODD;
        #endregion

        #region Properties

        /// <summary>
        /// One counter shared by all instances and bumped by each constructor call; _sequential
        /// keeps this instance's value, so the first row created gets Id 1 and ids are not reused.
        /// </summary>
        static int _id = 0;
        private int _sequential;

        public int Id
        {
            get
            {
                return _sequential;
            }
        }


        public short Index
        {
            get => _index;
            set
            {
                if (value != _index)
                {
                    _index = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// ElapsedTime and TimeStamp are plain storage with no change event, so bound views are not
        /// told when they change.
        /// </summary>
        public uint ElapsedTime
        {
            get => _elapsedtime;
            set => _elapsedtime = value;
        }
        public DateTime TimeStamp
        {
            get => _timestamp;
            set => _timestamp = value;
        }
        /// <summary>
        /// RefreshFormattedData sets this around its Data write so the setter takes text only.
        /// </summary>
        public bool UpdatingData
        {
            get => _updatingdata;
            set
            {
                if (value != _updatingdata)
                {
                    _updatingdata = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public bool RefreshingData
        {
            get => _refreshingdata;
            set
            {
                if (value != _refreshingdata)
                {
                    _refreshingdata = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// A new label reformats Data, because the Hexadecimal32Bits text includes the label byte.
        /// </summary>
        public string Label
        {
            get => _label;
            set
            {
                if (value != _label)
                {
                    _label = value;
                    NotifyPropertyChanged();
                    Data = GetFormattedData();
                }
            }
        }
        public string SDI
        {
            get => _sdi;
            // No equality check: every write converts, notifies and, unless a parse is under way,
            // reformats Data. Text other than binary digits makes Convert.ToByte throw;
            // zero-length text skips the conversion and keeps the old ISDI.
            set
            {
                _sdi = value;
                if (_sdi.Length > 0)
                {
                    ISDI = Convert.ToByte(_sdi, 2);
                }
                if (!_ignorechanges)
                    Data = GetFormattedData();
                NotifyPropertyChanged();
            }
        }
        public byte ISDI
        {
            get => _isdi;
            // Sets the numeric SDI and its decimal text, e.g. 3 gives SISDI "3"; it touches
            // neither the binary SDI text nor Data.
            set
            {
                _isdi = value;
                SISDI = _isdi.ToString();
                NotifyPropertyChanged();
            }
        }
        public string SISDI
        {
            get => _sisdi;
            set
            {
                _sisdi = value;
                NotifyPropertyChanged();
            }
        }
        public string Data
        {
            get => _data;
            // Parses a changed value by DataFormat into IData and the bit strings unless
            // _updatingdata or _refreshingdata is set. There is no Binary case, so a Binary row's
            // text is not replaced here, though the change event still fires.
            set
            {
                if (value != _data && !_refreshingdata)
                {
                    if (!_updatingdata)
                    {
                        // Raised for the whole parse so the Bit setters called by SetBinaryData
                        // leave IData alone and SDI does not reformat Data midway; it is cleared
                        // again after the switch.
                        _ignorechanges = true;
                        switch (_dataformat)
                        {
                            case eDataFormat.Hexadecimal19LBits:
                            case eDataFormat.Hexadecimal19MBits:
                                // Five hex digits carry the 19 bits plus a trailing zero bit, as
                                // GetHex19M and GetHex19L write them, so the parsed number is
                                // shifted right by one: "80000" becomes 0x40000, IData bit 18,
                                // word bit 29. Text that is not hex is ignored entirely.
                                if (IsHex(value))
                                {
                                    _data = value.ToUpper();
                                    _idata = uint.TryParse(_data, System.Globalization.NumberStyles.HexNumber,
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        out _iresult) ? _iresult >> 1 : 0;
                                    // The 19L text, as GetHex19L writes it, runs the other way:
                                    // Bit11 first, so "80000" is Bit11 alone.
                                    if (_dataformat == eDataFormat.Hexadecimal19LBits)
                                    {
                                        // Reverses the 19 bits, parsed bit n going to IData bit 18
                                        // - n: "00002" parses to 1, which becomes 0x40000, Bit29
                                        // alone.
                                        _iresult = _idata;
                                        _idata = 0;
                                        for (int bit = 0; bit < 19; bit++)
                                            _idata |= ((_iresult >> bit) & 1) << (18 - bit);
                                    }
                                    SetBinaryData();
                                }
                                break;
                            // The whole word is decoded by GetArinc429(uint), which sets SDI,
                            // IData, SSM, Parity and Label through their setters.
                            case eDataFormat.Hexadecimal32Bits:
                                if (IsHex(value))
                                {
                                    _data = value.ToUpper();
                                    GetArinc429(uint.TryParse(_data, System.Globalization.NumberStyles.HexNumber,
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        out _iresult) ? _iresult : 0);
                                    // Rebuilt from the decoded fields. Because the entered word's
                                    // own parity sense becomes the row's Parity, a typed word
                                    // comes back unchanged apart from case, e.g. "80000000" (one
                                    // set bit, odd) and "00000003" (two, even) both stay as typed.
                                    _data = GetArinc429().ToString("X8");
                                    SetBinaryData();
                                }
                                break;
                            // Text must parse as a decimal in the current culture, otherwise
                            // nothing changes; BNR values outside the scale are pulled back into
                            // range before encoding.
                            case eDataFormat.Engineering:
                                decimal val = 0;
                                if (IsDecimal(value, out val))
                                {
                                    if (EngParameter != null)
                                    {
                                        if (EngParameter.Data == eDataType.BNR)
                                        {
                                            // Above the maximum, a coerced degree scale topping at
                                            // 180 wraps by -360, e.g. 270 becomes -90. A degree
                                            // scale with another top, or a value over 360, takes
                                            // Maximum itself. Other coerced units take Maximum
                                            // minus one RealResolution step.
                                            if ((double)val > EngParameter.Scale.Maximum)
                                                if (EngParameter.CoarceToRange)
                                                    if (EngParameter.Units.Contains("Deg"))
                                                    {
                                                        if (EngParameter.Scale.Maximum == 180 && val <= 360)
                                                            val = val - 360;
                                                        else
                                                            val = (decimal)EngParameter.Scale.Maximum;
                                                    }
                                                    else
                                                        val = (decimal)(EngParameter.Scale.Maximum - EngParameter.RealResolution);
                                                else
                                                    // Full scale itself would set the sign bit, so the
                                                    // largest value a BNR word holds is one step below it.
                                                    val = (decimal)(EngParameter.Scale.Maximum - EngParameter.RealResolution);

                                            // Below the minimum, a coerced degree scale starting
                                            // at 0 wraps by +360 from -180 up, e.g. -90 becomes
                                            // 270; every other case takes Minimum.
                                            if ((double)val < EngParameter.Scale.Minimum)
                                                if (EngParameter.CoarceToRange)
                                                    if (EngParameter.Units.Contains("Deg"))
                                                    {
                                                        if (EngParameter.Scale.Minimum == 0 && val >= -180)
                                                            val = val + 360;
                                                        else
                                                            val = (decimal)EngParameter.Scale.Minimum;
                                                    }
                                                    else
                                                        val = (decimal)EngParameter.Scale.Minimum;
                                                else
                                                    val = (decimal)EngParameter.Scale.Minimum;
                                        }



                                        // BCD is clamped only at the top; a negative value is
                                        // encoded by its magnitude, and the sign goes into SSM
                                        // below.
                                        if (EngParameter.Data == eDataType.BCD && (double)val > EngParameter.MaximunBCDvalue())
                                            val = (decimal)EngParameter.MaximunBCDvalue();

                                        // The stored text is reformatted with the parameter's
                                        // format string, so it shows the clamped value, not what
                                        // was typed.
                                        _data = val.ToString(EngParameter.FormatString());
                                        _idata = Get429Data((double)val);
                                        SetBinaryData();
                                    }
                                    else
                                    {
                                        // With no parameter the typed text is kept, but Get429Data
                                        // returns 0 for the Engineering format, so IData is
                                        // cleared.
                                        _data = value;
                                        _idata = Get429Data((double)val);
                                        SetBinaryData();
                                    }

                                    // A negative value sets SSM to 11. For BCD, zero or a positive
                                    // entry clears a minus SSM; otherwise SSM is left as it was.
                                    if (val < 0)
                                        SSM = "11";
                                    else if (_ssm == "11" && EngParameter != null && EngParameter.Data == eDataType.BCD)
                                        SSM = "00";
                                }
                                break;
                        }
                        _ignorechanges = false;
                    }
                    else
                    {
                        // Text-only path, as RefreshFormattedData uses it after setting the bits
                        // itself: the value is checked the same way but never turned into bits.
                        switch (_dataformat)
                        {
                            case eDataFormat.Hexadecimal19LBits:
                            case eDataFormat.Hexadecimal19MBits:
                                if (IsHex(value))
                                    _data = value.ToUpper();
                                break;
                            case eDataFormat.Hexadecimal32Bits:
                                if (IsHex(value))
                                    _data = value.ToUpper();
                                break;
                            case eDataFormat.Engineering:
                                decimal val = 0;
                                if (IsDecimal(value, out val))
                                {
                                    if (EngParameter != null)
                                    {
                                        _data = val.ToString(EngParameter.FormatString());
                                    }
                                    else
                                        _data = value;
                                }
                                break;
                        }
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The data shown, and typed in, in each format the grids offer, whatever the row's own
        /// DataFormat: the engineering value through EngParameter, the 19 data bits in hex (bit 11
        /// first, or bit 29 first) and the whole word in hex.
        /// </summary>
        public string EngData
        {
            get => GetRealDataEng();
            set => SetFormattedData(eDataFormat.Engineering, value);
        }

        /// <summary>
        /// Hex19L is written with bit 11 first and Hex19M with bit 29 first; each setter parses
        /// through Data with that format swapped in for the duration.
        /// </summary>
        public string Hex19LData
        {
            get => GetHex19L();
            set => SetFormattedData(eDataFormat.Hexadecimal19LBits, value);
        }

        public string Hex19MData
        {
            get => GetHex19M();
            set => SetFormattedData(eDataFormat.Hexadecimal19MBits, value);
        }

        public string Hex32Data
        {
            get => GetArinc429().ToString("X8");
            set => SetFormattedData(eDataFormat.Hexadecimal32Bits, value);
        }

        public string DWord
        {
            get => _dword;
            set
            {
                if (value != _dword)
                {
                    _dword = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// No change event and no reformat: after a format change, Data keeps text in the old
        /// format until something else rewrites it.
        /// </summary>
        public eDataFormat DataFormat
        {
            get => _dataformat;
            set => _dataformat = value;
        }

        /// <summary>
        /// Raw write with no bit mirroring and no events; RefreshFormattedData brings the bits and
        /// text up to date afterwards. GetArinc429 shifts this value into word bits 11 to 29.
        /// </summary>
        public uint IData
        {
            get => _idata;
            set => _idata = value;
        }

        public string SSM
        {
            get => _ssm;
            // Non-binary text makes Convert.ToByte throw. The Data reformat runs even during a
            // parse; in Engineering a BCD value decodes as negative once SSM is "11".
            set
            {
                if (value != _ssm)
                {
                    _ssm = value;
                    _issm = Convert.ToByte(_ssm, 2);
                    Data = GetFormattedData();
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit11
        {
            get => _bit11;
            // Only text of binary digits is stored; it is written into IData bit 11 - 11 = 0
            // unless _ignorechanges is set. Rejected text is dropped, but the change event still
            // fires so the view re-reads the old value.
            set
            {
                if (value != _bit11)
                {
                    if (IsBinary(value))
                    {
                        _bit11 = value;
                        SetBitData(Convert.ToByte(_bit11), 11 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit12
        {
            get => _bit12;
            set
            {
                if (value != _bit12)
                {
                    if (IsBinary(value))
                    {
                        _bit12 = value;
                        SetBitData(Convert.ToByte(_bit12), 12 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }
        public string Bit13
        {
            get => _bit13;
            set
            {
                if (value != _bit13)
                {
                    if (IsBinary(value))
                    {
                        _bit13 = value;
                        SetBitData(Convert.ToByte(_bit13), 13 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit14
        {
            get => _bit14;
            set
            {
                if (value != _bit14)
                {
                    if (IsBinary(value))
                    {
                        _bit14 = value;
                        SetBitData(Convert.ToByte(_bit14), 14 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit15
        {
            get => _bit15;
            set
            {
                if (value != _bit15)
                {
                    if (IsBinary(value))
                    {
                        _bit15 = value;
                        SetBitData(Convert.ToByte(_bit15), 15 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }
        public string Bit16
        {
            get => _bit16;
            set
            {
                if (value != _bit16)
                {
                    if (IsBinary(value))
                    {
                        _bit16 = value;
                        SetBitData(Convert.ToByte(_bit16), 16 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit17
        {
            get => _bit17;
            set
            {
                if (value != _bit17)
                {
                    if (IsBinary(value))
                    {
                        _bit17 = value;
                        SetBitData(Convert.ToByte(_bit17), 17 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }
        public string Bit18
        {
            get => _bit18;
            set
            {
                if (value != _bit18)
                {
                    if (IsBinary(value))
                    {
                        _bit18 = value;
                        SetBitData(Convert.ToByte(_bit18), 18 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit19
        {
            get => _bit19;
            set
            {
                if (value != _bit19)
                {
                    if (IsBinary(value))
                    {
                        _bit19 = value;
                        SetBitData(Convert.ToByte(_bit19), 19 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit20
        {
            get => _bit20;
            // Same pattern as Bit11, at IData bit 9.
            set
            {
                if (value != _bit20)
                {
                    if (IsBinary(value))
                    {
                        _bit20 = value;
                        SetBitData(Convert.ToByte(_bit20), 20 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }
        public string Bit21
        {
            get => _bit21;
            set
            {
                if (value != _bit21)
                {
                    if (IsBinary(value))
                    {
                        _bit21 = value;
                        SetBitData(Convert.ToByte(_bit21), 21 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit22
        {
            get => _bit22;
            set
            {
                if (value != _bit22)
                {
                    if (IsBinary(value))
                    {
                        _bit22 = value;
                        SetBitData(Convert.ToByte(_bit22), 22 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit23
        {
            get => _bit23;
            set
            {
                if (value != _bit23)
                {
                    if (IsBinary(value))
                    {
                        _bit23 = value;
                        SetBitData(Convert.ToByte(_bit23), 23 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit24
        {
            get => _bit24;
            set
            {
                if (value != _bit24)
                {
                    if (IsBinary(value))
                    {
                        _bit24 = value;
                        SetBitData(Convert.ToByte(_bit24), 24 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit25
        {
            get => _bit25;
            set
            {
                if (value != _bit25)
                {
                    if (IsBinary(value))
                    {
                        _bit25 = value;
                        SetBitData(Convert.ToByte(_bit25), 25 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit26
        {
            get => _bit26;
            set
            {
                if (value != _bit26)
                {
                    if (IsBinary(value))
                    {
                        _bit26 = value;
                        SetBitData(Convert.ToByte(_bit26), 26 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit27
        {
            get => _bit27;
            set
            {
                if (value != _bit27)
                {
                    if (IsBinary(value))
                    {
                        _bit27 = value;
                        SetBitData(Convert.ToByte(_bit27), 27 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Bit28
        {
            get => _bit28;
            set
            {
                if (value != _bit28)
                {
                    if (IsBinary(value))
                    {
                        _bit28 = value;
                        SetBitData(Convert.ToByte(_bit28), 28 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }
        public string Bit29
        {
            get => _bit29;
            // Bit29 is IData bit 18, the top data bit, which GetRealDataEng reads as the sign of a
            // BNR value.
            set
            {
                if (value != _bit29)
                {
                    if (IsBinary(value))
                    {
                        _bit29 = value;
                        SetBitData(Convert.ToByte(_bit29), 29 - 11);
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public string Parity
        {
            get => _parity;
            // Text that is not a byte number gives 0 (even). GetArinc429 treats 1 as odd and 0 as
            // even; any other number leaves bit 32 clear.
            set
            {
                if (value != _parity)
                {
                    _parity = value;
                    byte val = 0;
                    _iparity = byte.TryParse(_parity, out val) ? val : (byte)0; 
                    Data = GetFormattedData();
                    NotifyPropertyChanged();
                }
            }
        }
        public byte IParity
        {
            get => _iparity;
            // Writing IParity updates neither the Parity text nor Data.
            set
            {
                if (value != _iparity)
                {
                    _iparity = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string Rate
        {
            get => _rate;
            // Asterisks are stripped before parsing, so "50*" gives IRate 50; text that still
            // fails to parse gives 100.
            set
            {
                if (value != _rate)
                {
                    _rate = value;
                    ushort val = 0;
                    _irate = ushort.TryParse(_rate.Replace('*', ' ').Trim(), out val) ? val : (ushort)(100);
                    NotifyPropertyChanged();
                }
            }
        }
        public ushort IRate
        {
            get => _irate;
            // Raises no change event and leaves Rate's text as it was.
            set
            {
                if (value != _irate)
                {
                    _irate = value;
                }
            }
        }
        /// <summary>Looked up from the label database, never read from a file.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public Parameter EngParameter
        {
            get => _engparameter;
            // A non-null parameter resets LoopMin, LoopMax and LoopStep straight from its scale
            // and Resolution, bypassing their clamping setters. The change event also refreshes
            // the formatted views, so EngData decodes IData again with the new scaling; IData
            // itself is not re-encoded.
            set
            {
                if (value != _engparameter)
                {
                    _engparameter = value;
                    if (_engparameter != null)
                    {
                        _loopmin = _engparameter.Scale.Minimum.ToString();
                        _loopmax = _engparameter.Scale.Maximum.ToString();
                        _loopstep = _engparameter.Resolution.ToString();
                    }
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("LoopMin");
                    NotifyPropertyChanged("LoopMax");
                    NotifyPropertyChanged("LoopStep");
                }
            }
        }

        /// <summary>
        /// Set as a side effect each time GetRealDataEng decodes BCD or BNR; this setter raises no
        /// event.
        /// </summary>
        public bool OutOfRange
        {
            get => _outofrange;
            set => _outofrange = value;
        }

        public bool Transmitting
        {
            get => _transmitting;
            set
            {
                if (value != _transmitting)
                {
                    _transmitting = value;
                    NotifyPropertyChanged();
                }
            }
        }


        public string Stamp
        {
            get => _stamp;
            set
            {
                if (value != _stamp)
                {
                    _stamp = value;

                    NotifyPropertyChanged();
                }
            }
        }
        public string Status
        {
            get => _status;
            set
            {
                if (value != _status)
                {
                    _status = value;

                    NotifyPropertyChanged();
                }
            }
        }
        public string RowStatus
        {
            get => _rowstatus;
            set
            {
                if (value != _rowstatus)
                {
                    _rowstatus = value;

                    NotifyPropertyChanged();
                }
            }
        }

        public string Buffer
        {
            get => _buffer;
            set
            {
                if (value != _buffer)
                {
                    _buffer = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public short Mailbox
        {
            get => _mailbox;
            set
            {
                if (value != _mailbox)
                {
                    _mailbox = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eRateSpeedMSec RateByMsec
        {
            get => _ratemsec;
            set
            {
                if (value != _ratemsec)
                {
                    _ratemsec = value;

                    NotifyPropertyChanged();
                }
            }
        }


        public eParity ParityName
        {
            get => _parityname;
            set
            {
                if (value != _parityname)
                {
                    _parityname = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public eAccept Accept
        {
            get => _accept;
            set
            {
                if (value != _accept)
                {
                    _accept = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Channel
        {
            get => _channel;
            // The old value moves to PreviousChannel before the new one is stored, keeping one
            // step of history.
            set
            {
                if (value != _channel)
                {
                    _previouschannel = this.Channel;
                    _channel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string PreviousChannel
        {
            get => _previouschannel;
            set => _previouschannel = value;
        }

        public string EquipmentId
        {
            get => _equipmentid;
            // Looks the equipment up with the id padded to three digits, e.g. "2" becomes "002",
            // and also raises Equipment's change event because the object was replaced.
            set
            {
                if (value != _equipmentid)
                {
                    _equipmentid = value;
                    _equipment = App.LEquipments.FindEquipment(_equipmentid.PadLeft(3, '0'));
                    NotifyPropertyChanged();
                    NotifyPropertyChanged("Equipment");
                }
            }
        }

        public Equipment Equipment
        {
            get => _equipment;
            set
            {
                if (value != _equipment)
                {
                    _equipment = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsLoop
        {
            get => _isloop;
            // No equality check, so every write raises the event.
            set
            {
                _isloop = value;
                NotifyPropertyChanged();
            }
        }
        public string LoopCounter
        {
            get => _loopcounter;
            set
            {
                if (value != _loopcounter)
                {
                    _loopcounter = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string LoopMin
        {
            get => _loopmin;
            // Text that is not decimal is ignored, though the event still fires. With a BNR
            // parameter the value is raised to the scale minimum, or wrapped by +360 for a degree
            // scale starting at 0, as in Data. With any parameter the stored text is the
            // reformatted decimal.
            set
            {
                if (value != _loopmin)
                {
                    decimal val = 0;
                    if (IsDecimal(value, out val))
                    {
                        if (EngParameter != null)
                        {
                            if (EngParameter.Data == eDataType.BNR)
                            {
                                if ((double)val < EngParameter.Scale.Minimum)
                                    if (EngParameter.CoarceToRange)
                                        if (EngParameter.Units.Contains("Deg"))
                                        {
                                            if (EngParameter.Scale.Minimum == 0 && val >= -180)
                                                val = val + 360;
                                            else
                                                val = (decimal)EngParameter.Scale.Minimum;
                                        }
                                        else
                                            val = (decimal)EngParameter.Scale.Minimum;
                                    else
                                        val = (decimal)EngParameter.Scale.Minimum;
                            }
                            _loopmin = val.ToString();
                        }
                        else
                            _loopmin = value;
                    }
                    NotifyPropertyChanged("LoopMin");
                }
            }
        }
        public string LoopMax
        {
            get => _loopmax;
            // Unlike Data's clamp, this one applies to every data type and uses Maximum itself
            // rather than one step below; a degree scale topping at 180 wraps values up to 360,
            // e.g. 200 becomes -160.
            set
            {
                if (value != _loopmax)
                {
                    decimal val = 0;
                    if (IsDecimal(value, out val))
                    {
                        if (EngParameter != null)
                        {
                            if ((double)val > EngParameter.Scale.Maximum)
                                if (EngParameter.CoarceToRange)
                                    if (EngParameter.Units.Contains("Deg"))
                                    {
                                        if (EngParameter.Scale.Maximum == 180 && val <= 360)
                                            val = val - 360;
                                        else
                                            val = (decimal)EngParameter.Scale.Maximum;
                                    }
                                    else
                                        val = (decimal)EngParameter.Scale.Maximum;
                                else
                                    val = (decimal)EngParameter.Scale.Maximum;
                            _loopmax = val.ToString();
                        }
                        else
                            _loopmax = value;
                    }
                    NotifyPropertyChanged("LoopMax");
                }
            }
        }
        public string LoopStep
        {
            get => _loopstep;
            set
            {
                if (value != _loopstep)
                {
                    _loopstep = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public string LoopPeriod
        {
            get => _loopperiod;
            set
            {
                if (value != _loopperiod)
                {
                    _loopperiod = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        public ARINC429()
        {
            _id = _id + 1;
            _sequential = _id;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clears IData bit bitpos, then ORs value into it, e.g. value 1 at bitpos 9 sets 0x200;
        /// value is expected to be 0 or 1. Does nothing while _ignorechanges is set.
        /// </summary>
        private void SetBitData(byte value, byte bitpos)
        {
            if (!_ignorechanges)
            {
                int mask = 1 << bitpos;
                _idata = (_idata & ~(uint)mask) | ((uint)value << bitpos);
            }
        }
        /// <summary>
        /// CallerMemberName supplies the calling property's name. For the data-bearing names it
        /// also announces the four formatted views; their names match none of the listed ones, so
        /// the recursion stops after one level.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (propertyName == "Data" || propertyName == "SDI" || propertyName == "SSM" || propertyName == "EngParameter" || propertyName.StartsWith("Bit"))
                NotifyFormattedData();
        }

        /// <summary>Tells the grids that the data in every format may have changed.</summary>
        private void NotifyFormattedData()
        {
            NotifyPropertyChanged(nameof(EngData));
            NotifyPropertyChanged(nameof(Hex19LData));
            NotifyPropertyChanged(nameof(Hex19MData));
            NotifyPropertyChanged(nameof(Hex32Data));
        }

        /// <summary>
        /// Brings the bits and the Data text up to date with the word after IData was set
        /// directly, as the receiving side and the views do.
        /// </summary>
        public void RefreshFormattedData()
        {
            // The flag is saved and restored rather than cleared, so a call made during a parse
            // leaves the outer setter's state in place.
            bool ignorechanges = _ignorechanges;
            _ignorechanges = true;
            SetBinaryData();
            _ignorechanges = ignorechanges;
            // With UpdatingData set, Data only takes the new text; it does not parse it again and
            // overwrite IData.
            UpdatingData = true;
            Data = GetFormattedData();
            UpdatingData = false;
            NotifyFormattedData();
        }

        /// <summary>Sets the data from text in the given format, as Data does for a row of that format.</summary>
        private void SetFormattedData(eDataFormat format, string value)
        {
            // The row format is swapped only for the Data write, so afterwards _data may hold text
            // in the given format rather than the row's. Data skips a value equal to its current
            // text, so such input is ignored.
            eDataFormat dataformat = _dataformat;
            _dataformat = format;
            Data = value;
            _dataformat = dataformat;
        }

        /// <summary>
        /// Also matches runs of any length.
        /// </summary>
        private bool IsBinary(string text)
        {
            Regex regex = new Regex(@"^[0-1]+$");
            return regex.IsMatch(text);
        }

        private bool IsHex(string text)
        {
            Regex regex = new Regex(@"^[0-9A-Fa-f]*$");
            return regex.IsMatch(text);
        }
        private bool IsDecimal(string text, out decimal result)
        {
            // Parsing uses the current culture, so the decimal separator follows the machine's
            // settings.
            return decimal.TryParse(text, out result); ;
        }
        /// <summary>
        /// Reads four-bit decimal digits, lowest first. When sigbits is 5 or less, the padding bits
        /// are shifted out and five digits read; otherwise six digits are read with no padding.
        /// E.g. 0x01234 with padding 0 gives 1234.
        /// </summary>
        private uint BCDToReal(uint value, int sigbits, int padding)
        {
            uint result = 0;

            if (sigbits <= 5)
            {
                value = value >> padding;
                result =
                    (value & 0x0f) +
                    ((value >> 4) & 0x0f) * 10 +
                    ((value >> 8) & 0x0f) * 100 +
                    ((value >> 12) & 0x0f) * 1000 +
                    ((value >> 16) & 0x0f) * 10000;
            }
            else
            {
                result =
                    (value & 0x0f) +
                    ((value >> 4) & 0x0f) * 10 +
                    ((value >> 8) & 0x0f) * 100 +
                    ((value >> 12) & 0x0f) * 1000 +
                    ((value >> 16) & 0x0f) * 10000 +
                    ((value >> 20) & 0x0f) * 100000;
            }
            return result;
        }
        /// <summary>
        /// Inverse of BCDToReal: 1234 becomes 0x1234, then is shifted left by padding in the
        /// five-digit case; decimal digits beyond the fifth or sixth are dropped.
        /// </summary>
        private uint RealToBCD(uint value, int sigbits, int padding)
        {
            uint result = 0;

            if (sigbits <= 5)
            {
                value =
                    (value % 10) +
                    ((value / 10 % 10) << 4) +
                    ((value / 100 % 10) << 8) +
                    ((value / 1000 % 10) << 12) +
                    ((value / 10000 % 10) << 16);
                result = value << padding;
            }
            else
            {
                value =
                    (value % 10) +
                    ((value / 10 % 10) << 4) +
                    ((value / 100 % 10) << 8) +
                    ((value / 1000 % 10) << 12) +
                    ((value / 10000 % 10) << 16) +
                    ((value / 100000 % 10) << 20);
                result = value;
            }
            return result;
        }

        /// <summary>
        /// Reverses the bit order of a byte; it places the label in the word's low byte and undoes
        /// that on decoding. Label 310 octal is 0xC8, which mirrors to 0x13.
        /// </summary>
        public byte MirrorByte(byte input)
        {
            byte output = 0;
            for (byte bit = 0; bit < 8; bit++)
            {
                if (((input >> bit) & 1) == 1)
                    output = (byte)((output << 1) | 1);
                else
                    output = (byte)(output << 1);
            }
            return output;
        }
        /// <summary>
        /// Counts set bits at indexes 0 to 30, leaving out the parity bit, and returns 1 when the
        /// count is odd.
        /// </summary>
        public byte CalculateParity(uint dword_value)
        {
            byte i;
            byte bitCount = 0;

            for (i = 0; i < 31; i++)    // count bits in the word, without the parity bit
            {
                if (((dword_value >> i) & (uint)0x00000001) != 0)
                    bitCount += 1;
            }


            if ((bitCount & 0x01) != 0) // if word has odd number of bits, set to 1, odd parity
                return 1;
            else                        // otherwise, set to 0, for even parity
                return 0;
        }

        /// <summary>
        /// Counts all 32 bits, parity included, so it reports a received word's own sense: 1 for
        /// odd parity, 0 for even.
        /// </summary>
        public byte CalculateInclusiveParity(uint dword_value)
        {
            byte i;
            byte bitCount = 0;

            for (i = 0; i <= 31; i++)    // count bits in received 32-bit word
            {
                if (((dword_value >> i) & (uint)0x00000001) != 0)
                    bitCount += 1;
            }


            if ((bitCount & 0x01) != 0) // if word has odd number of bits, set to 1, odd parity
                return 1;
            else                        // otherwise, set to 0, for even parity
                return 0;
        }

        /// <summary>
        /// parity_type 1 makes the total bit count odd and 0 makes it even. E.g. with three ones
        /// below bit 32 and type 1 the count is already odd, so bit 32 is cleared. Any other type
        /// clears bit 32.
        /// </summary>
        private uint CalculateParityBit(uint arinc_dword, ushort parity_type)
        {
            byte parity = CalculateParity(arinc_dword);
            if ((parity_type == 1 && parity == 0) || (parity_type == 0 && parity == 1))
            {
                arinc_dword = (uint)(arinc_dword | 0x80000000);
            }
            else
            {
                arinc_dword = (uint)((arinc_dword & 0x7FFFFFFF));
            }
            return arinc_dword;
        }

        /// <summary>
        /// Same rule keyed by eParity; any value other than EVEN or ODD returns the word with its
        /// top bit as it came in.
        /// </summary>
        private uint CalculateParityBit(uint arinc_dword, eParity parity_type)
        {
            byte parity = CalculateParity(arinc_dword);

            switch (parity_type)
            {
                case eParity.EVEN:
                    if (parity == 0)
                    {
                        arinc_dword = (uint)((arinc_dword & 0x7FFFFFFF));
                    }
                    else
                    {
                        arinc_dword = (uint)(arinc_dword | 0x80000000);
                    }
                    break;
                case eParity.ODD:
                    if (parity == 1)
                    {
                        arinc_dword = (uint)((arinc_dword & 0x7FFFFFFF));
                    }
                    else
                    {
                        arinc_dword = (uint)(arinc_dword | 0x80000000);
                    }
                    break;
            }
            return arinc_dword;
        }


        /// <summary>
        /// Puts SSM at word bits 30-31, IData at bits 11-29, SDI at bits 9-10 and the mirrored
        /// label at bits 1-8, then sets bit 32 from _iparity. A label failing short.TryParse counts
        /// as 0; the digits 8 or 9 pass that check but make the base-8 conversion throw.
        /// </summary>
        public uint GetArinc429()
        {
            uint result = 0;
            short h1 = 0;
            short h2 = (short.TryParse(_label, out h1) ? Convert.ToInt16(_label, 8) : (short)(0));
            short h3 = MirrorByte((byte)(h2 & 0xff));
            result = (uint)(_issm << 29) | (_idata << 10) | (uint)(_isdi << 8) | (ushort)h3;
            // Aqui se calcula la paridad
            result = CalculateParityBit(result, (ushort)_iparity);
            return result;
        }

        /// <summary>
        /// Same layout with the given value, truncated to uint, in place of IData; the object's
        /// fields are not changed.
        /// </summary>
        public uint GetArinc429(double idata)
        {
            uint result = 0;
            short h1 = 0;
            short h2 = (short.TryParse(_label, out h1) ? Convert.ToInt16(_label, 8) : (short)(0));
            short h3 = MirrorByte((byte)(h2 & 0xff));
            result = (uint)(_issm << 29) | ((uint)idata << 10) | (uint)(_isdi << 8) | (ushort)h3;
            // Aqui se calcula la paridad
            result = CalculateParityBit(result, (ushort)_iparity);
            return result;
        }

        /// <summary>
        /// Here a zero-length label counts as 0. With paritybit false, bit 32 stays 0 as long as
        /// IData fits in 19 bits, since the SSM shift reaches only index 30.
        /// </summary>
        public uint GetArinc429(bool paritybit)
        {
            uint result = 0;
            short h2 = Convert.ToInt16((_label.Length > 0 ? _label : "0"), 8);
            short h3 = MirrorByte((byte)(h2 & 0xff));
            result = (uint)(_issm << 29) | (_idata << 10) | (uint)(_isdi << 8) | (ushort)h3;
            // Aqui se calcula la paridad
            if (paritybit)
                result = CalculateParityBit(result, (ushort)_iparity);
            return result;
        }

        /// <summary>
        /// Same as the bool overload with parity on, but the sense comes from ParityName rather
        /// than _iparity.
        /// </summary>
        public uint GetArinc429ByParityName()
        {
            uint result = 0;
            short h2 = Convert.ToInt16((_label.Length > 0 ? _label : "0"), 8);
            short h3 = MirrorByte((byte)(h2 & 0xff));
            result = (uint)(_issm << 29) | (_idata << 10) | (uint)(_isdi << 8) | (ushort)h3;
            // Aqui se calcula la paridad
            result = CalculateParityBit(result, _parityname);
            return result;
        }

        /// <summary>
        /// Decodes through the public setters, so each raises events and SSM and Label reformat
        /// Data. SDI comes from bits 9-10, IData from bits 11-29, SSM from bits 30-31 and Parity
        /// from the inclusive parity. The label is the mirrored low byte as three octal digits,
        /// e.g. 0x13 gives "310".
        /// </summary>
        public void GetArinc429(uint data)
        {
            byte h1 = MirrorByte((byte)(data & 0xff));

            SDI = Convert.ToString((byte)(((data >> 8) & 0x3)), 2).PadLeft(2, '0');

            IData = ((data >> 10) & 0x7FFFF);
            SSM = Convert.ToString((byte)((data >> 29) & 0x3), 2).PadLeft(2, '0');

            byte ip = CalculateInclusiveParity(data);

            Parity = ip.ToString();
            Label = Convert.ToString(h1, 8).PadLeft(3, '0');
        }
        /// <summary>
        /// Decodes IData through EngParameter. Without a parameter, or with no SigBits, it returns
        /// zero in F3 format; a data type with no case returns empty text.
        /// </summary>
        public string GetRealDataEng()
        {
            string result = string.Empty;
            double bnr = 0;
            uint bcd = 0;
            if (EngParameter != null)
            {
                switch (EngParameter.Data)
                {
                    case eDataType.BCD:
                        if (EngParameter.SigBits != null)
                        {
                            // Past five digits the BCD needs SDI as its two lowest bits, so IData
                            // is shifted up two and _isdi ORed in before decoding; the magnitude
                            // is then scaled by Resolution and negated when SSM is 11.
                            if (EngParameter.SigBits <= 5)
                                bcd = _idata;
                            else
                                bcd = (_idata << 2) | _isdi;   // c_BCD = combine isdi && bcd

                            bcd = this.BCDToReal(bcd, (byte)EngParameter.SigBits, EngParameter.Padding);

                            double BCD = bcd;
                            bnr = BCD * (double)EngParameter.Resolution;

                            if (_issm == 0x03) //valor negatiu
                                bnr = -1 * bnr;


                            // The range check uses the decoded value and is stored without an
                            // event.
                            this._outofrange = (bnr < EngParameter.Scale.Minimum || bnr > EngParameter.Scale.Maximum);
                            result = (bnr).ToString(EngParameter.FormatString());
                        }
                        else
                        {
                            bnr = 0;
                            result = (bnr).ToString("F3");
                        }
                        break;
                    case eDataType.BNR:
                        if (EngParameter.SigBits != null)
                        {
                            // Joins SDI below the data, giving 21 bits with SDI at 0-1 and word
                            // bit 29, the sign, at bit 20. The 20 bits below the sign are shifted
                            // so only the top SigBits remain, and a set sign fills every bit above
                            // them with ones, giving a two's-complement int.
                            bcd = ((_idata << 2) | _isdi);
                            byte mirall = (byte)((bcd >> 20) & 0x1);    // Veure bit de signe
                            bcd = ((bcd & 0xFFFFF) >> (20 - (byte)EngParameter.SigBits));

                            int resultat = (int)bcd;
                            // E.g. SigBits 18, IData 0x7FFFF, SDI 0: 0xFFFFC >> 2 is 0x3FFFF, and
                            // filling the upper bits gives -1, one negative RealResolution step.
                            if (mirall == 1)
                            {
                                resultat = (int)((uint.MaxValue << (byte)EngParameter.SigBits)) | resultat;
                            }
                            bnr = resultat;
                            bnr = bnr * (double)EngParameter.RealResolution;

                            this._outofrange = (bnr < EngParameter.Scale.Minimum || bnr > EngParameter.Scale.Maximum);
                            result = (bnr).ToString(EngParameter.FormatString());
                        }
                        else
                        {
                            bnr = 0;
                            result = (bnr).ToString("F3");
                        }
                        break;
                    case eDataType.DISC: // el meu sencer
                        // Discrete data is shown as the plain number of the data bits, with SDI
                        // appended as the two low bits.
                        bnr = ((_idata << 2) | _isdi);
                        result = (bnr).ToString("F3");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                bnr = 0;
                result = (bnr).ToString("F3");
            }
            return result;
        }
        /// <summary>
        /// Encodes an engineering value into 19 data bits like Get429Data, but the BNR branch
        /// neither calls SetSDI nor keeps value bits below word bit 11.
        /// </summary>
        public uint Get429DataEng(double value)
        {
            uint result = 0;
            uint tmp;
            uint dadaBCD = 0;
            if (EngParameter != null)
            {
                switch (EngParameter.Data)
                {
                    case eDataType.DISC:
                        break;
                    case eDataType.BCD:
                        if (EngParameter.Resolution != null && EngParameter.Resolution != 0)
                        {
                            double? d = Math.Abs(value); // Treurem lo valor palmera
                            d = d + EngParameter.Resolution / 10; // aumentem lo valor del resolution per mitja dècima poder arreodonir bé el calcul dividit
                            // Same rounding and BCD steps as in Get429Data, worked through there.
                            double tmp_tmp = (double)(d / EngParameter.Resolution);
                            tmp = (uint)tmp_tmp;

                            dadaBCD = RealToBCD(tmp, (byte)EngParameter.SigBits, EngParameter.Padding);
                        }

                        // Six-digit BCD does not fit the 19 data bits, so its two lowest bits go
                        // straight into _isdi, without updating the SDI text, and the rest shift
                        // down into IData.
                        if (EngParameter.SigBits > 5)
                        {
                            this._isdi = (byte)(dadaBCD & 0x3);
                            result = ((dadaBCD >> 2) & (uint)0x7FFFF);
                        }
                        else
                        {
                            result = dadaBCD;
                        }

                        break;
                    case eDataType.BNR:
                        if (EngParameter.SigBits != null)
                        {
                            if (EngParameter.SigBits != 0)
                            {
                                double d = Math.Abs(value); // Treurem lo valor palmera
                                double tmp_tmp = (double)(d / EngParameter.RealResolution);
                                tmp = (uint)Math.Round((decimal)tmp_tmp);
                                if (value < 0)
                                {
                                    tmp = (~(tmp) + 1) | 0x10000000;
                                }

                                // Places the value's lowest step at IData bit 18 - SigBits, so
                                // with SigBits 18 one step is bit 0 (word bit 11); for SigBits
                                // above 18 the lowest bits fall off.
                                dadaBCD = (tmp << (28 - (int)EngParameter.SigBits)) >> 10;
                            }
                        }
                        result = dadaBCD & 0x7FFFF;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }


        /// <summary>
        /// Reads the bit strings rather than IData, so it shows what SetBinaryData last mirrored.
        /// Bit11 is the top bit of the first digit, and the last digit holds Bit27 to Bit29 above a
        /// zero bit; only Bit29 set gives "00002".
        /// </summary>
        private string GetHex19L()
        {
            StringBuilder H19M = new StringBuilder();
            H19M.Append(((byte)(Convert.ToByte(_bit11) << 3 | Convert.ToByte(_bit12) << 2 | Convert.ToByte(_bit13) << 1 | Convert.ToByte(_bit14))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit15) << 3 | Convert.ToByte(_bit16) << 2 | Convert.ToByte(_bit17) << 1 | Convert.ToByte(_bit18))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit19) << 3 | Convert.ToByte(_bit20) << 2 | Convert.ToByte(_bit21) << 1 | Convert.ToByte(_bit22))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit23) << 3 | Convert.ToByte(_bit24) << 2 | Convert.ToByte(_bit25) << 1 | Convert.ToByte(_bit26))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit27) << 3 | Convert.ToByte(_bit28) << 2 | Convert.ToByte(_bit29) << 1)).ToString("X1"));

            return H19M.ToString();
        }

        /// <summary>
        /// Same packing from the other end, Bit29 first: only Bit29 set gives "80000" and only
        /// Bit11 gives "00002".
        /// </summary>
        private string GetHex19M()
        {
            StringBuilder H19M = new StringBuilder();
            H19M.Append(((byte)(Convert.ToByte(_bit29) << 3 | Convert.ToByte(_bit28) << 2 | Convert.ToByte(_bit27) << 1 | Convert.ToByte(_bit26))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit25) << 3 | Convert.ToByte(_bit24) << 2 | Convert.ToByte(_bit23) << 1 | Convert.ToByte(_bit22))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit21) << 3 | Convert.ToByte(_bit20) << 2 | Convert.ToByte(_bit19) << 1 | Convert.ToByte(_bit18))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit17) << 3 | Convert.ToByte(_bit16) << 2 | Convert.ToByte(_bit15) << 1 | Convert.ToByte(_bit14))).ToString("X1"));
            H19M.Append(((byte)(Convert.ToByte(_bit13) << 3 | Convert.ToByte(_bit12) << 2 | Convert.ToByte(_bit11) << 1)).ToString("X1"));

            return H19M.ToString();
        }
        /// <summary>
        /// Text for the row's DataFormat; Binary shows IData as five hex digits, e.g. 0x40000 gives
        /// "40000".
        /// </summary>
        public string GetFormattedData()
        {
            string result = string.Empty;
            switch (DataFormat)
            {
                case eDataFormat.Engineering:
                    result = GetRealDataEng();
                    break;
                case eDataFormat.Binary:
                    result = _idata.ToString("X5");
                    break;
                case eDataFormat.Hexadecimal19MBits:
                    result = GetHex19M();
                    break;
                case eDataFormat.Hexadecimal19LBits:
                    result = GetHex19L();
                    break;
                case eDataFormat.Hexadecimal32Bits:
                    result = GetArinc429().ToString("X8");
                    break;
            }
            return result;
        }

        /// <summary>
        /// bitnumber is the word bit, 11 to 29; the result is "0" or "1" from IData bit bitnumber -
        /// 11.
        /// </summary>
        public string GetBitValue(byte bitnumber)
        {
            return ((_idata >> (bitnumber - 11)) & 0x01).ToString();
        }
        /// <summary>
        /// Copies all 19 IData bits into the Bit strings, raising a change event for each one that
        /// differs. The callers in this class set _ignorechanges first so the setters do not write
        /// back into IData.
        /// </summary>
        private void SetBinaryData()
        {
            Bit11 = GetBitValue(11);
            Bit12 = GetBitValue(12);
            Bit13 = GetBitValue(13);
            Bit14 = GetBitValue(14);
            Bit15 = GetBitValue(15);
            Bit16 = GetBitValue(16);
            Bit17 = GetBitValue(17);
            Bit18 = GetBitValue(18);
            Bit19 = GetBitValue(19);
            Bit20 = GetBitValue(20);
            Bit21 = GetBitValue(21);
            Bit22 = GetBitValue(22);
            Bit23 = GetBitValue(23);
            Bit24 = GetBitValue(24);
            Bit25 = GetBitValue(25);
            Bit26 = GetBitValue(26);
            Bit27 = GetBitValue(27);
            Bit28 = GetBitValue(28);
            Bit29 = GetBitValue(29);
        }
        /// <summary>
        /// True when SigBits is 19 or more, the widths at which a BNR value reaches below word bit
        /// 11 into the SDI field.
        /// </summary>
        private bool IsSDIIncluded()
        {
            if (EngParameter != null)
            {
                if (EngParameter.SigBits != null)
                {
                    return (int)EngParameter.SigBits >= 19;
                }
            }
            return false;
        }
        /// <summary>
        /// Stores the two low bits as binary SDI text, only when the parameter's width reaches
        /// them.
        /// </summary>
        private void SetSDI(uint value)
        {
            if (IsSDIIncluded())
                SDI = Convert.ToString((value & (uint)0x3), 2).PadLeft(2, '0');
        }

        /// <summary>
        /// Turns a number into the 19 data bits for the row's DataFormat, as Data's engineering
        /// path uses it. Binary and hex formats only truncate the number to uint. Engineering needs
        /// EngParameter and returns 0 without one, or for DISC.
        /// </summary>
        public uint Get429Data(double value)
        {
            uint result = 0;
            uint tmp;
            uint dadaBCD = 0;
            switch (DataFormat)
            {
                case eDataFormat.Engineering:
                    if (EngParameter != null)
                    {
                        switch (EngParameter.Data)
                        {
                            case eDataType.DISC:
                                break;
                            case eDataType.BCD:
                                if (EngParameter.Resolution != null && EngParameter.Resolution != 0)
                                {                                    
                                    double? d = Math.Abs(value); // Treurem lo valor palmera
                                    d = d + EngParameter.Resolution / 10; // aumentem lo valor del resolution per mitja dècima poder arreodonir bé el calcul dividit
                                    // A tenth of a step is added before dividing so that a
                                    // quotient such as 122.9999 does not truncate to 122: 12.3
                                    // with Resolution 0.1 gives 12.31 / 0.1 = 123.1, truncated to
                                    // 123 and written as BCD 0x123.
                                    double tmp_tmp = (double)(d / EngParameter.Resolution);
                                    tmp = (uint)tmp_tmp;

                                    dadaBCD = RealToBCD(tmp, (byte)EngParameter.SigBits, EngParameter.Padding);
                                }

                                if (EngParameter.SigBits > 5)
                                {
                                    // Six-digit BCD overflows the data bits, so the two lowest
                                    // bits go to _isdi directly, without updating the SDI text or
                                    // raising events.
                                    this._isdi = (byte)(dadaBCD & 0x3);
                                    result = ((dadaBCD >> 2) & (uint)0x7FFFF);
                                }
                                else
                                {
                                    result = dadaBCD;
                                }

                                break;
                            case eDataType.BNR:
                                if (EngParameter.SigBits != null)
                                {
                                    if (EngParameter.SigBits != 0)
                                    {
                                        double d = Math.Abs(value); // Treurem lo valor palmera
                                        double tmp_tmp = (double)(d / EngParameter.RealResolution);
                                        tmp = (uint)Math.Round((decimal)tmp_tmp);
                                        if (value < 0)
                                        {
                                            // Two's complement of the step count; for a positive
                                            // count every bit above it becomes one, so after the
                                            // shift and mask the sign bit (word bit 29) is set.
                                            tmp = ~(tmp) + 1;
                                        }

                                        // Shifts the lowest step to index 28 - SigBits; the mask
                                        // keeps indexes 8 to 28, the SDI field and data bits. E.g.
                                        // SigBits 18 and one negative step: 0xFFFFFFFF << 10
                                        // masked is 0x1FFFFC00, which gives IData 0x7FFFF, and
                                        // GetRealDataEng reads that back as -1.
                                        dadaBCD = (tmp << Math.Abs((int)EngParameter.SigBits - 28)) & 0x1FFFFF00;
                                    }
                                }
                                // With SigBits 19 or 20 the lowest value bits sit at indexes 8-9,
                                // and SetSDI writes them into SDI only then.
                                this.SetSDI(dadaBCD >> 8);

                                // Drops the SDI field, leaving word bits 11 to 29 as IData bits 0
                                // to 18.
                                result = dadaBCD >> 10;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case eDataFormat.Binary:
                    result = (uint)value;
                    break;
                case eDataFormat.Hexadecimal19LBits:
                case eDataFormat.Hexadecimal19MBits:
                case eDataFormat.Hexadecimal32Bits:
                    result = (uint)value;
                    break;
            }

            return result;
        }
        #endregion
    }
}
