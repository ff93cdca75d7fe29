/*
 * Keeps a list of Equipment records and looks them up by name; each record pairs an eEquipement id
 * with a three-character Name and a text Description. The constructor fills the list by
 * deserializing equipments.xml from the entry assembly's folder. SendToXML writes the current list
 * back to that same path with the same serializer type, so what it writes is what the constructor
 * reads on the next load. AllEquipments builds a hard-coded list of the same record shape in
 * memory and returns it. FindEquipment matches names by substring and returns a fresh placeholder
 * record when nothing matches. The class also exposes the list through the non-generic ICollection
 * interface, which offers no way to add or remove items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace arinc
{
    /// <summary>
    /// The ICollection members are implemented explicitly, so Count, CopyTo, IsSynchronized and
    /// SyncRoot can only be reached after a cast to ICollection. Calling collection.Count on an
    /// EquipmentCollection variable does not compile. A foreach over the class still works, because
    /// the compiler falls back to the IEnumerable implementation. The only public operations are
    /// FindEquipment, SendToXML and GetEquipmentCollection.
    /// </summary>
    public class EquipmentCollection : ICollection
    {
        /// <summary>
        /// Holds the item count captured once in the constructor, and ICollection.Count returns it.
        /// Nothing in the class adds to or removes from _lEquipments afterwards, so it stays equal
        /// to the list's real count. Any code later added to mutate the list must update Ct as
        /// well, or Count will disagree with what CopyTo and enumeration actually see.
        /// </summary>
        private int Ct;
        /// <summary>
        /// The backing list that FindEquipment, CopyTo, the enumerator and SendToXML all read. The
        /// initializer's empty list exists only until the constructor body replaces it with the
        /// deserialized one. Because construction either completes that replacement or throws, a
        /// constructed object never keeps this initial empty list.
        /// </summary>
        private List<Equipment> _lEquipments = new List<Equipment>();

        /// <summary>
        /// Loading happens eagerly. Every new instance reads and parses the XML file once, and
        /// nothing is cached between instances, so two instances built at different times reflect
        /// the file as it was at each construction. If the file is missing, unreadable or not in
        /// the expected shape, the exception from GetEquipmentCollection propagates out of the
        /// constructor and no instance is created.
        /// </summary>
        public EquipmentCollection()
        {
            // A missing file throws FileNotFoundException from XmlReader.Create. XML that is
            // malformed, or whose root element does not match List<Equipment>, makes
            // XmlSerializer.Deserialize throw InvalidOperationException. Both surface here
            // unhandled, so callers that may run without the file must guard construction
            // themselves.
            _lEquipments = GetEquipmentCollection();
            // Snapshots the count right after loading, while the list is final. Reading Count from
            // the list again later would give the same value, since the list is never modified
            // after this point.
            Ct = _lEquipments.Count;
        }
        /// <summary>
        /// Returns a new in-memory list built from literal entries, one Add per record, in exactly
        /// the order written below. That order matters to anything that consumes the list
        /// positionally. FindEquipment returns the first match in list order. XmlSerializer writes
        /// elements in list order. The list is not sorted by code, so an item's position never
        /// equals its code. Each call allocates fresh Equipment objects, so results from two calls
        /// share no references.
        /// </summary>
        private IEnumerable<Equipment> AllEquipments()
        {
            // A local list rather than _lEquipments. Building it has no effect on the instance's
            // loaded data; only the caller decides what happens to the returned list.
            List<Equipment> _equipments = new List<Equipment>();
            // Each Name is the Id enum member's name with its leading E removed: E000 gives "000",
            // E03A gives "03A". A maintainer adding an entry should keep Id and Name in step this
            // way, because lookups go by Name while code that switches on the enum goes by Id.
            // Note the description here uses a capital U, "Not Used", while later placeholders use
            // "Not used", so comparisons against that text must ignore case.
            _equipments.Add(new Equipment { Id = eEquipement.E000, Name = "000", Description = "Not Used" });
            _equipments.Add(new Equipment { Id = eEquipement.E03A, Name = "03A", Description = "Propulsion Discrete Interface Unit" });

            // Entries are added in blocks of two, pairing a low code with a higher one: 000 with
            // 03A, 001 with 03B, and so on. The resulting list therefore interleaves two ascending
            // runs rather than following one sequence. Index 2 holds "001", not "002", so never
            // fetch an item by index and assume it matches a code.
            _equipments.Add(new Equipment { Id = eEquipement.E001, Name = "001", Description = "Flight Control Computer" });
            _equipments.Add(new Equipment { Id = eEquipement.E03B, Name = "03B", Description = "Autopilot Buffer Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E002, Name = "002", Description = "Flight Management Computer" });
            _equipments.Add(new Equipment { Id = eEquipement.E03C, Name = "03C", Description = "Tire Pressure Monitoring System" });

            _equipments.Add(new Equipment { Id = eEquipement.E003, Name = "003", Description = "Thrust Control Computer" });
            _equipments.Add(new Equipment { Id = eEquipement.E03D, Name = "03D", Description = "Airborne Vibration Monitor" });

            _equipments.Add(new Equipment { Id = eEquipement.E004, Name = "004", Description = "Inertial Reference System" });
            _equipments.Add(new Equipment { Id = eEquipement.E03E, Name = "03E", Description = "Center of Gravity Control Computer" });

            _equipments.Add(new Equipment { Id = eEquipement.E005, Name = "005", Description = "Attitude and Heading Ref. System" });
            _equipments.Add(new Equipment { Id = eEquipement.E03F, Name = "03F", Description = "Full Authority EEC-B" });

            _equipments.Add(new Equipment { Id = eEquipement.E006, Name = "006", Description = "Air Data System" });
            _equipments.Add(new Equipment { Id = eEquipement.E040, Name = "040", Description = "Cockpit Printer" });

            _equipments.Add(new Equipment { Id = eEquipement.E007, Name = "007", Description = "Radio Altimeter" });
            _equipments.Add(new Equipment { Id = eEquipement.E041, Name = "041", Description = "Satellite Data Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E008, Name = "008", Description = "Airborne Weather Radar" });
            // Placeholder codes still receive a real entry whose description reads "Not used". A
            // Name lookup for "042" in a list built this way finds this entry rather than reaching
            // FindEquipment's fallback. Callers can tell a placeholder entry from a fallback
            // result only by Id or Name, since both carry the same description text.
            _equipments.Add(new Equipment { Id = eEquipement.E042, Name = "042", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E009, Name = "009", Description = "Airborne DME" });
            _equipments.Add(new Equipment { Id = eEquipement.E043, Name = "043", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E00A, Name = "00A", Description = "FAC" });
            _equipments.Add(new Equipment { Id = eEquipement.E044, Name = "044", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E00B, Name = "00B", Description = "Global Positioning System" });
            _equipments.Add(new Equipment { Id = eEquipement.E045, Name = "045", Description = "Not used" });

            // Placeholder entries appear on either side of a pair. Here the lower code of the
            // block, "00C", is the placeholder and its partner "046" has a description, so being a
            // placeholder does not depend on position within a block.
            _equipments.Add(new Equipment { Id = eEquipement.E00C, Name = "00C", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E046, Name = "046", Description = "CTU" });

            _equipments.Add(new Equipment { Id = eEquipement.E00D, Name = "00D", Description = "AIDS Data Management Unit" });
            _equipments.Add(new Equipment { Id = eEquipement.E047, Name = "047", Description = "Digital Flight Data Recorder" });

            _equipments.Add(new Equipment { Id = eEquipement.E00E, Name = "00E", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E048, Name = "048", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E00F, Name = "00F", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E049, Name = "049", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E010, Name = "010", Description = "Airborne ILS Receiver" });
            _equipments.Add(new Equipment { Id = eEquipement.E04A, Name = "04A", Description = "Landing Gear Position Interface Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E011, Name = "011", Description = "Airborne VOR Receiver" });
            _equipments.Add(new Equipment { Id = eEquipement.E04B, Name = "04B", Description = "Main Electrical System Controller" });

            _equipments.Add(new Equipment { Id = eEquipement.E012, Name = "012", Description = "Airborne ADF System" });
            _equipments.Add(new Equipment { Id = eEquipement.E04C, Name = "04C", Description = "Emergency Electrical System Controller" });

            _equipments.Add(new Equipment { Id = eEquipement.E013, Name = "013", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E04D, Name = "04D", Description = "Fuel Qty. Indicating System" });

            _equipments.Add(new Equipment { Id = eEquipement.E014, Name = "014", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E04E, Name = "04E", Description = "Fuel Qty. Indicating System (747)" });

            _equipments.Add(new Equipment { Id = eEquipement.E015, Name = "015", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E04F, Name = "04F", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E016, Name = "016", Description = "Airborne VHF COM" });
            _equipments.Add(new Equipment { Id = eEquipement.E050, Name = "050", Description = "VDR (750)" });

            _equipments.Add(new Equipment { Id = eEquipement.E017, Name = "017", Description = "DEFDARS-AIDS" });
            _equipments.Add(new Equipment { Id = eEquipement.E051, Name = "051", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E018, Name = "018", Description = "ATC Transponder" });
            _equipments.Add(new Equipment { Id = eEquipement.E052, Name = "052", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E019, Name = "019", Description = "Airborne HF/SSB System" });
            _equipments.Add(new Equipment { Id = eEquipement.E053, Name = "053", Description = "HF Data Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E01A, Name = "01A", Description = "Electronic Supervisory Control" });
            _equipments.Add(new Equipment { Id = eEquipement.E054, Name = "054", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E01B, Name = "01B", Description = "Digital Slat/Flap Computer" });
            _equipments.Add(new Equipment { Id = eEquipement.E055, Name = "055", Description = "Multi-Mode Receiver (MMR)" });

            _equipments.Add(new Equipment { Id = eEquipement.E01C, Name = "01C", Description = "Engine Parameter Digitizer (Engine)" });
            _equipments.Add(new Equipment { Id = eEquipement.E056, Name = "056", Description = "GNSS Navigation Landing Unit (GNLU)" });

            _equipments.Add(new Equipment { Id = eEquipement.E01D, Name = "01D", Description = "A/P & F/D Mode Control Panel" });
            _equipments.Add(new Equipment { Id = eEquipement.E057, Name = "057", Description = "Cockpit Voice Recorder (CVR)" });

            _equipments.Add(new Equipment { Id = eEquipement.E01E, Name = "01E", Description = "Performance Data Computer (Boeing 737)" });
            _equipments.Add(new Equipment { Id = eEquipement.E058, Name = "058", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E01F, Name = "01F", Description = "Fuel Quantity Totalizer" });
            _equipments.Add(new Equipment { Id = eEquipement.E059, Name = "059", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E020, Name = "020", Description = "DFS System" });
            _equipments.Add(new Equipment { Id = eEquipement.E05A, Name = "05A", Description = "Fuel Quan. Indicating System" });

            _equipments.Add(new Equipment { Id = eEquipement.E021, Name = "021", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E05B, Name = "05B", Description = "Cargo Smoke Detection Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E022, Name = "022", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E05C, Name = "05C", Description = "Cabin Pressure Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E023, Name = "023", Description = "Ground Prox. Warning System" });
            // The description here ends with a space, and that text is stored and written to XML
            // as is; several later entries end the same way. Code that compares or displays
            // descriptions should trim them, or "Zone Controller " will not equal "Zone
            // Controller".
            _equipments.Add(new Equipment { Id = eEquipement.E05D, Name = "05D", Description = "Zone Controller " });

            _equipments.Add(new Equipment { Id = eEquipement.E024, Name = "024", Description = "ACARS (724) / CMU Mark 2" });
            _equipments.Add(new Equipment { Id = eEquipement.E05E, Name = "05E", Description = "Cargo Heat (A320)" });

            _equipments.Add(new Equipment { Id = eEquipement.E025, Name = "025", Description = "Electronic Flt. Instruments" });
            _equipments.Add(new Equipment { Id = eEquipement.E05F, Name = "05F", Description = "CIDS" });

            _equipments.Add(new Equipment { Id = eEquipement.E026, Name = "026", Description = "Flight Warning Computer" });
            _equipments.Add(new Equipment { Id = eEquipement.E060, Name = "060", Description = "GNSS Navigation Unit (GNU)" });

            _equipments.Add(new Equipment { Id = eEquipement.E027, Name = "027", Description = "Microwave Landing System" });
            _equipments.Add(new Equipment { Id = eEquipement.E061, Name = "061", Description = "High-Speed Data Unit (HSDU)" });

            // From this block on, the order within a pair flips: the higher code "062" is added
            // before "029". List order is simply the order of these calls, so for a substring
            // search the higher code is now met first. Keep that in mind when inserting lines,
            // because moving one changes which record FindEquipment returns for an ambiguous short
            // query.
            _equipments.Add(new Equipment { Id = eEquipement.E062, Name = "062", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E029, Name = "029", Description = "ADDCS (729) and EICAS" });

            _equipments.Add(new Equipment { Id = eEquipement.E063, Name = "063", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E02A, Name = "02A", Description = "Thrust Management Computer" });

            _equipments.Add(new Equipment { Id = eEquipement.E064, Name = "064", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E02B, Name = "02B", Description = "Perf. Nav. Computer System (Boeing 737)" });

            _equipments.Add(new Equipment { Id = eEquipement.E065, Name = "065", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E02C, Name = "02C", Description = "Digital Fuel Gauging System (A310)" });

            _equipments.Add(new Equipment { Id = eEquipement.E066, Name = "066", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E02D, Name = "02D", Description = "EPR Indicator (Boeing 757)" });

            _equipments.Add(new Equipment { Id = eEquipement.E067, Name = "067", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E02E, Name = "02E", Description = "Land Rollout CU/Landing C & LU" });

            _equipments.Add(new Equipment { Id = eEquipement.E068, Name = "068", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E02F, Name = "02F", Description = "Full Authority EEC-A" });

            _equipments.Add(new Equipment { Id = eEquipement.E069, Name = "069", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E030, Name = "030", Description = "Airborne Separation Assurance System" });

            _equipments.Add(new Equipment { Id = eEquipement.E06A, Name = "06A", Description = "AMU (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E031, Name = "031", Description = "Chronometer (731)" });

            _equipments.Add(new Equipment { Id = eEquipement.E06B, Name = "06B", Description = "Battery Charge Limiter (A320) " });
            _equipments.Add(new Equipment { Id = eEquipement.E032, Name = "032", Description = "Pass. Entertainment Tape Reproducer (732)" });

            _equipments.Add(new Equipment { Id = eEquipement.E06C, Name = "06C", Description = "Flt. Cont. Data Concentrator (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E033, Name = "033", Description = "Propulsion Multiplexer (PMUX)(733)" });

            _equipments.Add(new Equipment { Id = eEquipement.E06D, Name = "06D", Description = "Landing Gear Prox. Control (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E034, Name = "034", Description = "Fault Isolation & Detection System (734)" });

            _equipments.Add(new Equipment { Id = eEquipement.E06E, Name = "06E", Description = "Brake Steering Unit (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E035, Name = "035", Description = "TCAS (735)" });

            _equipments.Add(new Equipment { Id = eEquipement.E06F, Name = "06F", Description = "Bleed Air (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E036, Name = "036", Description = "Radio Management System (736)" });

            _equipments.Add(new Equipment { Id = eEquipement.E070, Name = "070", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E037, Name = "037", Description = "Weight and Balance System (737)" });

            _equipments.Add(new Equipment { Id = eEquipement.E071, Name = "071", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E038, Name = "038", Description = "ADIRS (738)" });

            _equipments.Add(new Equipment { Id = eEquipement.E072, Name = "072", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E039, Name = "039", Description = "MCDU (739)" });

            _equipments.Add(new Equipment { Id = eEquipement.E073, Name = "073", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E074, Name = "074", Description = "Not used" });

            // The pairing shifts again: "0B0" is paired with "075" after a block that paired "073"
            // with "074". Adjacent lines in this table do not imply adjacent codes, so scan the
            // whole table before assuming a code is absent.
            _equipments.Add(new Equipment { Id = eEquipement.E0B0, Name = "0B0", Description = "Airborne ILS Controller (710)" });
            _equipments.Add(new Equipment { Id = eEquipement.E075, Name = "075", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B1, Name = "0B1", Description = "Airborne VOR Controller (711)" });
            _equipments.Add(new Equipment { Id = eEquipement.E076, Name = "076", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B2, Name = "0B2", Description = "Airborne ADF Controller (712)" });
            _equipments.Add(new Equipment { Id = eEquipement.E077, Name = "077", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B3, Name = "0B3", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E079, Name = "079", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B4, Name = "0B4", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E07A, Name = "07A", Description = "APU Engine Control Unit (A320)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B5, Name = "0B5", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E07B, Name = "07B", Description = "Engine Interface Unit (A320)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B6, Name = "0B6", Description = "VHF COM Controller (716)" });
            _equipments.Add(new Equipment { Id = eEquipement.E07C, Name = "07C", Description = "FADEC Channel A (A320)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B7, Name = "0B7", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E07D, Name = "07D", Description = "FADEC Channel B (A320)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B8, Name = "0B8", Description = "ATC Transponder Controller (718)" });
            _equipments.Add(new Equipment { Id = eEquipement.E07E, Name = "07E", Description = "Centralized Fault Data Interface Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E0B9, Name = "0B9", Description = "HF/SSB System Controller (719)" });
            _equipments.Add(new Equipment { Id = eEquipement.E07F, Name = "07F", Description = "Fire Detection Unit (A320)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0BA, Name = "0BA", Description = "Power Supply Module (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E080, Name = "080", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0BB, Name = "0BB", Description = "Flap Control Unit (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E081, Name = "081", Description = "Flap Slat Electronics Unit (B767-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E082, Name = "082", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0BC, Name = "0BC", Description = "Fuel System Interface Card (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E083, Name = "083", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0BD, Name = "0BD", Description = "Hydraulic Quantity Monitor Unit (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E084, Name = "084", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0BE, Name = "0BE", Description = "Hydraulic Interface Module (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E085, Name = "085", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0BF, Name = "0BF", Description = "Window Heat Control Unit (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E086, Name = "086", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C0, Name = "0C0", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E087, Name = "087", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C1, Name = "0C1", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E088, Name = "088", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C2, Name = "0C2", Description = "PVS Control Unit" });

            _equipments.Add(new Equipment { Id = eEquipement.E089, Name = "089", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C3, Name = "0C3", Description = "GPWS Controller (723)" });

            _equipments.Add(new Equipment { Id = eEquipement.E08A, Name = "08A", Description = "Window Heat Computer (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C4, Name = "0C4", Description = "A429W SDU Controller" });

            _equipments.Add(new Equipment { Id = eEquipement.E08B, Name = "08B", Description = "Probes Heat Computer (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C5, Name = "0C5", Description = "EFI Controller (725)" });

            _equipments.Add(new Equipment { Id = eEquipement.E08C, Name = "08C", Description = "Avionics Cooling Computer (A320)" });
            // This entry is the only one here with an empty Description, so it differs from the
            // "Not used" placeholders. Code that treats the placeholder text as the sign of an
            // unused code will treat this entry as a used one.
            _equipments.Add(new Equipment { Id = eEquipement.E0C6, Name = "0C6", Description = "" });

            _equipments.Add(new Equipment { Id = eEquipement.E08D, Name = "08D", Description = "Fuel Flow Indicator (B747)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C7, Name = "0C7", Description = "MLS Controller (727) " });

            _equipments.Add(new Equipment { Id = eEquipement.E08E, Name = "08E", Description = "Surface Position Digitizer (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C8, Name = "0C8", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E08F, Name = "08F", Description = "Vacuum System Controller" });
            _equipments.Add(new Equipment { Id = eEquipement.E0C9, Name = "0C9", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E090, Name = "090", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0CA, Name = "0CA", Description = "Brake Temperature Monitor Unit (B747-400) " });

            _equipments.Add(new Equipment { Id = eEquipement.E091, Name = "091", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0CB, Name = "0CB", Description = "Autostart (B747-400) " });

            _equipments.Add(new Equipment { Id = eEquipement.E093, Name = "093", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0CC, Name = "0CC", Description = "Brake System Control Unit (B747-400) " });

            _equipments.Add(new Equipment { Id = eEquipement.E094, Name = "094", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0CD, Name = "0CD", Description = "Pack Temperature Controller (B747-400) " });

            _equipments.Add(new Equipment { Id = eEquipement.E095, Name = "095", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0CE, Name = "0CE", Description = "EICAS/EFIC Interface Unit (B747-400) " });

            _equipments.Add(new Equipment { Id = eEquipement.E096, Name = "096", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0CF, Name = "0CF", Description = "Para Visual Display Computer (B747-400) " });

            _equipments.Add(new Equipment { Id = eEquipement.E097, Name = "097", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D0, Name = "0D0", Description = "Engine Instrument System (B737)" });

            _equipments.Add(new Equipment { Id = eEquipement.E098, Name = "098", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D1, Name = "0D1", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E099, Name = "099", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D2, Name = "0D2", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E09A, Name = "09A", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D3, Name = "0D3", Description = "Thermal Monitoring Unit (General) " });

            _equipments.Add(new Equipment { Id = eEquipement.E09B, Name = "09B", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D4, Name = "0D4", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E09C, Name = "09C", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D5, Name = "0D5", Description = "TCAS Control Panel " });

            _equipments.Add(new Equipment { Id = eEquipement.E09D, Name = "09D", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D6, Name = "0D6", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E09E, Name = "09E", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D7, Name = "0D7", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E09F, Name = "09F", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D8, Name = "0D8", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A0, Name = "0A0", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0D9, Name = "0D9", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A1, Name = "0A1", Description = "FCC Controller (701)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0DA, Name = "0DA", Description = "Prox. Switch Electronics Unit (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A2, Name = "0A2", Description = "FMC Controller (702)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0DB, Name = "0DB", Description = "APU Controller (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A3, Name = "0A3", Description = "Thrust Rating Controller (703)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0DC, Name = "0DC", Description = "Zone Temperature Controller (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A4, Name = "0A4", Description = "IRS Controller (704)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0DD, Name = "0DD", Description = "Cabin Pressure Controller (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A5, Name = "0A5", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0DE, Name = "0DE", Description = "Windshear Computer (Sperry)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A6, Name = "0A6", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0DF, Name = "0DF", Description = "Equipment Cooling Card (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A7, Name = "0A7", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E0, Name = "0E0", Description = "Crew Rest Temp. Controller (B747-400)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A8, Name = "0A8", Description = "Airborne WXR Controller (708)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E1, Name = "0E1", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0A9, Name = "0A9", Description = "Airborne DME Controller (709)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E2, Name = "0E2", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0AA, Name = "0AA", Description = "Generator Control Unit (A320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E3, Name = "0E3", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0AB, Name = "0AB", Description = "Air Supply Control & Test Unit (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E4, Name = "0E4", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0AC, Name = "0AC", Description = "Bus Control Unit (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E5, Name = "0E5", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0AD, Name = "0AD", Description = "ADIRS Air Data Module" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E6, Name = "0E6", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0AE, Name = "0AE", Description = "Yaw Damper Module (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E7, Name = "0E7", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0AF, Name = "0AF", Description = "Stabilizer Trim Module (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E0E8, Name = "0E8", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0E9, Name = "0E9", Description = "Not used" });
            // Codes above "0FF" begin here. They still take exactly three characters ("123"), so
            // the Name-equals-Id-without-E rule and the fixed three-character length carry on.
            // With three-character names, a three-character hexid in FindEquipment can only match
            // a name equal to it.
            _equipments.Add(new Equipment { Id = eEquipement.E123, Name = "123", Description = "Ground Power Control Unit (A330/A340) " });

            _equipments.Add(new Equipment { Id = eEquipement.E0EA, Name = "0EA", Description = "Misc. Environment Control (B747)" });
            _equipments.Add(new Equipment { Id = eEquipement.E124, Name = "124", Description = "Fuel Management Computer (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0EB, Name = "0EB", Description = "Fuel Jettison Control Card (B747)" });
            _equipments.Add(new Equipment { Id = eEquipement.E125, Name = "125", Description = "Center of Gravity Fuel Control Comp.(A330/A340) " });

            _equipments.Add(new Equipment { Id = eEquipement.E0EC, Name = "0EC", Description = "Advance Cabin Entertainment Serv. Sys." });
            _equipments.Add(new Equipment { Id = eEquipement.E126, Name = "126", Description = "Circuit breakers Monitoring Unit (A330/A340) " });

            _equipments.Add(new Equipment { Id = eEquipement.E0ED, Name = "0ED", Description = "Fuel System Controller (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E127, Name = "127", Description = "Electrical Contractor Management Unit (A330/A340) " });

            _equipments.Add(new Equipment { Id = eEquipement.E0EE, Name = "0EE", Description = "Hydraulic System Controller (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E128, Name = "128", Description = "Hydraulic Electrical Generator Control Unit (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0EF, Name = "0EF", Description = "Environmental System Controller (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E129, Name = "129", Description = "Hydraulic System Monitoring Unit (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F0, Name = "0F0", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E12A, Name = "12A", Description = "Cargo Bay Conditioning Card (B747)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F1, Name = "0F1", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E12B, Name = "12B", Description = "Predictive Windshear System Sensor" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F2, Name = "0F2", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E12C, Name = "12C", Description = "Angle of Attack Sensor" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F3, Name = "0F3", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E12D, Name = "12D", Description = "Logic Drive Control Computer (B747/B767)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F4, Name = "0F4", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E12E, Name = "12E", Description = "Cargo Control Logic Unit (B767)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F5, Name = "0F5", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E12F, Name = "12F", Description = "Cargo Electronics Interface Unit (B767)" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F6, Name = "0F6", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E130, Name = "130", Description = "Load Management Unit (LMU) Airbus " });

            _equipments.Add(new Equipment { Id = eEquipement.E0F7, Name = "0F7", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E131, Name = "131", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F8, Name = "0F8", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E132, Name = "132", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0F9, Name = "0F9", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E133, Name = "133", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0FA, Name = "0FA", Description = "Misc. System controller (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E134, Name = "134", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0FB, Name = "0FB", Description = "Anti-Skid System (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E135, Name = "135", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0FC, Name = "0FC", Description = "Cabin Pressure Control Sys. (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E136, Name = "136", Description = "Audio Management System" });

            _equipments.Add(new Equipment { Id = eEquipement.E0FD, Name = "0FD", Description = "Air Condition Control System (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E137, Name = "137", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0FE, Name = "0FE", Description = "Pneumatic Control System (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E138, Name = "138", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E0FF, Name = "0FF", Description = "Manifold Failure Detection System (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E139, Name = "139", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E100, Name = "100", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E13A, Name = "13A", Description = "Full Authority Engine Control (P&W)" });

            _equipments.Add(new Equipment { Id = eEquipement.E101, Name = "101", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E13B, Name = "13B", Description = "Audio Entertainment System (AES) Controller (Boeing)" });

            _equipments.Add(new Equipment { Id = eEquipement.E102, Name = "102", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E13C, Name = "13C", Description = "Boarding Music Machine (B777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E103, Name = "103", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E13D, Name = "13D", Description = "Passenger In Flight Info Unit (Airshow)" });

            _equipments.Add(new Equipment { Id = eEquipement.E104, Name = "104", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E13E, Name = "13E", Description = "Video Interface Unit (B777) " });

            _equipments.Add(new Equipment { Id = eEquipement.E105, Name = "105", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E13F, Name = "13F", Description = "Camera Interface Unit (A340/B777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E106, Name = "106", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E140, Name = "140", Description = "Supersonic Air Data Computer" });

            _equipments.Add(new Equipment { Id = eEquipement.E107, Name = "107", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E141, Name = "141", Description = "Satellite RF Unit " });

            _equipments.Add(new Equipment { Id = eEquipement.E108, Name = "108", Description = "Electronic Engine Control (EEC) Channel A (B737-700)" });
            _equipments.Add(new Equipment { Id = eEquipement.E142, Name = "142", Description = "ADS-B Link Display Processor Unit (LPDU) " });

            _equipments.Add(new Equipment { Id = eEquipement.E109, Name = "109", Description = "Elect Eng Control (EEC) Channel B (B737-700)" });
            _equipments.Add(new Equipment { Id = eEquipement.E143, Name = "143", Description = "Vertical/Horizontal Gyro" });

            _equipments.Add(new Equipment { Id = eEquipement.E10A, Name = "10A", Description = "Full Authority Engine Control A (GE)" });
            _equipments.Add(new Equipment { Id = eEquipement.E144, Name = "144", Description = "CDTI Display Unit " });

            _equipments.Add(new Equipment { Id = eEquipement.E10B, Name = "10B", Description = "Full Authority Engine Control B (GE)" });
            _equipments.Add(new Equipment { Id = eEquipement.E145, Name = "145", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E10C, Name = "10C", Description = "APU Controller" });
            _equipments.Add(new Equipment { Id = eEquipement.E146, Name = "146", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E10D, Name = "10D", Description = "Data Loader" });
            _equipments.Add(new Equipment { Id = eEquipement.E147, Name = "147", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E10E, Name = "10E", Description = "Fire Detection Unit (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E148, Name = "148", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E10F, Name = "10F", Description = "Auto Brake Unit (MD-11)" });
            _equipments.Add(new Equipment { Id = eEquipement.E149, Name = "149", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E110, Name = "110", Description = "Multiplexer PES (A-320)" });
            _equipments.Add(new Equipment { Id = eEquipement.E14A, Name = "14A", Description = "Slide Slip Angle (SSA)" });

            _equipments.Add(new Equipment { Id = eEquipement.E111, Name = "111", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E14B, Name = "14B", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E112, Name = "112", Description = "TACAN Adapter Unit (TAU)" });
            _equipments.Add(new Equipment { Id = eEquipement.E14C, Name = "14C", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E113, Name = "113", Description = "Stall Warning Card (B747-400)" });
            _equipments.Add(new Equipment { Id = eEquipement.E14D, Name = "14D", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E114, Name = "114", Description = "Fuel Unit Management System (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E14E, Name = "14E", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E115, Name = "115", Description = "TACAN" });
            _equipments.Add(new Equipment { Id = eEquipement.E14F, Name = "14F", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E116, Name = "116", Description = "Eng Interface Vibration Monitoring Unit (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E150, Name = "150", Description = "AIMS Gen. Pur. Bus #1 (B777) " });

            _equipments.Add(new Equipment { Id = eEquipement.E117, Name = "117", Description = "Engine Control Unit Channel A (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E151, Name = "151", Description = "AIMS Gen. Pur. Bus #2 (B777) " });

            _equipments.Add(new Equipment { Id = eEquipement.E118, Name = "118", Description = "Engine Control Unit Channel B (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E152, Name = "152", Description = "AIMS Digital Comm. Mgmt. (B777) " });

            _equipments.Add(new Equipment { Id = eEquipement.E119, Name = "119", Description = "Centralized Maintenance Computer (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E153, Name = "153", Description = "AIMS Gen. Pur. Bus #3 (B777) " });

            _equipments.Add(new Equipment { Id = eEquipement.E11A, Name = "11A", Description = "Multi-Disk Drive Unit (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E154, Name = "154", Description = "Central Maintenance Computer (B-777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E11B, Name = "11B", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E155, Name = "155", Description = "AIMS EFIS Control Panel (B777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E11C, Name = "11C", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E156, Name = "156", Description = "AIMS Display Unit (B777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E11D, Name = "11D", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E157, Name = "157", Description = "AIMS Cursor Control Device (B777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E11E, Name = "11E", Description = "Integrated Static Probe" });
            _equipments.Add(new Equipment { Id = eEquipement.E158, Name = "158", Description = "AIMS General Purpose Bus #4" });

            _equipments.Add(new Equipment { Id = eEquipement.E11F, Name = "11F", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E159, Name = "159", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E120, Name = "120", Description = "Multifunction Air Data Probe" });
            _equipments.Add(new Equipment { Id = eEquipement.E15A, Name = "15A", Description = "Flight Data Interface Unit (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E121, Name = "121", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E15B, Name = "15B", Description = "Flight Control Unit (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E122, Name = "122", Description = "Ground Auxiliary Power Unit (A320/319/321)" });
            _equipments.Add(new Equipment { Id = eEquipement.E15C, Name = "15C", Description = "Flight Control Primary Computer (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E15D, Name = "15D", Description = "Flight Control Secondary Computer (A330/A340)" });
            // The pairs now reach well past the run they sit in: "15D" is paired with "19F", and
            // "15E" with "1E2". The higher column is not a steady sequence, so a code's presence
            // cannot be inferred from its neighbours and must be checked in the table itself.
            _equipments.Add(new Equipment { Id = eEquipement.E19F, Name = "19F", Description = "Cade Environment System " });

            _equipments.Add(new Equipment { Id = eEquipement.E15E, Name = "15E", Description = "Flight Mgmt Guidance Env Comp (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E1E2, Name = "1E2", Description = "ADS-B LDPU Controller" });

            _equipments.Add(new Equipment { Id = eEquipement.E15F, Name = "15F", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E200, Name = "200", Description = "Versatile Integrated Avionics Unit (B717/MD-10)" });

            _equipments.Add(new Equipment { Id = eEquipement.E160, Name = "160", Description = "Special Fuel Quan. Sys. (Boeing)" });
            _equipments.Add(new Equipment { Id = eEquipement.E201, Name = "201", Description = "Electronic Spoiler Control Unit (B717)" });

            _equipments.Add(new Equipment { Id = eEquipement.E161, Name = "161", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E202, Name = "202", Description = "Brake Control Unit (B717)" });

            _equipments.Add(new Equipment { Id = eEquipement.E162, Name = "162", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E203, Name = "203", Description = "Pneumatic Overheat Detection Unit (B717)" });

            _equipments.Add(new Equipment { Id = eEquipement.E163, Name = "163", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E204, Name = "204", Description = "Proximity Switch Electronics Unit (B717)" });

            _equipments.Add(new Equipment { Id = eEquipement.E164, Name = "164", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E205, Name = "205", Description = "APU Electronic Control Unit (B717)" });

            _equipments.Add(new Equipment { Id = eEquipement.E165, Name = "165", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E206, Name = "206", Description = "Aircraft Interface Unit (MD-10)" });

            _equipments.Add(new Equipment { Id = eEquipement.E166, Name = "166", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E207, Name = "207", Description = "Fuel Quantity Gauging Unit (MD-10)" });

            _equipments.Add(new Equipment { Id = eEquipement.E167, Name = "167", Description = "Air Traffic Service Unit (Airbus)" });
            // Both members of this pair, "167" and "168", are consecutive codes. Entries from here
            // on mostly advance in single steps through the 16x and 17x runs, with occasional
            // codes such as "241" and "341" added between them.
            _equipments.Add(new Equipment { Id = eEquipement.E168, Name = "168", Description = "Integ Standby Instr System (A340/330,A320/319/321)" });

            _equipments.Add(new Equipment { Id = eEquipement.E169, Name = "169", Description = "Data Link Control and Display Unit (A340/330)" });
            _equipments.Add(new Equipment { Id = eEquipement.E16A, Name = "16A", Description = "Display Unit (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E16B, Name = "16B", Description = "Display Management Computer (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E16C, Name = "16C", Description = "Head-Up Display Computer (A330/A340)" });

            // "241" is added in the middle of the 16x run, ahead of "16D". A substring search for
            // "41" in a list ordered like this would hit "041" first, because it was added much
            // earlier, and would not reach "241" or "141". Searching for "241" is needed to reach
            // this entry.
            _equipments.Add(new Equipment { Id = eEquipement.E241, Name = "241", Description = "High Power Amplifier" });
            _equipments.Add(new Equipment { Id = eEquipement.E16D, Name = "16D", Description = "ECAM Control Panel (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E16E, Name = "16E", Description = "Clock (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E16F, Name = "16F", Description = "Cabin Interphone System (B777)" });

            _equipments.Add(new Equipment { Id = eEquipement.E170, Name = "170", Description = "Radio Tuning Panel (B777)" });
            _equipments.Add(new Equipment { Id = eEquipement.E171, Name = "171", Description = "Electronic Flight Bag" });

            _equipments.Add(new Equipment { Id = eEquipement.E172, Name = "172", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E173, Name = "173", Description = "Not used" });

            // "341" is the highest code added here. A search for "341" matches only it, while "41"
            // or "1" match something added earlier in the list.
            _equipments.Add(new Equipment { Id = eEquipement.E341, Name = "341", Description = "Satellite ACU" });
            _equipments.Add(new Equipment { Id = eEquipement.E174, Name = "174", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E175, Name = "175", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E176, Name = "176", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E177, Name = "177", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E178, Name = "178", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E179, Name = "179", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E17A, Name = "17A", Description = "Cabin Ventilation Controller (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E17B, Name = "17B", Description = "Smoke Detection Control Unit (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E17C, Name = "17C", Description = "Proximity Sensor Control Unit (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E17D, Name = "17D", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E17E, Name = "17E", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E17F, Name = "17F", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E180, Name = "180", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E181, Name = "181", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E182, Name = "182", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E183, Name = "183", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E184, Name = "184", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E185, Name = "185", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E186, Name = "186", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E187, Name = "187", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E188, Name = "188", Description = "Not used" });

            _equipments.Add(new Equipment { Id = eEquipement.E189, Name = "189", Description = "Not used" });
            _equipments.Add(new Equipment { Id = eEquipement.E18A, Name = "18A", Description = "Audio Control Panel (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E18B, Name = "18B", Description = "Cockpit Voice recorder (A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E18C, Name = "18C", Description = "Passenger Entertainment Sys Main MUX (A330/A340)" });

            _equipments.Add(new Equipment { Id = eEquipement.E18D, Name = "18D", Description = "Passenger Entertainment Sys Audio Repro.(A330/A340)" });
            _equipments.Add(new Equipment { Id = eEquipement.E18E, Name = "18E", Description = "Pre-recorded Announcement Music Repro (A330/A340)" });

            // The table ends on a single entry with no partner; the add-in-pairs layout above is
            // only visual grouping and nothing in the code depends on pairs.
            _equipments.Add(new Equipment { Id = eEquipement.E18F, Name = "18F", Description = "Video Control Unit (A330/A340)" });

            // Returned as the concrete list typed as IEnumerable<Equipment>. A caller that casts
            // it back to List<Equipment> can still modify it, but that affects only this freshly
            // built copy.
            return _equipments;
        }

        /// <summary>
        /// Matches by substring, not by equality: a record is chosen when its Name contains hexid.
        /// The search is ordinal and case-sensitive, so "03a" does not match "03A". With a list
        /// ordered like AllEquipments, "3" matches "03A" (second entry) before "003", while "003"
        /// matches only "003". An empty hexid is contained in every name, so it returns the first
        /// record of a non-empty list. A null hexid makes string.Contains throw
        /// ArgumentNullException once the predicate runs.
        /// </summary>
        public Equipment FindEquipment(string hexid)
        {
            // Exists scans the list once to decide between the fallback and a real match, and Find
            // below scans it again, so a hit costs up to two passes. On an empty list the
            // predicate never runs, so even a null hexid returns the fallback there instead of
            // throwing. Every loaded record needs a non-null Name; a null Name throws
            // NullReferenceException when the predicate reaches it.
            if (!_lEquipments.Exists(e => e.Name.Contains(hexid)))
            {
                // Builds a new placeholder record on every miss. It is never added to
                // _lEquipments, so a later search for "FFF" still misses unless the file itself
                // contains that name. Two misses return two distinct objects, so compare results
                // by Id, not by reference. Its description is the same "Not used" text as table
                // placeholders, so Id EFFF is the reliable sign that nothing matched.
                return new Equipment { Id = eEquipement.EFFF, Name = "FFF", Description = "Not used" };
            }

            // Find returns the first record in list order whose Name contains hexid. Because
            // Exists already confirmed a match under the same predicate and the list is not
            // modified in between, this does not return null here.
            return _lEquipments.Find(e => e.Name.Contains(hexid));
        }

        /// <summary>
        /// Copies the records into myArr starting at index by delegating to List's own
        /// ICollection.CopyTo. That call throws ArgumentException when the array cannot hold them
        /// all from that index, for example five records into a length-four array at index 0. It
        /// also rejects multi-dimensional arrays and array element types that cannot hold an
        /// Equipment.
        /// </summary>
        void ICollection.CopyTo(Array myArr, int index)
        {
            ((ICollection)_lEquipments).CopyTo(myArr, index);
        }

        /// <summary>
        /// Hands the backing list itself to EEnumerator, not a copy. Enumeration therefore sees the
        /// same records FindEquipment and CopyTo use, in list order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new EEnumerator(_lEquipments);
        }

        /// <summary>
        /// Reports that the collection does no locking of its own. Callers sharing one instance
        /// across threads must synchronize themselves.
        /// </summary>
        bool ICollection.IsSynchronized => false;
        /// <summary>
        /// Returns the instance itself as the lock object. Callers who coordinate by locking
        /// SyncRoot are therefore locking the same object that any lock(collection) elsewhere uses.
        /// </summary>
        object ICollection.SyncRoot => this;
        /// <summary>
        /// Returns the snapshot taken in the constructor, not _lEquipments.Count. The two agree
        /// only because nothing changes the list after loading.
        /// </summary>
        int ICollection.Count => Ct;

        /// <summary>
        /// Serializes the loaded list to equipments.xml in the entry assembly's directory, the same
        /// path GetEquipmentCollection reads. It uses XmlSerializer over List&lt;Equipment&gt;,
        /// which writes a root element named ArrayOfEquipment with one child per record in list
        /// order. XmlWriter.Create with a path creates or overwrites the file, so any earlier
        /// contents are replaced in full. The method needs a managed entry assembly;
        /// Assembly.GetEntryAssembly() can return null in some hosts, and then reading Location
        /// throws.
        /// </summary>
        public void SendToXML()
        {
            // Définir le chemin du fichier XML
            string filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "equipments.xml");

            // Définir les espaces de noms pour supprimer les espaces de noms par défaut
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

            // Créer un sérialiseur XML
            XmlSerializer serializer = new XmlSerializer(typeof(List<Equipment>));

            // Configurer les paramètres d'écriture XML pour supprimer la déclaration XML
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true // Supprimer la déclaration <?xml version="1.0" encoding="utf-8"?>
            };

            // Écrire dans le fichier avec la configuration XmlWriter
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                // The namespaces argument holding only XmlQualifiedName.Empty keeps XmlSerializer
                // from adding its usual xsi and xsd declarations to the root. Deserialization does
                // not require them, so the file still loads. The writer's default UTF-8 encoding
                // also matches what XmlReader assumes when no XML declaration is present, which is
                // why omitting the declaration does not stop GetEquipmentCollection from reading
                // the file back.
                serializer.Serialize(writer, _lEquipments, namespaces);
            }
        }
        /// <summary>
        /// Reads equipments.xml from the entry assembly's directory and returns a new list on each
        /// call. Calling it on an existing instance does not refresh _lEquipments or Ct; it only
        /// returns a separate list. It builds the same serializer type that SendToXML uses, so the
        /// root element and record layout it expects are the ones SendToXML produces. A missing
        /// file or a directory without read access surfaces as the usual I/O exception from
        /// XmlReader.Create.
        /// </summary>
        public List<Equipment> GetEquipmentCollection()
        {
            // Définir le chemin du fichier XML
            string filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "equipments.xml");

            // Créer un sérialiseur XML
            XmlSerializer serializer = new XmlSerializer(typeof(List<Equipment>));

            // Lire depuis le fichier XML
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                // The as cast yields a List<Equipment>, because a serializer built for that type
                // produces only that type. Malformed XML or an unexpected root element makes
                // Deserialize throw InvalidOperationException rather than return. The using block
                // closes the reader, and with it the file handle, before the list reaches the
                // caller, so the file can be rewritten right afterwards.
                return serializer.Deserialize(reader) as List<Equipment>;
            }
        }
    }
}
