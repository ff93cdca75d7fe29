/*
 * Feeds received words to AccessDeviceBase.Dispatch as five-byte frames, a code byte followed by
 * the word big-endian, and checks the per-channel STATS that the dispatch fills. ReceiverFilter
 * and TriggerFilter are static and shared, so each test sets them first and resets the mode in
 * finally.
 */
using arinc429.Helpers;
using arinc429.Models;
using Xunit;

namespace arinc429.Tests
{
    /// <summary>The VT429 statistics as the receiving side fills them from received words.</summary>
    public class VT429StatsTests
    {
        /// <summary>
        /// Packs a label and data, with zero SDI and SSM, into a full word with its parity bit set,
        /// so unaltered words arrive with valid parity.
        /// </summary>
        private static uint Word(string label, uint data)
        {
            var a = new ARINC429 { Label = label };
            a.IData = data;
            return a.GetArinc429();
        }

        private static void Receive(AccessDeviceBase device, byte code, uint word) =>
            device.Dispatch(new byte[] { code, (byte)(word >> 24), (byte)(word >> 16), (byte)(word >> 8), (byte)word });

        [Fact]
        public void WordsFillHistoryFilterAndFaultCounts()
        {
            var device = new AccessDeviceBase();
            // Filter label 203 on channel 1 with data bits 11-14 equal to 0x5.
            ReceiverFilter.Mode = eFilterMode.Filter;
            ReceiverFilter.Channel = eChannels.Channel1;
            // ANDing with 0x1FFFFFFF drops SSM and parity from the reference word; the mask
            // compares only the label byte and data bits 11 to 14.
            ReceiverFilter.DWord = Word("203", 0x5) & 0x1FFFFFFF;
            ReceiverFilter.Mask = (0xFL << 10) | 0xFF;
            try
            {
                // 0x15 differs from 0x5 only above the mask, so it passes. Code 0x0D lands in
                // channel 1 and 0x2D in channel 2.
                Receive(device, 0x0D, Word("203", 0x15));                // matches
                Receive(device, 0x0D, Word("203", 0x6));                 // data differs under the mask
                Receive(device, 0x0D, Word("206", 0x5) ^ 0x80000000);    // parity broken
                Receive(device, 0x2D, Word("203", 0x5));                 // channel 2: other statistics

                // History keeps all three channel-1 words, including the bad one, and labels 203
                // and 206 were both seen.
                STATS ch1 = device.STATSChannel[0];
                Assert.Equal(3, ch1.NumOfWordsInHistoryFIFO);
                Assert.Equal(1, ch1.NumOfWordsInFilterFIFO);
                Assert.Equal(0x15u, ch1.FIFOFilter[0].IData);
                Assert.Equal(1, ch1.NumOfWordsWithParityFaults);
                Assert.Equal(2, ch1.Labels.Count);
                Assert.Equal("PARITY", ch1.FIFOHistory[2].Status);
                Assert.Equal(1, device.STATSChannel[1].NumOfWordsInHistoryFIFO);
                Assert.Equal(0, device.STATSChannel[1].NumOfWordsInFilterFIFO);

                // A reset empties the channel's FIFOs and their counts when it is asked for.
                ch1.HistoryReset = true;
                ch1.FilterReset = true;
                Assert.Empty(ch1.FIFOHistory);
                Assert.Equal(0, ch1.NumOfWordsInHistoryFIFO);
                Assert.Equal(0, ch1.NumOfWordsInFilterFIFO);
                Assert.True(ch1.ClearHistoryFIFO);
                Assert.True(ch1.ClearFilterFIFO);
                // The test expects this 0x1D word to count in channel 1 and channel 1's receive
                // speed to read LO.
                Receive(device, 0x1D, Word("210", 0x1));
                Assert.Equal(1, ch1.NumOfWordsInHistoryFIFO);
                Assert.Equal(eFreqMode.LO, Setting.RX1Speed);
            }
            finally
            {
                ReceiverFilter.Mode = eFilterMode.None;
            }
        }

        [Fact]
        public void FilterTakesWordsByItsLabelParityAndTrigger()
        {
            var device = new AccessDeviceBase();
            STATS ch1 = device.STATSChannel[0];
            // As Filter Setup sets it: a label chosen, no mask typed.
            ReceiverFilter.Mode = eFilterMode.Filter;
            ReceiverFilter.Channel = eChannels.Channel1;
            // A zero mask with a label set filters on the label alone, so the 206 word is dropped.
            ReceiverFilter.Mask = 0;
            ReceiverFilter.Label = "203";
            ReceiverFilter.DWord = Word("203", 0) & 0x1FFFFFFF;
            try
            {
                Receive(device, 0x0D, Word("206", 0x5));
                Receive(device, 0x0D, Word("203", 0x5));
                Assert.Equal(0x5u, Assert.Single(ch1.FIFOFilter).IData);

                // Only the parity chosen passes.
                ReceiverFilter.Parity = eParity.EVEN;
                // Packed words have odd parity, so with EVEN chosen 0x6 is refused; the 0x7 word,
                // made even by its flipped top bit, is kept.
                Receive(device, 0x0D, Word("203", 0x6));
                Receive(device, 0x0D, Word("203", 0x7) ^ 0x80000000);
                Assert.Equal(0x7u, ch1.FIFOFilter[1].IData);
                ReceiverFilter.Parity = eParity.ODD;

                // TRIGGER: nothing is taken before the first word that matches the trigger.
                ch1.FilterReset = true;
                ReceiverFilter.Mode = eFilterMode.Trigger;
                TriggerFilter.Mask = 0;
                TriggerFilter.Label = "206";
                TriggerFilter.DWord = Word("206", 0) & 0x1FFFFFFF;
                // Only 0x3, after the 206 trigger word, reaches the filter FIFO; neither 0x1 nor
                // the trigger word is stored.
                Receive(device, 0x0D, Word("203", 0x1));
                Receive(device, 0x0D, Word("206", 0x2));
                Receive(device, 0x0D, Word("203", 0x3));
                Assert.Equal(0x3u, Assert.Single(ch1.FIFOFilter).IData);
            }
            finally
            {
                ReceiverFilter.Mode = eFilterMode.None;
                ReceiverFilter.Parity = eParity.ODD;
            }
        }
    }
}
