using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Devices.Enumeration;
using Windows.Foundation.Collections;
using System.Windows.Media.Imaging;
using Windows.Storage.Streams;
using Windows.Graphics.Imaging;
using System.CodeDom.Compiler;

namespace arinc429.Helpers
{
    /// <summary>
    /// Class that provides a read-only view into a <see cref="Windows.Devices.Enumeration.DeviceInformation" />
    /// object.
    /// </summary>
    public class SerialDeviceDisplay : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor and only read back through DeviceSelector.
        /// </summary>
        private string deviceSelector;
        private DeviceInformation device;

        /// <summary>
        /// Creates a <see cref="SerialDeviceDisplay" /> from a <see cref="Windows.Devices.Enumeration.DeviceInformation" />
        /// object.
        /// </summary>
        /// <param name="deviceInfoIn">DeviceInformation about the device we want to interact with</param>
        public SerialDeviceDisplay(DeviceInformation deviceInfoIn, string deviceSelector)
        {
            // Kept for the object's lifetime. Update changes this instance in place rather than
            // replacing it.
            this.device = deviceInfoIn;
            this.deviceSelector = deviceSelector;
            UpdateGlyphBitmapImage();

        }
        /// <summary>
        /// The DeviceInformation corresponding to the serial device.
        /// </summary>
        public DeviceInformation DeviceInformation
        {
            get
            {
                return device;
            }
        }

        /// <summary>
        /// The ID of the serial device.
        /// </summary>
        public string Id
        {
            get
            {
                return device.Id;
            }
        }

        /// <summary>
        /// The name of the serial device.
        /// </summary>
        public string Name
        {
            get
            {
                string name = device.Name;
                // The Id is split on '#' and empty pieces are dropped. A fixed-prefix name is
                // built only when more than two pieces remain. Otherwise the name reported by
                // DeviceInformation is returned unchanged.
                string[] particioned = (device.Id.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries));
                // The second '#' piece is then split on '+', and it needs at least three parts to
                // be renamed.
                if (particioned.Length>2)
                {
                    // expected form \?\BTHENUM+{00001101-0000-1000-8000-00805F9B34FB}_VID+0001045E_PID+0B20#8&1ed591bf&0&BLUETOOTHDEVICE_<address>#{73c458b2-899c-4528-9e1d-1274112dc272}
                    string[] particioned2 = particioned[1].Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                    // particioned2 should have form BTHENUM, {00001101-0000-1000-8000-00805F9B34FB}_VID, 0001045E_PID, 0B20
                    if (particioned2.Length >= 3)
                    {
                        // This takes four characters starting at index 11 of the third '+' part,
                        // so that part must be at least 15 characters long. For a part
                        // "ABCDEFGHIJK1234" the name becomes the prefix followed by "1234".
                        name = "DataX-100 SN"+particioned2[2].Substring(11,4);
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// Additional properties of the DeviceInformation that we can us in the UI
        /// </summary>
        public IReadOnlyDictionary<string, object> Properties
        {
            get
            {
                return device.Properties;
            }
        }

        /// <summary>
        /// The thumbnail image for the serial device.
        /// </summary>
        public BitmapImage GlyphBitmapImage
        {
            get;
            private set;
        }

        /// <summary>
        /// The device selector
        /// </summary>
        public string DeviceSelector
        {
            get
            {
                return deviceSelector;
            }
        }

        /// <summary>
        /// instance id
        /// </summary>
        public String InstanceId
        {
            get
            {
                // The key must exist in Properties. The "as" cast yields null when the stored
                // value is not a string. The two properties below follow the same rule.
                return this.Properties["System.Devices.DeviceInstanceId"] as String;
            }
        }

        /// <summary>
        /// ItemnameDisplay
        /// </summary>
        public String ItemNameDisplay
        {
            get
            {
                return this.Properties["System.ItemNameDisplay"] as String;
            }
        }

        /// <summary>
        /// Manufacturer
        /// </summary>
        public String DeviceManufacturer
        {
            get
            {
                return this.Properties["System.Devices.DeviceManufacturer"] as String;
            }
        }

        /// <summary>
        /// Device present
        /// </summary>
        public bool IsDevicePresent
        {
            get
            {
                // The unboxing cast requires the key to be present with a non-null bool value.
                return (bool)(this.Properties["System.Devices.Present"]);
            }
        }

        /// <summary>
        /// Device connceted
        /// </summary>
        public bool IsDeviceConnected
        {
            get
            {
                // Same rule as IsDevicePresent: the key must hold a non-null bool.
                return (bool)(this.Properties["System.Devices.Connected"]);
            }
        }

        /// <summary>
        /// Even handler for property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// NEeded as the serial USB is identified twice on plug-in and once on unplug, so long as BT is enabled.  
        /// So updating once may remove the device. 
        /// </summary>
        /// <param name="deviceInfoUpdate"></param>
        public void Update(DeviceInformationUpdate deviceInfoUpdate)
        {
            // Refresh the underlying object first, so handlers that re-read the properties see the
            // new values.
            DeviceInformation.Update(deviceInfoUpdate);

            OnPropertyChanged("Id");
            // Name is computed from Id, so it is announced whenever Id is.
            OnPropertyChanged("Name");
            OnPropertyChanged("DeviceInformation");
            OnPropertyChanged("Properties");
            UpdateGlyphBitmapImage();
        }

        private void UpdateGlyphBitmapImage()
        {
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="name">Propoerty name to mark as changed.</param>
        protected void OnPropertyChanged(string name)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
