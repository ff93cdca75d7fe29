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
    }
}
