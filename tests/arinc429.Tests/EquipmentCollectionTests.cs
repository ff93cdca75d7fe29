using System.Collections;
using System.IO;
using System.Reflection;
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

        [Fact]
        public void SendToXmlWritesWhatGetEquipmentCollectionReadsBack()
        {
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "equipments.xml");
            string shipped = File.ReadAllText(path);
            try
            {
                var equipments = new EquipmentCollection();
                File.WriteAllText(path, "<ArrayOfEquipment />");
                equipments.SendToXML();

                var reloaded = equipments.GetEquipmentCollection();
                Assert.Equal(((ICollection)equipments).Count, reloaded.Count);
                Assert.Equal("Flight Control Computer", reloaded.Find(e => e.Id == eEquipement.E001).Description);
            }
            finally
            {
                File.WriteAllText(path, shipped);
            }
        }
    }
}
