/*
 * xUnit tests that feed AccessDeviceBase.Dispatch byte chunks as they might arrive from a link and
 * check the decoded results in the static Setting values and in the device's collections. Every
 * test makes a new device. Setting is static, so tests reset the values they check first. Test
 * parallelization is turned off for the whole assembly so tests cannot disturb each other through
 * that shared state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using arinc429.Helpers;
using arinc429.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace arinc429.Tests
{
    /// <summary>The receiving side of App.DevAccess: replies cut into frames from arbitrary chunks.</summary>
    public class AccessDeviceBaseTests
    {
        /// <summary>
        /// Each chunk is dispatched on its own, so a frame split across chunks must be reassembled
        /// by the device.
        /// </summary>
        private static void Feed(AccessDeviceBase device, params byte[][] chunks)
        {
            foreach (byte[] chunk in chunks) device.Dispatch(chunk);
        }

        [Fact]
        public void VersionReplySplitAcrossChunksSetsVersionsThenAck()
        {
            var device = new AccessDeviceBase();
            // Cleared first because Setting is shared by all tests.
            Setting.ACKMode = false;

            // Garbage before the frame is dropped until a known code starts one.
            Feed(device, new byte[] { 0xEE, 0x0F, 1 }, new byte[] { 2, 3 });
            // After four of the frame's five bytes nothing is applied; the version is set only
            // once the last byte arrives.
            Assert.False(Setting.ACKMode);
            Feed(device, new byte[] { 4 });

            Assert.True(Setting.ACKMode);
            Assert.Equal("01.02", Setting.HardwareVersion);
            Assert.Equal("03.04", Setting.FirmwareVersion);
        }

        [Fact]
        public async Task MemoryReadLandsInFPGAMemoryWithItsAck()
        {
            var device = new AccessDeviceBase();
            Setting.ACKFPGAMemory = false;
            Setting.ACKFPGACommand = 0;
            // The last four bytes are the value most significant first: 0x3039 is 48 × 256 + 57 =
            // 12345.
            byte[] frame = { 0x1F, 0x80, 0x00, (byte)eFPGAMapMemory.SerialNumber, 0x00, 0x00, 0x30, 0x39 };

            Feed(device, frame.Take(5).ToArray(), frame.Skip(5).ToArray());

            Assert.Equal(12345, Setting.FPGAMemory[(int)eFPGAMapMemory.SerialNumber].Content);
            Assert.True(Setting.ACKFPGAMemory);
            Assert.Equal(0x80, Setting.ACKFPGACommand);
            // The checksum is the sum of all eight frame bytes cut to one byte.
            Assert.Equal((byte)frame.Sum(b => b), Setting.ReceiveCheckSumFPGAMemory);
            Assert.True(await Setting.WasFPGAMemoryAddressReceived(0x80));
            Assert.False(await Setting.WasFPGAMemoryAddressReceived(0x70));
        }

        [Fact]
        public void ScopeCaptureIsRaisedAsSamplesInVolts()
        {
            var device = new AccessDeviceBase();
            double[] received = null;
            // The samples come as the event's sender.
            device.EventScopeCollectionOnChanged += (sender, e) => received = (double[])sender;

            // Three 10-bit samples: the offset count 512 is 0 V.
            Feed(device, new byte[] { 0x0E, 0x00, 0x03, 0x02 }, new byte[] { 0x00, 0x03, 0xFF, 0x00, 0x00 });

            Assert.NotNull(received);
            Assert.Equal(3, received.Length);
            Assert.Equal(0.0, received[0], 6);
            Assert.True(received[1] > 0 && received[2] < 0);
            Assert.Equal(received, device.ScopeCollection);
        }

        [Fact]
        public void ReceivedWordLandsInCDARINC429WithItsChannel()
        {
            var device = new AccessDeviceBase();
            var a = new ARINC429 { Label = "203", SDI = "01", SSM = "11" };
            a.IData = 0x1234;
            // The word is built from a model, so the decoded fields can be compared with known
            // values.
            uint word = a.GetArinc429();

            // Code 0x2D: channel 2 at high speed.
            Feed(device, new byte[] { 0x2D, (byte)(word >> 24) }, new byte[] { (byte)(word >> 16), (byte)(word >> 8), (byte)word });

            ARINC429 row = Assert.Single(device.CDARINC429.Values);
            Assert.Equal("203", row.Label);
            Assert.Equal("2", row.Channel);
            Assert.Equal("01", row.SDI);
            Assert.Equal(0x1234u, row.IData);
            Assert.Equal(eFreqMode.HI, Setting.RX2Speed);
            // STATSChannel is indexed from 0, so channel 2 is at index 1.
            Assert.Equal(1, device.STATSChannel[1].NumOfWordsInHistoryFIFO);

            // With NoParsing set, a received word adds no row.
            device.NoParsing = true;
            device.CDARINC429.Clear();
            Feed(device, new byte[] { 0x0D, (byte)(word >> 24), (byte)(word >> 16), (byte)(word >> 8), (byte)word });
            Assert.Empty(device.CDARINC429);
        }

        [Fact]
        public async Task SdiIsPartOfTheRowKeyOnlyWhereItIsCaptured()
        {
            var device = new AccessDeviceBase();
            // Sends the code and the 32-bit word, most significant byte first, as one chunk.
            void Receive(byte code, string sdi)
            {
                uint word = new ARINC429 { Label = "203", SDI = sdi }.GetArinc429();
                device.Dispatch(new byte[] { code, (byte)(word >> 24), (byte)(word >> 16), (byte)(word >> 8), (byte)word });
            }

            // Capture by label: one row per label and channel, the last SDI received.
            Receive(0x0D, "01");
            Receive(0x0D, "10");
            Assert.Equal("10", Assert.Single(device.CDARINC429.Values).SDI);

            // Label and SDI on channel 1: a row per SDI there, one per label on channel 2.
            await device.WriteAsync(Message.SetRxCaptureLabel(1));
            Receive(0x0D, "01");
            Receive(0x0D, "10");
            Receive(0x2D, "01");
            Receive(0x2D, "10");
            Assert.Equal(2, device.CDARINC429.Values.Count(row => row.Channel == "1"));
            Assert.Equal("10", Assert.Single(device.CDARINC429.Values, row => row.Channel == "2").SDI);

            // Back to label capture: channel 1's rows keyed by SDI go, channel 2's row stays.
            await device.WriteAsync(Message.SetRxCaptureLabel(0));
            Assert.Equal("2", Assert.Single(device.CDARINC429.Values).Channel);
        }

        [Fact]
        public async Task WriteWithNothingConnectedWritesNothing()
        {
            // WriteAsync gives the number of bytes written, which is 0 with no link.
            Assert.Equal(0, await new AccessDeviceBase().WriteAsync(Message.GetVersion()));
        }
    }
}
