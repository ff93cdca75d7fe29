using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace arinc
{
    public partial class LabelCollection : ICollection
    {
        ///<summary>Search the LabelCollection for a specific Label/EquipmentID</summary>
        ///<list type="bullet">
        ///<listheader>Returns one of this data:</listheader>
        ///<item>The Parameter value for the specified ID/EquipmentID</item>
        ///<item>Null if it is not there.</item>
        ///</list>
        ///<remarks>This does not return the Label object.  It returns the Label Parameter property.</remarks>
        public Parameter FindParameter(ushort label, eEquipement eqptid)
        {
            // The list is searched twice with the same predicate. When several labels share a
            // value and equipment id, the first one in list order wins. The method throws if the
            // list was never assigned, and it returns null both for a missing match and for a
            // match whose Parameter is null.
            return _lLabels.Exists(l => l.Value == label && l.EqptId == eqptid) ? _lLabels.Find(l => l.Value == label && l.EqptId == eqptid).Parameter : null;
        }

        void ICollection.CopyTo(Array myArr, int index) { ((ICollection)_lLabels).CopyTo(myArr, index); }
        IEnumerator IEnumerable.GetEnumerator() { return (IEnumerator)(new Enumerator(_lLabels)); }

        bool ICollection.IsSynchronized => false;
        /// <summary>
        /// Locking on the collection itself is the sync convention here; nothing in this file takes
        /// that lock.
        /// </summary>
        object ICollection.SyncRoot => this;

        /// <summary>
        /// Ct is never set within this file, so Count reports it independently of how many labels
        /// the list actually holds.
        /// </summary>
        int ICollection.Count => Ct;

        //XML Serialization uses the folder of the entry assembly.
        public void SendToXML()
        {
            // The file sits next to the entry assembly, so GetEntryAssembly must not return null
            // and the folder must be writable. An existing labels.xml is overwritten.
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "labels.xml");
            
            //remove the extra namespace definitions
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces(new XmlQualifiedName[] {
                XmlQualifiedName.Empty
                });
            XmlSerializer xsIn = new XmlSerializer(typeof(List<Label>));
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };

            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                // The empty namespace pair keeps the xsi and xsd declarations off the root
                // element.
                xsIn.Serialize(writer, _lLabels, ns);
            }
        }

        /// <summary>
        /// Returns a new list read from labels.xml; the collection's own list is left unchanged. A
        /// missing file or malformed XML throws.
        /// </summary>
        public List<Label> GetLabelCollection()
        {
            //Returns a List of Labels.
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "labels.xml");
            XmlSerializer xsIn = new XmlSerializer(typeof(List<Label>));
            using (XmlReader reader = XmlReader.Create(path))
            {
                // If the root is not a list of Label, the cast yields null rather than throwing.
                return xsIn.Deserialize(reader) as List<Label>;
            }
        }
    }

    //Enumerator to support foreach statement.
    //Enumeration Reference https://learn.microsoft.com/en-us/dotnet/api/system.collections.ienumerator?view=net-7.0
    public class Enumerator : IEnumerator
    {
        private int Cursor ;

        ///<param name="_lLabels"/> List of Label objects.
        private List<Label> _lLabels = new List<Label>();

        public Enumerator (List<Label> labels)
        {
            _lLabels = labels;
            Cursor = -1;
        }
        
        void IEnumerator.Reset() { Cursor = -1; }
        bool IEnumerator.MoveNext()
        {
            // The cursor stops at Count, so calls after the end keep returning false instead of
            // running past it. The list is read live, so items added or removed during enumeration
            // shift what is returned.
            if (Cursor < _lLabels.Count) Cursor++;
            return (!(Cursor == _lLabels.Count));
        }
        object IEnumerator.Current
        {
            get
            {
                // Before the first MoveNext or after the last one there is no current item, as
                // IEnumerator requires.
                if (Cursor < 0 || Cursor == _lLabels.Count) throw new InvalidOperationException();
                return (_lLabels[Cursor]);
            }
        }
    }
    //Equipment Collection does not have all the equipment
    //http://www.skybrary.aero/index.php/ARINC_Equipment_Identifiers
    public enum eEquipement
    {
        /// <summary>
        /// Members take implicit sequential values, so their order fixes the numbers. Inserting or
        /// reordering members changes the stored value of any EqptId, since XmlSerializer writes
        /// enums by member name and older files keep naming members that still exist.
        /// </summary>
        E000,
        E03A, E001, E03B, E002, E03C, E003, E03D, E004, E03E, E005, E03F, E006, E040, E007, E041,
        E008, E042, E009, E043, E00A, E044, E00B, E045, E00C, E046, E00D, E047, E00E, E048, E00F,
        E049, E010, E04A, E011, E04B, E012, E04C, E013, E04D, E014, E04E, E015, E04F, E016, E050,
        E017, E051, E018, E052, E019, E053, E01A, E054, E01B, E055, E01C, E056, E01D, E057, E01E,
        E058, E01F, E059, E020, E05A, E021, E05B, E022, E05C, E023, E05D, E024, E05E, E025, E05F,
        E026, E060, E027, E061, E062, E029, E063, E02A, E064, E02B, E065, E02C, E066, E02D, E067,
        E02E, E068, E02F, E069, E030, E06A, E031, E06B, E032, E06C, E033, E06D, E034, E06E, E035,
        E06F, E036, E070, E037, E071, E038, E072, E039, E073, E074, E0B0, E075, E0B1, E076, E0B2,
        E077, E0B3, E079, E0B4, E07A, E0B5, E07B, E0B6, E07C, E0B7, E07D, E0B8, E07E, E0B9, E07F,
        E0BA, E080, E0BB, E081, E082, E0BC, E083, E0BD, E084, E0BE, E085, E0BF, E086, E0C0, E087,
        E0C1, E088, E0C2, E089, E0C3, E08A, E0C4, E08B, E0C5, E08C, E0C6, E08D, E0C7, E08E, E0C8,
        E08F, E0C9, E090, E0CA, E091, E0CB, E093, E0CC, E094, E0CD, E095, E0CE, E096, E0CF, E097,
        E0D0, E098, E0D1, E099, E0D2, E09A, E0D3, E09B, E0D4, E09C, E0D5, E09D, E0D6, E09E, E0D7,
        E09F, E0D8, E0A0, E0D9, E0A1, E0DA, E0A2, E0DB, E0A3, E0DC, E0A4, E0DD, E0A5, E0DE, E0A6,
        E0DF, E0A7, E0E0, E0A8, E0E1, E0A9, E0E2, E0AA, E0E3, E0AB, E0E4, E0AC, E0E5, E0AD, E0E6,
        E0AE, E0E7, E0AF, E0E8, E0E9, E123, E0EA, E124, E0EB, E125, E0EC, E126, E0ED, E127, E0EE,
        E128, E0EF, E129, E0F0, E12A, E0F1, E12B, E0F2, E12C, E0F3, E12D, E0F4, E12E, E0F5, E12F,
        E0F6, E130, E0F7, E131, E0F8, E132, E0F9, E133, E0FA, E134, E0FB, E135, E0FC, E136, E0FD,
        E137, E0FE, E138, E0FF, E139, E100, E13A, E101, E13B, E102, E13C, E103, E13D, E104, E13E,
        E105, E13F, E106, E140, E107, E141, E108, E142, E109, E143, E10A, E144, E10B, E145, E10C,
        E146, E10D, E147, E10E, E148, E10F, E149, E110, E14A, E111, E14B, E112, E14C, E113, E14D,
        E114, E14E, E115, E14F, E116, E150, E117, E151, E118, E152, E119, E153, E11A, E154, E11B,
        E155, E11C, E156, E11D, E157, E11E, E158, E11F, E159, E120, E15A, E121, E15B, E122, E15C,
        E15D, E19F, E15E, E1E2, E15F, E200, E160, E201, E161, E202, E162, E203, E163, E204, E164,
        E205, E165, E206, E166, E207, E167, E168, E169, E16A, E16B, E16C, E241, E16D, E16E, E16F,
        E170, E171, E172, E173, E341, E174, E175, E176, E177, E178, E179, E17A, E17B, E17C, E17D,
        E17E, E17F, E180, E181, E182, E183, E184, E185, E186, E187, E188, E189, E18A, E18B, E18C,
        E18D, E18E, E18F, EFFF
    }

    //Equipment Collection does not have all the equipment
    //http://www.skybrary.aero/index.php/ARINC_Equipment_Identifiers
    public class Equipment
    {
        public eEquipement Id { get; set; }
        ///<param name="Name"/> Naming Convention to use an Enum in a List.
        ///https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/operators/nameof
        ///https://learn.microsoft.com/en-us/dotnet/api/system.enum.getname?view=net-7.0
        public string Name { get; set; }

        public string Description { get; set; }
    }

    public class Label
    {
        public ushort Value { get; set; }

        ///<remarks>Label value as a three digit string.</remarks>
        public string Name => Value.ToString("D3");

        public eEquipement EqptId { get; set; }
        public bool Default { get; set; }
        public Parameter Parameter { get; set; }
    }

    //Radaptive limits for the range of a parameter scale.
    public class Range
    {
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public enum eDataType
    {
        BCD,
        BNR,
        DISC
    };

    public class Parameter
    {
        public eDataType Data { get; set; }
        public bool CoarceToRange { get; set; }
        public Range Scale { get; set; }
        public byte Padding { get; set; }

        ///<remarks>16 / 1BCD = "23.7":3.1;3.2 OR 23.7:BCD:3.1:3.2</remarks>
        public string Name { get; set; } = string.Empty;
        public string Units { get; set; } = string.Empty;
        public byte? SigBits { get; set; } = 0;
        public double? Resolution { get; set; } = 1;

        ///<remarks>'000.00' display string</remarks>
        public byte WholeNumberPartDigits { get; set; } = 3;
        public byte DecimalPartDigits { get; set; } = 2;

        /// <summary>
        /// Dereferences Scale, so a Parameter with no Range assigned throws here. Null bounds,
        /// SigBits or Resolution print as empty text.
        /// </summary>
        public string Detail => Name + Environment.NewLine + "Range(Scale) = " + Scale.Minimum.ToString() +
                " to " + Scale.Maximum.ToString() + Environment.NewLine +
                "Sig Bits = " + SigBits + " Resolution = " + Resolution;

        /// <summary>
        /// Full scale divided by 2 to the power of SigBits: a maximum of 512 with 10 bits gives 0.5
        /// per count. A null SigBits throws, a null Scale throws, a null Maximum yields null, and
        /// the default of 0 bits returns the maximum itself.
        /// </summary>
        public double? RealResolution => (Scale.Maximum / Math.Pow(2, SigBits.Value));

        public string FormatString()
        {
            //Return a string that fits this parameter
            return new string('0', WholeNumberPartDigits) + (DecimalPartDigits > 0 ? "." + new string('0', DecimalPartDigits) : "");
        }

        //Max value of a BCD in eng units.
        //this is also the max Label data represented as a BCD.
        public double MaximunBCDvalue()
        {
            double reslt = 0;
            //fill arSscale with 9's
            string arStrscale = new string('9', WholeNumberPartDigits) +
                (DecimalPartDigits > 0 ? "." + new string('9', DecimalPartDigits) : "");
            //arstrScale has a max of 710.99 1BCD:1BCD:3.1:2.2
            if (arStrscale.Length > 0 && arStrscale.Length >= 5) arStrscale = "7" + arStrscale.Substring(1);

            // Digits are 9s except the first, which becomes 7 once the string is 5 or more
            // characters. With the default 3 and 2 digits, "999.99" becomes "799.99"; with 1 and 0
            // the result is 9. A zero whole-part count with decimals gives ".99", which parses to
            // 0.99. Parsing uses the invariant culture, so the '.' is always the decimal point, and
            // an unparsed string returns 0.
            return (double.TryParse(arStrscale, NumberStyles.Float, CultureInfo.InvariantCulture, out reslt)) ? reslt : 0;
        }

    }
}
