/*
 * Turns a raw integer read for one numbered field into a double. The constructor stores the
 * content and the field number, and each read of Value picks a scaling by field number. Some
 * fields divide the content by 1000, some pass it through unchanged, and fields 30 to 33 go
 * through Thresholds. A content of -1 means nothing was read and yields a built-in default for
 * some fields and 0.0 for the rest. Content and Field can be reassigned later, and Value
 * recomputes from them on every read.
 */
using arinc429.Helpers;
using System.Linq;

namespace arinc429.Models
{
    // Not used anymore except client created in Auxiliary class in Dispatch method
    public class FPGAMem
    {
        /// <summary>
        /// -1 is the "nothing read" marker that the cases in Value check; the constructor
        /// overwrites it, so it only stays -1 if -1 is passed or set.
        /// </summary>
        private int _addresscontent = -1;
        /// <summary>
        /// -1 matches no case in Value's switch, so Value falls to default and returns 0.0.
        /// </summary>
        private int _addressfield = -1;
        /// <summary>
        /// Only written and read inside Value's getter, so it carries nothing between reads.
        /// </summary>
        private double _fieldvalue;	// == eParameters
        
        // 429A&B values (fields 0 - 2, 3 - 5), only initial values available now
        // Bit6 of TxControl1 register set accordingly
        private const double DefaultCal429DAADVoltsAtDA256 = -9.8164;    // Corresponds to original
        /// <summary>
        /// Value's case 1 writes a literal 0.0, which equals this constant.
        /// </summary>
        private const double DefaultCal429DAADVoltsAtDA512 = 0.0;        // system defaults 
        private const double DefaultCal429DAADVoltsAtDA768 = 9.8164;

        /// <summary>
        /// Fields 3 to 5 return these counts when no content was read; like read content, they come
        /// back unscaled.
        /// </summary>
        private const double DefaultCal429DAADCountsAD256 = 261;         // from DAADGround
        private const double DefaultCal429DAADCountsAD512 = 512;
        private const double DefaultCal429DAADCountsAD768 = 763;

        // DA values (fields 6 - 8, 9 - 11) only intial values available now
        // Bit 3 of TxControl2 register set accordingly
        private const double DefaultCalDAMinus5V = 42;
        /// <summary>
        /// Field 7 default; DefaultCalDAMinus5V and DefaultCalDA5V serve fields 6 and 8 the same
        /// way.
        /// </summary>
        private const double DefaultCalDA0V = 512;
        private const double DefaultCalDA5V = 982;

        /// <summary>
        /// Raw value that Value decodes; setting it after construction changes what the next Value
        /// read returns.
        /// </summary>
        public int Content   // Ctrl1, Ctrl2, AD
        {
            get
            {
                return _addresscontent;
            }
            set
            {
                _addresscontent = value;
            }
        }
        /// <summary>
        /// Selects which case of Value decodes Content; numbers outside 0 to 35 fall to default and
        /// read 0.0.
        /// </summary>
        public int Field
        {
            get
            {
                return _addressfield;
            }
            set
            {
                _addressfield = value;
            }
        }

        /// <summary>
        /// Has no setter; the result depends only on Field and Content at the moment of the read.
        /// </summary>
        public double Value
        {
            get  // eReadOnlyValue == Value
            {
                // Reset first so cases that assign nothing, such as missing content in fields 9 to
                // 15 and 18 to 35, return 0.0 rather than an earlier result.
                _fieldvalue = 0.0;

                switch (_addressfield)
                {
                    // Fields 0 to 2 hold volts in thousandths, so content 9816 reads 9.816; with
                    // no content they fall back to -9.8164, 0.0 and 9.8164 in turn.
                    case 0:
                        // =-9.825 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = (_addresscontent / 1000.0);
                        else
                            _fieldvalue = DefaultCal429DAADVoltsAtDA256;
                        break;
                    case 1:
                        // 0.000 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = (_addresscontent / 1000.0);
                        else
                            _fieldvalue = 0.0;
                        break;
                    case 2:
                        // 9.816 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = (_addresscontent / 1000.0);
                        else
                            _fieldvalue = DefaultCal429DAADVoltsAtDA768;
                        break;
                    // Fields 3 to 8 are whole counts passed through as they are, so content 261
                    // reads 261.0; -1 gives the matching count constant.
                    case 3:
                        // 261 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        else
                            _fieldvalue = DefaultCal429DAADCountsAD256;
                        break;
                    case 4:
                        // 512 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        else
                            _fieldvalue = DefaultCal429DAADCountsAD512;
                        break;
                    case 5:
                        // 763 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        else
                            _fieldvalue = DefaultCal429DAADCountsAD768;
                        break;
                    case 6:
                        // 42 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        else
                            _fieldvalue = DefaultCalDAMinus5V;
                        break;
                    case 7:
                        // 512 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        else
                            _fieldvalue = DefaultCalDA0V;
                        break;
                    case 8:
                        // 982 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        else
                            _fieldvalue = DefaultCalDA5V;
                        break;
                    // From field 9 on, -1 leaves the 0.0 reset in place instead of supplying a
                    // default, except for fields 16 and 17.
                    case 9:
                        // ffff (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    case 10:
                        // 00003 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    // Fields 11 to 13 scale by 1/1000 like fields 0 to 2, while 14 and 15 pass
                    // content through unchanged.
                    case 11:
                        // 00003 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = (_addresscontent / 1000.0);
                        }
                        break;
                    case 12:
                        // 1.301 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = (_addresscontent / 1000.0);
                        }
                        break;
                    case 13:
                        // 0.000 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = (_addresscontent / 1000.0);
                        }
                        break;
                    case 14:
                        // 0.000 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    case 15:
                        // 0.000 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    // Voltmeter special case
                    case 35:
                        // 0 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            // Field 35 passes through unscaled; case order in a switch has no
                            // effect, so its place between 15 and 16 changes nothing.
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    // ARINC Voltage
                    case 16:
                        // 11000 (Hex size 2)
                        if (_addresscontent != -1 && _addresscontent > 0)
                            _fieldvalue = (_addresscontent / 1000.0);
                        else
                            _fieldvalue = 100.0;
                        break;
                    // Field 16 above and this field also treat zero or negative content as
                    // missing: content 12500 reads 12.5, while 0 or -1 gives 100.0 for field 16
                    // and 12.5 here.
                    case 17:
                        // 12500 (Hex size 2)
                        if (_addresscontent != -1 && _addresscontent > 0)
                            _fieldvalue = (_addresscontent / 1000.0);
                        else
                            _fieldvalue = 12.5;
                        break;
                    // Fields 18 and 19 scale by 1/1000, so 1301 reads 1.301; fields 20, 34 and 21
                    // to 29 pass content through unscaled.
                    case 18:
                        // 1301 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = (_addresscontent / 1000.0);
                        }
                        break;
                    case 19:
                        // 1301 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = (_addresscontent / 1000.0);
                        }
                        break;
                    case 20:
                        // 00001 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    // DT400H internal temperature
                    case 34:
                        // 00001 (Hex size 2)
                        if (_addresscontent != -1)
                        {
                            _fieldvalue = _addresscontent;
                        }
                        break;
                    case 21:
                        // 0060 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        break;
                    case 22:
                        // 00051 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        break;
                    case 23:
                        // 0000 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        break;
                    // Cases 24 to 29 share one body by falling through the empty labels, with the
                    // same pass-through as fields 21 to 23.
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                    case 29:
                        // 0000 (Hex size 2)
                        if (_addresscontent != -1)
                            _fieldvalue = _addresscontent;
                        break;
                    // Fields 30 to 33 are the only ones converted through Thresholds, which
                    // centres the content on 512.
                    case 30:
                    case 31:
                    case 32:
                    case 33:
                        // user setting
                        if (_addresscontent != -1)
                            _fieldvalue = Thresholds(_addresscontent);
                        break;
                    // Any other field number returns the 0.0 set at the top of the getter.
                    default:
                        break;
                }

                return _fieldvalue;
            }
        }

        /// <summary>
        /// Linear map with 512 as zero: v = 768 gives 256 / 25.63636, about 9.986; v = 256 gives
        /// about -9.986; v = 512 gives 0.0. The divisor is a double literal, so the int difference
        /// is promoted and no integer division occurs.
        /// </summary>
        private double Thresholds(int v)
        {
            return ((v - 512) / 25.63636);
        }

        /// <summary>
        /// Stores both values as given and decodes nothing yet; passing content -1 lets Value fall
        /// back to its per-field defaults.
        /// </summary>
        public FPGAMem(int content, int field)
        {
            _addresscontent = content;
            _addressfield = field;
        }
    }
}
