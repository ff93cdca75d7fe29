/*
 * Keeps the transmitter's shared state in static properties and defines the shapes saved to a
 * transmitter XML file: settings per channel plus the ARINC429 word list. IsLoopRunning lets a
 * caller wait for RunningLoop to clear before acting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using arinc429.Helpers;

namespace arinc429.Models
{
    public static class TransmitterSetting
    {
        /// <summary>
        /// Polls RunningLoop every 100 ms and waits until it clears or 60000 ms pass, whichever
        /// comes first; a true result means the loop was still running at the timeout.
        /// </summary>
        public static async Task<bool> IsLoopRunning()
        {
            // A default token is never cancelled, so the wait ends only when the flag clears or
            // the delay runs out.
            CancellationToken token = default(CancellationToken);
            int d = 60000;
            await Task.WhenAny(Task.Run(async () =>
            {
                while (RunningLoop)
                {
                    if (token.IsCancellationRequested) break;
                    // This blocks a thread-pool thread between checks; after a timeout, the
                    // polling task keeps running until the flag clears.
                    Thread.Sleep(100);
                }
                await Task.CompletedTask;
            }), Task.Delay(d, token));
            return RunningLoop;
        }

        public static eChannels Channel { get; set; } = eChannels.Channel1;
        public static string EquipmentId { get; set; } = "002";
        public static int DataFormat { get; set; } = 3;
        public static Visibility EngUnitAlllabels { get; set; } = Visibility.Visible;
        public static bool RunningLoop { get; set; } = false;
        public static bool ShowingReceiver { get; set; } = false;
    }
    public class Channel
    {
        public int Id { get; set; }
        public bool Enable { get; set; }
        public string Speed { get; set; }
    }
    public class XmtrSetting
    {
        public string EquipmentId { get; set; }
        public string DataFormat { get; set; }
        public List<Channel> Channels { get; set; } = new List<Channel>();

    }
    /// <summary>
    /// The XmlSerializer writes this class with Transmitter as the root element.
    /// </summary>
    [Serializable, System.Xml.Serialization.XmlRoot("Transmitter")]
    public class TransmitterFile
    {
        public XmtrSetting Setting { get; set; }
        /// <summary>
        /// The list is written as an ArrayOfARINC429 element holding one ARINC429 element per word.
        /// </summary>
        [System.Xml.Serialization.XmlArray("ArrayOfARINC429")]
        [System.Xml.Serialization.XmlArrayItem("ARINC429", typeof(ARINC429))]
        public List<ARINC429> LARINC429 { get; set; } = new List<ARINC429>();
    }
}
