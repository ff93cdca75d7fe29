using arinc429.Helpers;
using System.Collections.Generic;
using System.Windows;

namespace arinc429.Models
{
    // This model handles the config to be saved in FPGA memory by Hal class
    // See mapping in docs for more
    // If changes in this class, must reflect setting to be read at startup to handle logic

    public class ReceiverSetting 
    {
        
        // Channel(s) to listen to
        public static eChannels Channel { get; set; } = eChannels.Both;
        // Used to handle data format mixed in a single call to Initialize() 
        public static string EquipmentId { get; set; } = "002";         
        /// <summary>
        /// Defaults to 3, shown as hex.
        /// </summary>
        public static int DataFormat { get; set; } = 3;                            // Default HEX
        public static List<ushort> Labels { get; set; } = new List<ushort> ();                    // Selected label to listen to
        /// <summary>
        /// MissTime must stay below KillTime so data is flagged missing before it is flagged dead.
        /// </summary>
        public static int MissTime { get; set; } = 5;                              // Time to consider as miss data
        public static int KillTime { get; set; } = 600;                            // Time to consider as dead data
        public static Visibility EngUnitAlllabels { get; set; } = Visibility.Visible; // Show the ENG UNIT Combo only if FilterMode.All
        public static eChannels CaptureLabelSDIChannel { get; set; } = eChannels.Both;
        public static eRcvrCapture Capture { get; set; } = eRcvrCapture.Label;

        /// <summary>
        /// Packs the capture choice into one byte: 0 for label only, 1, 2 or 3 for label plus SDI
        /// on channel 1, channel 2 or both.
        /// </summary>
        public static byte GetCaptureMode()
        {
            byte mode = 0;

            switch (Capture)
            {
                case eRcvrCapture.Label:
                    mode = 0;
                    break;

                case eRcvrCapture.LabelSDI:
                    // Any other channel value leaves the mode at 0, the same as label-only
                    // capture.
                    switch(CaptureLabelSDIChannel)
                    {
                        case eChannels.Channel1: mode = 1; break;
                        case eChannels.Channel2: mode = 2; break;
                        case eChannels.Both: mode = 3; break;
                    }
                    break;
            }
            return mode;
        }

        /// <summary>
        /// Fixed 64 KiB buffer; sizelog counts the bytes in use and must never exceed its length.
        /// </summary>
        public static byte[] log = new byte[65536];
        public static int sizelog = 0;
    }
}
