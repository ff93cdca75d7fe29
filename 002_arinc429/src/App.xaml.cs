using arinc;
using arinc429.Helpers;
using arinc429.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace arinc429
{
    /// <summary>
    /// The program: what every page shares, the unit it is connected to above all.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>The connected unit.</summary>
        public static AccessDeviceBase DevAccess { get; } = new AccessDeviceBase();

        /// <summary>The DT400H setup of RCV1, RCV2 and XMT (eDT400Channels).</summary>
        public static DTSetting[] DT400Setup { get; } = { new DTSetting(), new DTSetting(), new DTSetting() };

        public static ObservableCollection<BluetoothLEDeviceDisplay> KnownDevices { get; set; } = new ObservableCollection<BluetoothLEDeviceDisplay>();
        public static ObservableCollection<SerialDeviceDisplay> KnownSerialDevices { get; set; } = new ObservableCollection<SerialDeviceDisplay>();
        public static BluetoothLEDeviceDisplay BLEDeviceSelected { get; set; }
        public static SerialDeviceDisplay SerialDeviceSelected { get; set; }

        /// <summary>The transmitter rows, the "[Add new Label]" placeholder among them.</summary>
        public static List<ARINC429> XMTARINC429 { get; set; } = new List<ARINC429>();

        /// <summary>The ARINC equipment identifiers, read from equipments.xml.</summary>
        public static EquipmentCollection LEquipments { get; } = new EquipmentCollection();

        /// <summary>The labels whose engineering parameters are known, read from labels.xml.</summary>
        public static LabelCollection LLabels { get; } = new LabelCollection();
    }
}
