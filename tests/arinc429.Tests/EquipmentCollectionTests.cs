using arinc;
using Xunit;

namespace arinc429.Tests
{
    public class EquipmentCollectionTests
    {
        [Fact]
        public void ShippedTableFindsKnownCodeAndFallsBackForUnknown()
        {
            var equipments = new EquipmentCollection();

            Assert.Equal("Radio Altimeter", equipments.FindEquipment("007").Description);
            // Substring match in list order: "3A" is found as "03A", the first Name holding it.
            Assert.Equal(eEquipement.E03A, equipments.FindEquipment("3A").Id);
            Equipment unknown = equipments.FindEquipment("XYZ");
            Assert.Equal(eEquipement.EFFF, unknown.Id);
            Assert.Equal("Not used", unknown.Description);
        }
    }
}
