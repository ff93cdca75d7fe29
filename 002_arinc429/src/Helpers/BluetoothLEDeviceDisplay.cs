using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Foundation.Collections;
using System.Windows.Media.Imaging;
using Windows.Storage.Streams;
using Windows.Graphics.Imaging;
using Windows.Devices.Pwm.Provider;
using System.CodeDom.Compiler;
using Windows.Networking;
using Windows.Media.Capture.Frames;
using System.Security.Principal;

namespace arinc429.Helpers
{
    /// <summary>
    /// Class that provides a read-only view into a <see cref="Windows.Devices.Enumeration.DeviceInformation" />
    /// object.
    /// </summary>
    public class BluetoothLEDeviceDisplay : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor and only read back through DeviceSelector.
        /// </summary>
        private string deviceSelector;

        /// <summary>
        /// Creates a <see cref="BluetoothLEDeviceDisplay" /> from a <see cref="Windows.Devices.Enumeration.DeviceInformation" />
        /// object.
        /// </summary>
        /// <param name="deviceInfoIn">DeviceInformation about the device we want to interact with</param>
        public BluetoothLEDeviceDisplay(DeviceInformation deviceInfoIn, string deviceSelector)
        {
            // This DeviceInformation instance is kept for the object's lifetime. Update refreshes
            // it in place, so bindings to it keep reading current data.
            DeviceInformation = deviceInfoIn;
            this.deviceSelector = deviceSelector;
            UpdateGlyphBitmapImage();
        }
        /// <summary>
        /// The DeviceInformation corresponding to the Bluetooth LE device.
        /// </summary>
        public DeviceInformation DeviceInformation
        {
            get;
            private set;
        }

        /// <summary>
        /// The ID of the Bluetooth LE device.
        /// </summary>
        public string Id
        {
            get
            {
                return DeviceInformation.Id;
            }
        }

        /// <summary>
        /// The name of the Bluetooth LE device.
        /// </summary>
        public string Name
        {
            get
            {
                return DeviceInformation.Name;
            }
        }

        /// <summary>
        /// Whether the Bluetooth LE device is paired.
        /// </summary>
        public bool IsPaired
        {
            get
            {
                return DeviceInformation.Pairing.IsPaired;
            }
        }
        public bool IsConnected
        {
            get
            {
                // The cast through bool? maps a null property value to false. The key itself must
                // be present in Properties, and a non-null value must be a bool.
                return (bool?)Properties["System.Devices.Aep.IsConnected"]==true;
            }
        }

        public bool IsConnectable
        {
            get
            {
                object isConnectableProperty = null;
                // TryGetValue leaves the out value null when the key is absent, so a missing or
                // null entry reads as not connectable.
                Properties.TryGetValue("System.Devices.Aep.Bluetooth.Le.IsConnectable",
                                        out isConnectableProperty);
                return isConnectableProperty!=null ? (bool)isConnectableProperty : false;
            }
        }
        /// <summary>
        /// Additional properties of the DeviceInformation that we can us in the UI
        /// </summary>
        public IReadOnlyDictionary<string,object> Properties
        {
            get
            {
                return DeviceInformation.Properties;
            }
        }

        /// <summary>
        /// The thumbnail image for the Bluetooth LE device.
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

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Updates the values of this object with the values from another <see cref="Windows.Devices.Enumeration.DeviceInformation" />
        /// object.
        /// </summary>
        /// <param name="deviceInfoUpdate">The <see cref="Windows.Devices.Enumeration.DeviceInformationUpdate" /> object
        /// with the new values.</param>
        public void Update(DeviceInformationUpdate deviceInfoUpdate)
        {
            // Refresh the underlying object before raising notifications, so handlers that re-read
            // the properties see the new values.
            DeviceInformation.Update(deviceInfoUpdate);

            // Every value listed here is read from DeviceInformation, so each is announced again
            // after an update.
            OnPropertyChanged("Id");
            OnPropertyChanged("Name");
            OnPropertyChanged("DeviceInformation");
            OnPropertyChanged("IsPaired");
            OnPropertyChanged("IsConnected");
            OnPropertyChanged("Properties");
            OnPropertyChanged("IsConnectable");
            UpdateGlyphBitmapImage();
        }

        public void UpdateGlyphBitmapImage()
        {

        }

        protected void OnPropertyChanged(string name)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string GetPropertyValue(string p)
        {
            object bsp = null;
            // The key must be present with a non-null value, because the result is converted with
            // ToString.
            Properties.TryGetValue(p, out bsp);
            return bsp.ToString();
        }
    }
}
