using System;
using System.Collections.Generic;
using arinc429.Models;
using FTD2XX_NET;
using System.Threading;
using static FTD2XX_NET.FTDI;

namespace arinc429.Helpers
{
    /// <summary>
    /// Wraps one FTDI device: opening by name, a background listener thread raising DataReceived on
    /// device events, and bit-bang mode changes.
    /// </summary>
    public class CFTDI
    {
        const int MaxBufferSize = 100;

        private FTDI _port;
        private bool _done = false;
        /// <summary>
        /// Device Description
        /// </summary>
        private string _name = "No device selected";

        /// <summary>
        /// Device SN
        /// </summary>
        string _sn = string.Empty;

        /// <summary>
        /// Device ID
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// Configured Baudrate
        /// </summary>
        public UInt32 BaudRate { get; set; } = 921600;


        /// <summary>
        /// Configured DataBits
        /// </summary>
        public UInt16 DataBits { get; set; } = 8;

        /// <summary>
        /// Configured Parity bits
        /// </summary>
        public byte Parity { get; set; }

        /// <summary>
        /// Configured StopBits
        /// </summary>
        public byte StopBits { get; set; }

        /// <summary>
        /// Configured Handshake method
        /// </summary>
        public byte Handshake { get; set; }
        bool _connected;
        public bool IsDeviceConnected { get { return _connected; } }

        static FT_STATUS ft_status;

        /// <summary>
        /// Read buffer data
        /// </summary>
        private byte[] _bufferread = new byte[MaxBufferSize];

        /// <summary>
        /// Pointer to write
        /// </summary>
        private int _ptrwrite;

        /// <summary>
        /// Pointer to read
        /// </summary>
        private int _prtread;

        /// <summary>
        /// Flag to set circular mode
        /// </summary>
        private bool _ptrCircular;

        /// <summary>
        /// List of devices
        /// </summary>
        private List<Device> ldevices = new List<Device>();
        private EventWaitHandle _ewaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// Dump for data request received from port event
        /// </summary>
        public event EventHandler DataReceived;

        /// <summary>
        /// Buffer read holder
        /// </summary>
        public byte[] BufferRead
        {
            get => _bufferread;
            set => _bufferread = value;
        }

        /// <summary>
        /// Holds FIFO1 to be read
        /// </summary>
        public int PointerRead
        {
            get => _prtread;
            set => _prtread = value;
        }
        /// <summary>
        /// Holds FIFO1 to be write
        /// </summary>
        public int PointerWrite
        {
            get => _ptrwrite;
            set => _ptrwrite = value;
        }

        /// <summary>
        /// Flag for circular mode
        /// </summary>
        public bool PointerCircular
        {
            get => _ptrCircular;
            set => _ptrCircular = value;
        }

        /// <summary>
        /// Device Description
        /// </summary>
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Device SN
        /// </summary>
        public string SerialNumber
        {
            // Everything after the first "SN" in the name, e.g. "DataX-100 SN1234" gives "1234".
            get { return _name.Contains("SN") ? _name.Substring(_name.IndexOf("SN") + 2) : String.Empty; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CFTDI()
        {
            _port = new FTDI();
        }

        /// <summary>
        /// run as secondary thread
        /// </summary>
        private void PortListener(EventWaitHandle waitHandle)
        {
            while (true)
            {
                waitHandle.WaitOne();
                if (_done)
                    break;
                if (DataReceived != null) DataReceived(this, System.EventArgs.Empty);
            }
        }
        private void StartListening(EventWaitHandle waitHandle)
        {
            _done = false;
            // A background thread, so that it does not keep the process alive once the window is closed.
            new Thread(() => PortListener(waitHandle)) { IsBackground = true }.Start();
        }
        private void StopListening(EventWaitHandle waitHandle)
        {
            // The flag must be set before signalling so the woken listener sees it and exits
            // instead of raising another event.
            _done = true;
            waitHandle.Set();
        }
        /// <summary>
        /// Init values for the device
        /// </summary>
        public void Initialize()
        {
            Id = string.Empty;
            Name = "No device selected";
        }

        /// <summary>
        /// Find all considered devices
        /// </summary>
        public void FindDevices()
        {
            uint devCount = 0;
            ft_status = _port.GetNumberOfDevices(ref devCount);
            // Create new device info list according to the number of devices
            FT_DEVICE_INFO_NODE[] devInfo = new FT_DEVICE_INFO_NODE[devCount];
            _port.GetDeviceList(devInfo);
            ldevices.Clear();
            for (uint i = 0; i < devCount; i++)
            {
                ldevices.Add(new Device
                {
                    Index = (int)i,
                    Name = $"DataX-100 SN{(devInfo[i].SerialNumber.Length > 4 ? devInfo[i].SerialNumber.Substring(devInfo[i].SerialNumber.Length - 4) : "?")}",
                    Description = devInfo[i].Description,
                    Id = devInfo[i].ID,
                    SerialNumber = devInfo[i].SerialNumber
                });
            }
        }

        /// <summary>
        /// Open device
        /// </summary>
        /// <returns>True if success</returns>
        public bool OpenDevice()
        {
            // Devices are matched by display name, so FindDevices must have run and Name must be
            // set to one of its names first.
            var device = ldevices.Find((Device d) => d.Name == _name);
            ft_status = FT_STATUS.FT_DEVICE_NOT_FOUND;

            if (device != null)
            {
                ft_status = _port.OpenBySerialNumber(device.SerialNumber);
                if (ft_status == FT_STATUS.FT_OK)
                {
                    ft_status = _port.SetFlowControl((UInt16)(FT_FLOW_CONTROL.FT_FLOW_RTS_CTS), 0x00, 0x00);
                    // Only the latency result is checked afterwards; a flow-control failure is
                    // overwritten.
                    ft_status = _port.SetLatency(1);
                }
                if (ft_status == FT_STATUS.FT_OK)
                {
                    ft_status = _port.SetDataCharacteristics(8, 0, 0);
                }
                if (ft_status == FT_STATUS.FT_OK)
                {
                    // The listener thread is started before event notification is enabled, so no
                    // early signal is missed.
                    StartListening(_ewaitHandle);
                    // A mask of 255 requests notification for all event types on the shared
                    // auto-reset handle.
                    _port.SetEventNotification(255,_ewaitHandle);
                }
            }
            // Connected only when every step through data characteristics succeeded.
            _connected = ft_status == FT_STATUS.FT_OK;
            return ft_status == FT_STATUS.FT_OK;
        }

        /// <summary>
        /// CLose USB port
        /// </summary>
        public void CloseDevice()
        {
            if (_port.IsOpen)
            {
                // The listener is stopped only if the close succeeds; on failure the thread keeps
                // waiting.
                ft_status = _port.Close();
                if (ft_status == FT_STATUS.FT_OK)
                {
                    StopListening(_ewaitHandle);
                    _connected = false;
                }
            }
        }

        /// <summary>
        /// Set bitbang mode to transmit data
        /// </summary>
        /// <param name="mode">Selected bit bang mode</param>
        public void SetBitBang(byte mode)
        {
            if (_port.IsOpen)
            {
                // Modes 0 and 3 share settings; unknown modes leave the port unchanged. Mode 1
                // uses a higher baud rate than the others.
                switch (mode)
                {
                    case 0:
                    case 3:
                        ft_status = _port.SetBaudRate(0x1C200);
                        ft_status = _port.SetBitMode(0xf0, 0x20);
                        break;
                    case 1:
                        ft_status = _port.SetBaudRate(0xE1000);
                        ft_status = _port.SetBitMode(0xf1, 0x20);
                        break;
                    case 2:
                        ft_status = _port.SetBaudRate(0x1C200);
                        ft_status = _port.SetBitMode(0xf2, 0x20);
                        break;
                    default:
                        return;
                }
            }
        }


        /// <summary>
        /// Restore standard mode
        /// </summary>
        /// <param name="mode">Selected bit bang mode</param>
        public void CleanBitBang(byte mode)
        {
            if (_port.IsOpen)
            {
                // Mode 2 restores the same bit mode it set, while the other modes switch to 0x07.
                switch (mode)
                {
                    case 0:
                    case 3:
                        ft_status = _port.SetBitMode(0x07, 0x20);
                        break;
                    case 1:
                        ft_status = _port.SetBitMode(0x07, 0x20);
                        break;
                    case 2:
                        ft_status = _port.SetBitMode(0xf2, 0x20);
                        break;
                    default:
                        return;
                }
            }
        }
        /// <summary>
        /// REad data from port buffer
        /// </summary>
        /// <returns>Bytes read</returns>
        public byte[] ReadData()
        {
            // Reads whatever is queued now; returns an empty array when nothing is pending, and
            // read status is not checked.
            uint avail = 0;
            _port.GetRxBytesAvailable(ref avail);
            byte[] buffer = new byte[avail];
            uint bytesRead = 0;
            _port.Read(buffer, avail,ref bytesRead );
            return buffer;
        }

        /// <summary>
        /// Write data to port
        /// </summary>
        /// <param name="data">data to write</param>
        /// <returns>Number of bytes written</returns>
        public int Write(byte[] data)
        {
            uint ret = 0;
            // Returns the count actually written, which can be less than data.Length.
            ft_status = _port.Write(data, data.Length, ref ret);
            return (int)ret;
        }
    }
}
