/*
 * Opens and closes the Bluetooth LE link to the unit and keeps App.DevAccess.BLEDevice in step
 * with it. OpenDeviceAsync resolves the device by id and reads every GATT service and its
 * characteristics uncached. It records them in BLEDevice.Services and fills the read, write and
 * notify slots from services whose display name starts with "Custom". AccessDeviceBase then writes
 * through the write slot and subscribes to the notify slot. A status handler tracks drops
 * afterwards, and CloseDevice disposes everything and raises OnDeviceClose. One static instance is
 * current at a time.
 */
using arinc429.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Devices.SerialCommunication;
using Windows.Foundation;

namespace arinc429.Helpers
{
    /// <summary>
    /// The Bluetooth LE link to the unit: opens it over GATT, finds the serial profile's
    /// characteristics for App.DevAccess.BLEDevice, and closes it.
    /// </summary>
    public class EventHandlerForDevice
    {
        /// <summary>
        /// Starts as a fresh object and is only ever replaced by another new one, so Current is
        /// never null.
        /// </summary>
        private static EventHandlerForDevice _current = new EventHandlerForDevice();
        /// <summary>
        /// The GATT device from the last open; CloseDevice detaches the status handler, disposes it
        /// and sets it back to null.
        /// </summary>
        private BluetoothLEDevice _bluetoothledevice;

        /// <summary>The link in use; a new one replaces it at every connect.</summary>
        public static EventHandlerForDevice Current => _current;

        /// <summary>
        /// Swaps in a fresh instance without closing the old one, so the old one's GATT device and
        /// status handler stay as they are until CloseDevice is called on it.
        /// </summary>
        public static void CreateNewEventHandlerForDevice()
        {
            _current = new EventHandlerForDevice();
        }

        public eConnection Connection { get; set; }
        /// <summary>
        /// Set by the caller; used in the status messages OpenDeviceAsync returns.
        /// </summary>
        public string DeviceNameDisplay { get; set; } = string.Empty;
        public TypedEventHandler<EventHandlerForDevice, DeviceInformation> OnDeviceConnected { get; set; }
        public TypedEventHandler<EventHandlerForDevice, DeviceInformation> OnDeviceClose { get; set; }
        /// <summary>
        /// Set only after a successful open, so after a failed attempt it still holds the previous
        /// device (or null), and that is what OnDeviceClose receives.
        /// </summary>
        public DeviceInformation DeviceInformation { get; private set; }
        /// <summary>A serial port device; a BLE link has none.</summary>
        public SerialDevice Device { get; private set; }
        /// <summary>
        /// True after a successful open, then follows the GATT connection status, false again after
        /// CloseDevice.
        /// </summary>
        public bool IsDeviceConnected { get; private set; }
        public bool IsEnabledAutoReconnect { get; set; } = true;

        /// <summary>
        /// Connects over GATT and fills App.DevAccess.BLEDevice with the services and with the
        /// read, write and notify characteristics of the unit's own (not SIG-defined) service.
        /// </summary>
        public async Task<(bool, NotifyType, string)> OpenDeviceAsync(DeviceInformation deviceInformation, string deviceSelector)
        {
            // Set before anything is awaited, so the status shows the attempt while FromIdAsync
            // and the service reads run.
            BLE ble = App.DevAccess.BLEDevice;
            ble.ConnectionStatus = eConnectionStatus.Connecting;
            try
            {
                _bluetoothledevice = await BluetoothLEDevice.FromIdAsync(deviceInformation.Id);
                // A null device needs no CloseDevice: nothing has been opened yet, so only the
                // status goes back to NoConnected.
                if (_bluetoothledevice == null)
                {
                    ble.ConnectionStatus = eConnectionStatus.NoConnected;
                    return (false, NotifyType.ErrorMessage, $"Unable to reach {DeviceNameDisplay}");
                }
                // Uncached makes the read go to the device rather than to the system cache.
                GattDeviceServicesResult services = await _bluetoothledevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);
                if (services.Status != GattCommunicationStatus.Success)
                {
                    // CloseDevice also sets the status to Idle, replacing Connecting.
                    CloseDevice();
                    return (false, NotifyType.ErrorMessage, $"Unable to read the services of {DeviceNameDisplay}: {services.Status}");
                }
                // Only the service list is emptied here; the three characteristic slots are nulled
                // by CloseDevice, and the checks below fill a slot only while it is null.
                ble.Services.Clear();
                foreach (GattDeviceService service in services.Services)
                {
                    string name = DisplayHelpers.GetServiceName(service);
                    // A service whose characteristics cannot be read is still listed, with an
                    // empty list.
                    GattCharacteristicsResult characteristics = await service.GetCharacteristicsAsync(BluetoothCacheMode.Uncached);
                    List<Characteristic> list = new List<Characteristic>();
                    if (characteristics.Status == GattCommunicationStatus.Success)
                    {
                        foreach (GattCharacteristic gatt in characteristics.Characteristics)
                        {
                            GattCharacteristicProperties properties = gatt.CharacteristicProperties;
                            // Write counts either write kind; WriteAsync later uses
                            // WriteWithoutResponse when the characteristic offers it.
                            Characteristic characteristic = new Characteristic
                            {
                                Name = DisplayHelpers.GetCharacteristicName(gatt),
                                Read = properties.HasFlag(GattCharacteristicProperties.Read),
                                Write = properties.HasFlag(GattCharacteristicProperties.Write) || properties.HasFlag(GattCharacteristicProperties.WriteWithoutResponse),
                                Notify = properties.HasFlag(GattCharacteristicProperties.Notify),
                                ServiceCharacteristic = gatt
                            };
                            list.Add(characteristic);
                            // The unit's serial profile is a custom service; one characteristic
                            // may fill several roles.
                            if (name.StartsWith("Custom"))
                            {
                                // The first match wins across all custom services, in the order
                                // the device reports them; one characteristic with Read and Notify
                                // fills both of those slots.
                                if (characteristic.Read && ble.ReadCharacteristic == null) ble.ReadCharacteristic = gatt;
                                if (characteristic.Write && ble.WriteCharacteristic == null) ble.WriteCharacteristic = gatt;
                                if (characteristic.Notify && ble.NotifyCharacteristic == null) ble.NotifyCharacteristic = gatt;
                            }
                        }
                    }
                    // SIG-defined services are listed as well, with their characteristics, though
                    // they fill no slot.
                    ble.Services.Add(new Service { Name = name, DeviceService = service, Characteristics = list });
                }
                // Attached only once every service has been read; CloseDevice detaches it before
                // disposing the device.
                _bluetoothledevice.ConnectionStatusChanged += BluetoothLEDevice_ConnectionStatusChanged;
            }
            catch (Exception ex)
            {
                // Whatever services were already added to the list before the exception are
                // disposed here too.
                CloseDevice();
                return (false, NotifyType.ErrorMessage, $"Unable to connect to {DeviceNameDisplay}: {ex.Message}");
            }

            // Only a device that was opened is one to return to.
            DeviceInformation = deviceInformation;
            IsDeviceConnected = true;
            ble.IsDeviceConnected = true;
            ble.ConnectionStatus = eConnectionStatus.Connected;
            // Raised after both connected flags and the status are set, so handlers see the link
            // as open.
            OnDeviceConnected?.Invoke(this, deviceInformation);
            return (true, NotifyType.StatusMessage, $"Connected to {DeviceNameDisplay}");
        }

        private void BluetoothLEDevice_ConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            // Every status other than Connected counts as disconnected; the link is not reopened
            // and the characteristic slots are kept.
            bool connected = sender.ConnectionStatus == BluetoothConnectionStatus.Connected;
            IsDeviceConnected = connected;
            App.DevAccess.BLEDevice.IsDeviceConnected = connected;
            App.DevAccess.BLEDevice.ConnectionStatus = connected ? eConnectionStatus.Connected : eConnectionStatus.NoConnected;
        }

        /// <summary>Releases the GATT objects and marks the link closed.</summary>
        public void CloseDevice()
        {
            BLE ble = App.DevAccess.BLEDevice;
            // With the slots nulled below, WriteAsync no longer takes its BLE path and the
            // subscribe calls return false.
            foreach (Service service in ble.Services)
            {
                service.DeviceService?.Dispose();
            }
            ble.Services.Clear();
            ble.ReadCharacteristic = null;
            ble.WriteCharacteristic = null;
            ble.NotifyCharacteristic = null;
            if (_bluetoothledevice != null)
            {
                _bluetoothledevice.ConnectionStatusChanged -= BluetoothLEDevice_ConnectionStatusChanged;
                _bluetoothledevice.Dispose();
                _bluetoothledevice = null;
            }
            IsDeviceConnected = false;
            ble.IsDeviceConnected = false;
            // Idle marks a deliberate close, unlike NoConnected for a failed open or a drop;
            // OnDeviceClose is raised even if nothing was open, with the last opened device.
            ble.ConnectionStatus = eConnectionStatus.Idle;
            OnDeviceClose?.Invoke(this, DeviceInformation);
        }
    }
}
