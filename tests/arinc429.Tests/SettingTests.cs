/*
 * Exercises the static Setting state by feeding raw unit frames through AccessDeviceBase.Dispatch
 * and by setting its properties directly, then checking the values, memory words and message bytes
 * that result. All tests share one static Setting, so most begin with EraseMemory or set every
 * value they later assert, and do not rely on the order in which the tests run. Memory slots may
 * be null after one test replaces the whole array, which is why some reads go through
 * null-conditional access.
 */
using System.Linq;
using System.Threading.Tasks;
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
            // Dispatch on a fresh device is enough to update the static Setting; no connection is
            // opened.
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
            // A new FPGAMem goes into every slot, so slots left null by another test are filled
            // again.
            for (int slot = 0; slot < Setting.FPGAMemory.Length; slot++)
                Setting.FPGAMemory[slot] = new FPGAMem(-1, slot);
        }

        [Fact]
        public void PulseShapesRunFromNullLevelToTheirLevelAndBack()
        {
            // Before any unit is connected there is no calibration, and no shape.
            Setting.FPGAMemory = new FPGAMem[Setting.FPGAMemory.Length];
            // With every slot null, GetPulse yields 256 zeros whatever point count is passed.
            Assert.Equal(new int[256], Setting.GetPulse(ePulseLevel.High, Setting.NumberOfPoints));
            EraseMemory();
            Setting.TXSpeed = eFreqMode.LO;
            Setting.LowSpeedFreq = 12.5;
            Setting.DutyCycle = 50;
            Setting.HighVoltage = 10;
            Setting.LowVoltage = -10;
            Setting.NullLevel = 0;
            // The point count is read only after the speed and frequency are set, because it
            // depends on them. Here it is 128 at 12.5 kHz LO.
            int points = Setting.NumberOfPoints;

            int[] high = Setting.GetPulse(ePulseLevel.High, points);
            int[] low = Setting.GetPulse(ePulseLevel.Low, points);

            Assert.Equal(128, points);
            // 512 is the sample for the null level of 0 V. The ±10 V levels land symmetrically
            // around it: 770 is 512 + 258 and 254 is 512 − 258.
            Assert.Equal(512, high[0]);
            Assert.Equal(512, high[points - 1]);
            Assert.Equal(770, high[points / 2]);
            Assert.Equal(254, low[points / 2]);
            // The rise is a smooth ramp: no step is larger than the rise's share of the swing.
            Assert.All(Enumerable.Range(1, points - 1), i => Assert.True(System.Math.Abs(high[i] - high[i - 1]) < 40));

            // A duty cycle that leaves no room for the edges is not taken.
            Setting.DutyCycle = 90;
            // A duty cycle that is refused leaves the previous value of 50 in place.
            Assert.Equal(50, Setting.DutyCycle);
            // Nor a speed: 77 % fits at LO but not at HI.
            Setting.DutyCycle = 77;
            // The speed is checked against the current duty cycle, so HI is refused and TXSpeed
            // stays LO.
            Setting.TXSpeed = eFreqMode.HI;
            Assert.Equal(77, Setting.DutyCycle);
            Assert.Equal(eFreqMode.LO, Setting.TXSpeed);
        }

        [Fact]
        public void ThresholdsAreCountsAroundTheMidScale()
        {
            EraseMemory();
            Setting.NullToOne = 3.2;
            // The threshold count is the value passed into the message built on the next line, so
            // a change in GetNulltoOne shows up in both assertions.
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
            // Content stores volts and kHz times 1000 and the duty cycle as it is: 9.5 V gives
            // 9500 and 50 kHz gives 50000. Value scales back to the original units.
            Setting.UpdateFPGAMemoryContent();

            Assert.Equal(9500, Setting.FPGAMemory[(int)eFPGAMapMemory.PulseHighLevel].Content);
            Assert.Equal(50000, Setting.FPGAMemory[(int)eFPGAMapMemory.HighSpeedFreq].Content);
            Assert.Equal(40, Setting.FPGAMemory[(int)eFPGAMapMemory.DutyCycle].Content);
            Assert.Equal(9.5, Setting.FPGAMemory[(int)eFPGAMapMemory.PulseHighLevel].Value);
            Assert.Equal(50, Setting.FPGAMemory[(int)eFPGAMapMemory.HighSpeedFreq].Value);

            // A word the unit reports wins over the cached value.
            new AccessDeviceBase().Dispatch(new byte[] { 0x1F, 0x80, 0x00, (byte)eFPGAMapMemory.PulseHighLevel, 0x00, 0x00, 0x1F, 0x40 });
            // A read frame for a word replaces the cached memory content, and HighVoltage follows
            // it.
            Assert.Equal(8.0, Setting.HighVoltage);
        }

        [Fact]
        public void OutputModeBytesCarryTheEnablesAndSpeeds()
        {
            EraseMemory();
            Setting.DutyCycle = 50; // fits at both speeds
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
            // Reversing each setting from the first case clears every bit it had set. Only 1
            // remains, with level shifting on.
            Assert.Equal(1, Setting.Get429OutputMode());

            Setting.RX2OnOff = true;
            Setting.RX2Mode = eReceiverMode.Listening;
            Setting.TX2OnOff = false;
            Setting.TX2Speed = eFreqMode.HI;
            // The RX2 mask is built separately from the first mask and depends only on the RX2 and
            // TX2 settings.
            Assert.Equal(1 | 2 | 32, Setting.GetRx2OutputMode());
        }

        [Fact]
        public async Task MemoryWriteCountsOnlyWhenItsEchoCarriesTheChecksumSent()
        {
            // As the Programming, Settings and Product key pages write a word: bit 16 of the
            // address rides in the command byte.
            Assert.Equal(new byte[] { 0x1F, 0xF0, 0, 0, 0, 0, 0, 0 }, Message.SetFPGAMemory(eFPGAMemoryFunction.ResetUFMCFM, new byte[6]));
            // A null slot reads as -1, so the comparison holds whether or not the array was filled
            // by an earlier test.
            int before = Setting.FPGAMemory[(int)eFPGAMapMemory.ProductKey1]?.Content ?? -1;
            byte[] data = { 0x1F, 0x71, 0x00, (byte)eFPGAMapMemory.ProductKey1, 0xCA, 0xFE, 0x00, 0x01 };
            var device = new AccessDeviceBase();

            Setting.ACKFPGAMemory = false;
            // The expected checksum is the byte sum of the whole echo, cut to its low eight bits
            // by the cast.
            Setting.SendCheckSumFPGAMemory = (byte)data.Sum(b => b);
            device.Dispatch(data);
            Assert.True(await Setting.WasFPGSMemoryWritten());
            // The same echo also confirms that the programming address was received.
            Assert.True(await Setting.WasFPGAMemoryAddressReceived((byte)eFPGAMemoryFunction.ProgramUFMCFM));
            // Acknowledging a write leaves the cached memory word unchanged.
            Assert.Equal(before, Setting.FPGAMemory[(int)eFPGAMapMemory.ProductKey1]?.Content ?? -1);

            // An echo that carries another word is no word written, and the wait spins no more
            // once it gives up.
            Setting.ACKFPGAMemory = false;
            // Changing the last byte changes the sum, so the echo no longer matches the checksum
            // set before. ACKFPGAMemory is cleared again first so the earlier acknowledgement does
            // not count.
            data[7] = 0x02;
            device.Dispatch(data);
            Assert.False(await Setting.WasFPGSMemoryWritten());
            var cpu = System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime;
            await Task.Delay(500);
            // If less than 250 ms of CPU time is used over a 500 ms pause, no loop is still
            // polling after the wait returned false.
            Assert.True(System.Diagnostics.Process.GetCurrentProcess().TotalProcessorTime - cpu < System.TimeSpan.FromMilliseconds(250));
        }

        [Fact]
        public void SettingsKeepWhatTheUnitReportedUnlessTheUserChangesIt()
        {
            EraseMemory();
            Setting.TXSpeed = eFreqMode.LO;
            Setting.HighSpeedFreq = 100;
            Setting.Master = true;
            var device = new AccessDeviceBase();
            // The unit reports 110 kHz and slave mode.
            device.Dispatch(new byte[] { 0x1F, 0x80, 0x00, (byte)eFPGAMapMemory.HighSpeedFreq, 0x00, 0x01, 0xAD, 0xB0 });
            device.Dispatch(new byte[] { 0x1F, 0x80, 0x00, (byte)eFPGAMapMemory.ModeSlaveMaster, 0, 0, 0, 0 });

            // Assigning a value counts as a user change even when it equals the earlier one, so it
            // wins over the 110 kHz reported.
            Setting.HighSpeedFreq = 100;
            Setting.UpdateFPGAMemoryContent();

            Assert.Equal(100000, Setting.FPGAMemory[(int)eFPGAMapMemory.HighSpeedFreq].Content);
            // Master was set before the report and not after it, so the slave mode the unit
            // reported stands.
            Assert.False(Setting.Master);
            Assert.Equal(0, Setting.FPGAMemory[(int)eFPGAMapMemory.ModeSlaveMaster].Content);
        }
    }
}
