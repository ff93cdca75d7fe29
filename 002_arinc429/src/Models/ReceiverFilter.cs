using arinc429.Helpers;
using System.Linq;

namespace arinc429.Models
{
    // Model for the Receiver Filter available to user on tab 2
    // Wanted DWord & Mask are calculated from the label & SDI values and filter mode chosen
    
    public class ReceiverFilter
    {
        /// <summary>
        /// All members are static, so there is one shared filter for the whole application.
        /// </summary>
        public static eChannels Channel { get; set; } = eChannels.Channel1;
        /// <summary>The label and SDI bits of a word, which the mask compares once they are chosen.</summary>
        public const long LabelSDIBits = 0x3FF;
        private static string _label = "000";
        private static int _sdi = 0;
        public static string Label
        {
            get => _label;
            set
            {
                _label = value;
                Mask |= LabelSDIBits;
            }
        }
        public static int SDI
        {
            get => _sdi;
            set
            {
                _sdi = value;
                Mask |= LabelSDIBits;
            }
        }
        public static long DWord { get; set; } = 0;
        public static long Mask { get; set; } = 0;    

        public static eParity Parity { get; set; } = eParity.ODD;
        public static eFilterMode Mode { get; set; } = eFilterMode.None;
              
        // Final calculation of parameters that Hal will send to DT400H
        public static long Wanted
        {
            get
            {
                // Only bits set in Mask survive, e.g. DWord 0x1FF with Mask 0x0F0 gives 0x0F0.
                return DWord & Mask;
            }
        }
    }
}
