/*
 * Formats one row, label 203 set to 1000 ft, in each DataFormat through the local Text helper,
 * which switches DataFormat and then calls GetFormattedData.
 */
using arinc;
using arinc429.Helpers;
using arinc429.Models;
using Xunit;

namespace arinc429.Tests
{
    public class DT400HTests
    {
        [Fact]
        public void RowTextFollowsTheFormatTheReceiverViewOffers()
        {
            var row = new ARINC429 { Label = "203" };
            row.EngParameter = new LabelCollection().FindParameter(203, eEquipement.E006);
            row.EngData = "1000";   // 1000 ft: data bits 15, 17 to 21

            string Text(eDT400HDataFormat format)
            {
                row.DataFormat = Enumeratives.GetDataFormat(format);
                return row.GetFormattedData();
            }

            Assert.Equal("001000", Text(eDT400HDataFormat.Engineering));
            // IData is 0x7D0, as Bin19M shows. Hex19M is that value shifted up one (0xFA0), Hex19L
            // is the 19 bits reversed and then shifted up one (0xBE00), and Hex32 is the whole
            // word ending in label C1.
            Assert.Equal("0BE00", Text(eDT400HDataFormat.Hex19L));
            Assert.Equal("00FA0", Text(eDT400HDataFormat.Hex19M));
            Assert.Equal("001F40C1", Text(eDT400HDataFormat.Hex32));
            Assert.Equal("007D0", Text(eDT400HDataFormat.Bin19M));
        }
    }
}
