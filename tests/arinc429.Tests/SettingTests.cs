using System.Linq;
using arinc429.Helpers;
using arinc429.Models;
using Xunit;

namespace arinc429.Tests
{
    public class SettingTests
    {
        [Fact]
        public void ErasedProductKeyWordsGiveNoAddIns()
        {
            var device = new AccessDeviceBase();
            // Erased flash reads back as 0xFFFFFFFF in each of the five key words.
            for (int slot = (int)eFPGAMapMemory.ProductKey1; slot <= (int)eFPGAMapMemory.ProductKey5; slot++)
                device.Dispatch(new byte[] { 0x1F, 0x80, 0x00, (byte)slot, 0xFF, 0xFF, 0xFF, 0xFF });

            Assert.Equal("FFFFF-FFFFF-FFFFF-FFFFF-FFFFF", Setting.ProductKey);
            Assert.False(Setting.IsVT429Included);
            Assert.False(Setting.IsDT400HIncluded);
            Assert.False(Setting.IsEngUnitsIncluded);
            Assert.False(Setting.IsSimulationIncluded);
        }
        /// <summary>The memory as HomePage leaves it when the unit answers no read: every slot -1.</summary>
        private static void EraseMemory()
        {
            for (int slot = 0; slot < Setting.FPGAMemory.Length; slot++)
                Setting.FPGAMemory[slot] = new FPGAMem(-1, slot);
        }

        [Fact]
        public void PulseShapesRunFromNullLevelToTheirLevelAndBack()
        {
            EraseMemory();
            Setting.TXSpeed = eFreqMode.LO;
            Setting.LowSpeedFreq = 12.5;
            Setting.DutyCycle = 50;
            Setting.HighVoltage = 10;
            Setting.LowVoltage = -10;
            Setting.NullLevel = 0;
            int points = Setting.NumberOfPoints;

            int[] high = Setting.GetPulse(ePulseLevel.High, points);
            int[] low = Setting.GetPulse(ePulseLevel.Low, points);

            Assert.Equal(128, points);
            Assert.Equal(512, high[0]);
            Assert.Equal(512, high[points - 1]);
            Assert.Equal(770, high[points / 2]);
            Assert.Equal(254, low[points / 2]);
            // The rise is a smooth ramp: no step is larger than the rise's share of the swing.
            Assert.All(Enumerable.Range(1, points - 1), i => Assert.True(System.Math.Abs(high[i] - high[i - 1]) < 40));
        }

        [Fact]
        public void ThresholdsAreCountsAroundTheMidScale()
        {
            EraseMemory();
            Assert.Equal(609, Setting.Thresholds(3.8));
            Assert.Equal(415, Setting.Thresholds(-3.8));
            Setting.NullToOne = 3.2;
            Assert.Equal(594, Setting.GetNulltoOne());
            Assert.Equal(new byte[] { 0x05, 0x02, 0x52 }, Message.SetNullToOne(Setting.GetNulltoOne()));
        }

        [Fact]
        public void MemoryWordsHoldTheSettingsAndScaleBack()
        {
            EraseMemory();
            Setting.HighVoltage = 9.5;
            Setting.HighSpeedFreq = 50;
            Setting.DutyCycle = 40;
            Setting.UpdateFPGAMemoryContent();

            Assert.Equal(9500, Setting.FPGAMemory[(int)eFPGAMapMemory.PulseHighLevel].Content);
            Assert.Equal(50000, Setting.FPGAMemory[(int)eFPGAMapMemory.HighSpeedFreq].Content);
            Assert.Equal(40, Setting.FPGAMemory[(int)eFPGAMapMemory.DutyCycle].Content);
            Assert.Equal(9.5, Setting.FPGAMemory[(int)eFPGAMapMemory.PulseHighLevel].Value);
            Assert.Equal(50, Setting.FPGAMemory[(int)eFPGAMapMemory.HighSpeedFreq].Value);

            // A word the unit reports wins over the cached value.
            new AccessDeviceBase().Dispatch(new byte[] { 0x1F, 0x80, 0x00, (byte)eFPGAMapMemory.PulseHighLevel, 0x00, 0x00, 0x1F, 0x40 });
            Assert.Equal(8.0, Setting.HighVoltage);
        }

        [Fact]
        public void OutputModeBytesCarryTheEnablesAndSpeeds()
        {
            EraseMemory();
            Setting.Master = true;
            Setting.RX1OnOff = true;
            Setting.TXOnOff = true;
            Setting.RX1Mode = eReceiverMode.Listening;
            Setting.TXSpeed = eFreqMode.HI;
            Setting.OneFullLoad = e429Load.FullLoad;
            Assert.Equal(2 | 4 | 8 | 16 | 32 | 128, Setting.Get429OutputMode());

            Setting.Master = false;
            Setting.LevelShifting = true;
            Setting.RX1OnOff = false;
            Setting.TXOnOff = false;
            Setting.RX1Mode = eReceiverMode.Scope;
            Setting.TXSpeed = eFreqMode.LO;
            Setting.OneFullLoad = e429Load.OneLoad;
            Assert.Equal(1, Setting.Get429OutputMode());

            Setting.RX2OnOff = true;
            Setting.RX2Mode = eReceiverMode.Listening;
            Setting.TX2OnOff = false;
            Setting.TX2Speed = eFreqMode.HI;
            Assert.Equal(1 | 2 | 32, Setting.GetRx2OutputMode());
        }

        [Fact]
        public void MemoryWriteFrameIsEchoedWithItsChecksum()
        {
            // As the Programming and Product key windows build a write: bit 16 of the address
            // rides in the command byte.
            int address = 0x1_2345, content = unchecked((int)0xCAFE0001);
            byte[] data = { 0x1F, (byte)(0x70 | ((address >> 16) & 1)), (byte)(address >> 8), (byte)address,
                            (byte)(content >> 24), (byte)(content >> 16), (byte)(content >> 8), (byte)content };
            Assert.Equal(new byte[] { 0x1F, 0x71, 0x23, 0x45, 0xCA, 0xFE, 0x00, 0x01 }, data);
            Assert.Equal(new byte[] { 0x1F, 0xF0, 0, 0, 0, 0, 0, 0 }, Message.SetFPGAMemory(eFPGAMemoryFunction.ResetUFMCFM, new byte[6]));

            Setting.ACKFPGAMemory = false;
            Setting.SendCheckSumFPGAMemory = (byte)(data.Select(x => (int)x).Sum() & 0xFF);
            Setting.ReceiveCheckSumFPGAMemory = 0;
            new AccessDeviceBase().Dispatch(data);

            Assert.True(Setting.WasFPGSMemoryWritten().Result);
            Assert.Equal(Setting.SendCheckSumFPGAMemory, Setting.ReceiveCheckSumFPGAMemory);
            Assert.True(Setting.WasFPGAMemoryAddressReceived((byte)eFPGAMemoryFunction.ProgramUFMCFM).Result);
        }
    }
}
