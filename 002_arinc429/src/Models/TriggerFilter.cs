namespace arinc429.Models
{
    // Model for the Trigger Filter
    public class TriggerFilter
    {
        /// <summary>
        /// Static like ReceiverFilter, so only one trigger filter exists at a time.
        /// </summary>
        private static string _label = "000";
        private static int _sdi = 0;
        /// <summary>Choosing the label or SDI makes the mask compare them, as ReceiverFilter's does.</summary>
        public static string Label
        {
            get => _label;
            set
            {
                _label = value;
                Mask |= ReceiverFilter.LabelSDIBits;
            }
        }
        public static int SDI
        {
            get => _sdi;
            set
            {
                _sdi = value;
                Mask |= ReceiverFilter.LabelSDIBits;
            }
        }
        public static long DWord { get; set; } = 0;
        public static long Mask { get; set; } = 0;
    }
}
