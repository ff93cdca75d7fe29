/*
 * Tests the ARINC429 row model: packing fields into a 32-bit word, queuing that word as a transmit
 * frame, and unpacking it again. It also turns engineering text into BNR or BCD data bits, using
 * parameters that LabelCollection looks up by label and equipment. Further tests cover Hex19L
 * text, TransmitterFile loading, FindParameter misses and AccessFile's CSV reader.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using arinc;
using arinc429.Helpers;
using arinc429.Models;
using Xunit;

namespace arinc429.Tests
{
    /// <summary>The transmitter's and receiver's ARINC 429 words, and the engineering values in them.</summary>
    public class Arinc429WordTests
    {
        [Fact]
        public void QueuedRowPacksIntoTheWordTheReceiverUnpacks()
        {
            var row = new ARINC429 { Label = "203", SDI = "01", SSM = "11", Channel = "2", Index = 5, Rate = "100" };
            row.IData = 0x12345;
            uint word = row.GetArinc429();

            // Label 203 octal is 0x83 (1000 0011); reversed within the byte it becomes 1100 0001,
            // which is 0xC1.
            Assert.Equal(0xC1u, word & 0xFF);              // label 203 octal, bit order reversed
            Assert.Equal(1u, (word >> 8) & 0x3);           // SDI
            // The 19-bit data field sits above the 8 label bits and the 2 SDI bits, hence the
            // shift by 10.
            Assert.Equal(0x12345u, (word >> 10) & 0x7FFFF); // data bits 11 to 29
            Assert.Equal(3u, (word >> 29) & 0x3);          // SSM
            Assert.Equal(1, row.CalculateInclusiveParity(word)); // odd parity over all 32 bits

            // The expected frame puts the index 5 second, the 100 passed last as the big-endian
            // pair 0x00 0x64, and the word big-endian in the last four bytes.
            byte[] frame = Message.SendQueue429(row.Channel, (byte)row.Index, word, 100);
            Assert.Equal(new byte[] { 0x2B, 5, 0x00, 0x64, (byte)(word >> 24), (byte)(word >> 16), (byte)(word >> 8), (byte)word }, frame);

            // A fresh row filled from the raw word must give back the same text fields and must
            // pack to the identical word.
            var received = new ARINC429();
            received.GetArinc429(word);
            Assert.Equal("203", received.Label);
            Assert.Equal("01", received.SDI);
            Assert.Equal("11", received.SSM);
            Assert.Equal(0x12345u, received.IData);
            Assert.Equal("1", received.Parity);
            Assert.Equal(word, received.GetArinc429());

            // A cleared bit cell is refused; the bit and the word keep their value.
            row.Bit11 = "";
            Assert.Equal("0", row.Bit11);
            Assert.Equal(word, row.GetArinc429());
        }

        /// <summary>
        /// Attaches the parameter found for this label number and equipment before EngData is set,
        /// so that the setter can scale, clamp and reformat the text.
        /// </summary>
        private static ARINC429 Row(string label, ushort value, eEquipement equipment, string engdata)
        {
            var row = new ARINC429 { Label = label };
            row.EngParameter = new LabelCollection().FindParameter(value, equipment);
            row.EngData = engdata;
            return row;
        }

        [Fact]
        public void BnrLabelCarriesItsValueAndStaysInsideItsRange()
        {
            // Label 203, pressure altitude: 17 bits of 1 ft, full scale 131072 ft.
            Assert.Equal("001000", Row("203", 203, eEquipement.E006, "1000").EngData);
            Assert.Equal("-001000", Row("203", 203, eEquipement.E006, "-1000").EngData);
            Assert.Equal("131071", Row("203", 203, eEquipement.E006, "200000").EngData);
            Assert.Equal("-131072", Row("203", 203, eEquipement.E006, "-200000").EngData);
        }

        [Fact]
        public void BcdLabelCarriesItsDigitsAndStopsAtTheLargestBcdValue()
        {
            // Label 001, distance to go: five BCD digits of 0.1 NM.
            ARINC429 row = Row("001", 1, eEquipement.E002, "1234.5");
            Assert.Equal("1234.5", row.EngData);
            Assert.Equal(0x12345u, row.IData);
            Assert.Equal("0000.3", Row("001", 1, eEquipement.E002, "0.3").EngData);
            // The top digit only reaches 7, so 9000 clamps to 7999.9, IData 0x79999, and the row
            // is flagged OutOfRange.
            ARINC429 outside = Row("001", 1, eEquipement.E002, "9000");
            Assert.Equal("7999.9", outside.EngData);
            Assert.True(outside.OutOfRange);

            // A minus sign is dropped again when a positive value follows it.
            row.EngData = "-12.5";
            Assert.Equal("11", row.SSM);
            row.EngData = "12.5";
            Assert.Equal("00", row.SSM);
            Assert.Equal("0012.5", row.EngData);

            // The largest BCD value does not depend on the machine's decimal separator.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // es-ES uses a comma as its decimal separator. The culture is restored in finally so
            // later tests run under the original one.
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("es-ES");
                Assert.Equal(0x79999u, Row("001", 1, eEquipement.E002, "9000").IData);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Hex19LTextIsReadBit11First()
        {
            // Hex19L text is the 19 data bits reversed and shifted up one, so the leading 8 of
            // 80000 is bit 11, the lowest data bit, and IData becomes 1.
            var row = new ARINC429 { Label = "203" };
            row.Hex19LData = "80000";
            Assert.Equal(1u, row.IData);
            Assert.Equal("1", row.Bit11);
            Assert.Equal("80000", row.Hex19LData);
            // Hex19M text is IData shifted up one bit, so 00003 reads as 3 >> 1 = 1.
            row.Hex19MData = "00003";
            Assert.Equal(1u, row.IData);
        }

        [Fact]
        public void TransmitterFileGivesNoEngineeringParameter()
        {
            // A file saved with a parameter: what engineering units a row has is looked up, not read.
            const string file = "<Transmitter><ArrayOfARINC429><ARINC429><Label>203</Label>" +
                "<EngParameter><Name>Pressure Altitude</Name><Units>Feet</Units></EngParameter></ARINC429></ArrayOfARINC429></Transmitter>";

            var loaded = (TransmitterFile)new XmlSerializer(typeof(TransmitterFile)).Deserialize(new StringReader(file));

            Assert.Equal("203", Assert.Single(loaded.LARINC429).Label);
            Assert.Null(loaded.LARINC429[0].EngParameter);
        }

        [Fact]
        public void FindParameterNeedsBothLabelAndEquipment()
        {
            // Label 203 has a parameter under E006 but not under E002, and 377 has none under
            // E006; a miss on either half of the pair returns null.
            var labels = new LabelCollection();
            Assert.Null(labels.FindParameter(203, eEquipement.E002));
            Assert.Null(labels.FindParameter(377, eEquipement.E006));
        }

        [Fact]
        public async Task IntrudersAreReadFromCsv()
        {
            // The header line is not counted, and each later row becomes one intruder with signed
            // numeric coordinates and altitude.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllText(file, "Name,AA,Antenna,Latitude,Longitude,Altitude\nTFC1,A1,Top,41.5,2.25,12500\nTFC2,A2,Bottom,-3.5,-60.75,-200\n");
            try
            {
                var intruders = await AccessFile.ReadDataAsync(file);
                Assert.Equal(2, intruders.Count);
                Assert.Equal("TFC1", intruders[0].Name);
                Assert.Equal(12500, intruders[0].Altitude);
                Assert.Equal(-60.75, intruders[1].Longitude);
            }
            finally
            {
                // Deleted in finally so that a failed assert still leaves no temp file behind.
                File.Delete(file);
            }
        }
    }
}
