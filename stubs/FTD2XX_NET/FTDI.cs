// Stand-in for FTDI's D2XX .NET wrapper (FTD2XX_NET.FTDI): it stands for a USB device, and here no
// device is attached. Only the members that Helpers/CFTDI.cs calls are declared. With the hardware,
// the vendor's FTD2XX_NET assembly takes its place.
using System;
using System.Threading;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED
        }

        public class FT_DEVICE_INFO_NODE
        {
            public uint ID;
            public string SerialNumber = string.Empty;
            public string Description = string.Empty;
        }

        public class FT_FLOW_CONTROL
        {
            public const UInt16 FT_FLOW_RTS_CTS = 0x0100;
        }

        /// <summary>No device is ever open.</summary>
        public bool IsOpen => false;

        /// <summary>
        /// Always reports zero devices, unlike the D2XX wrapper, which counts the FTDI devices
        /// attached.
        /// </summary>
        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = 0;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            for (int i = 0; i < devicelist.Length; i++)
                devicelist[i] = new FT_DEVICE_INFO_NODE();
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Never opens a device, unlike the wrapper, which opens the attached device with that
        /// serial number.
        /// </summary>
        public FT_STATUS OpenBySerialNumber(string serialnumber) => FT_STATUS.FT_DEVICE_NOT_FOUND;

        public FT_STATUS Close() => FT_STATUS.FT_OK;

        public FT_STATUS SetFlowControl(UInt16 FlowControl, byte Xon, byte Xoff) => FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS SetLatency(byte Latency) => FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) => FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS SetEventNotification(UInt32 eventmask, EventWaitHandle eventhandle) => FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS SetBaudRate(UInt32 BaudRate) => FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS SetBitMode(byte Mask, byte BitMode) => FT_STATUS.FT_DEVICE_NOT_OPENED;

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            RxQueue = 0;
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
