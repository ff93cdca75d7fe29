namespace arinc429.Models
{
    // Model for the Trigger Filter
    public class TriggerFilter
    {
        /// <summary>
        /// Static like ReceiverFilter, so only one trigger filter exists at a time.
        /// </summary>
        public static string Label { get; set; } = "000";
        public static int SDI { get; set; } = 0;
        public static long DWord { get; set; } = 0;
        public static long Mask { get; set; } = 0;
    }
}
