using arinc429.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace arinc429.Helpers
{
    /// <summary>
    /// Access to the connected unit (App.DevAccess): writes go out over BLE or the FTDI serial link,
    /// and the replies that come back are cut into frames and land in Setting, CDARINC429,
    /// STATSChannel and the scope samples.
    /// </summary>
    public class AccessDeviceBase
    {
        #region privates
        private readonly SemaphoreSlim _writelock = new SemaphoreSlim(1, 1);
        private readonly List<byte> _rxbuffer = new List<byte>();
        private readonly Dictionary<string, DateTime> _lastreception = new Dictionary<string, DateTime>();
        private readonly HashSet<(int, byte)> _queued = new HashSet<(int, byte)>();
        private byte _capturemode;
        #endregion

        #region Properties
        public CFTDI SerialDevice { get; } = new CFTDI();
        public BLE BLEDevice { get; } = new BLE();
        public eConnection Connection { get; set; } = eConnection.BLE;
        public string PageHeader { get; set; } = string.Empty;
        public uint LastData { get; set; }
        public ushort LastRate { get; set; }
        public bool CleanningTransmission { get; set; }
        /// <summary>While true, received words are not put into CDARINC429.</summary>
        public bool NoParsing { get; set; }
        /// <summary>The last word received for each channel and label, and SDI where it is captured.</summary>
        public ConcurrentDictionary<string, ARINC429> CDARINC429 { get; } = new ConcurrentDictionary<string, ARINC429>();
        /// <summary>VT429 statistics, one per channel.</summary>
        public STATS[] STATSChannel { get; } = { new STATS(), new STATS(), new STATS(), new STATS() };
        /// <summary>Samples of the scope capture being received, in volts.</summary>
        public List<double> LScope { get; } = new List<double>();
        /// <summary>Samples of the last complete scope capture, in volts.</summary>
        public List<double> ScopeCollection { get; } = new List<double>();
        /// <summary>How long a scope capture may take, in ms.</summary>
        public int ScopeTimeOut { get; set; } = 5000;
        #endregion

        #region Events
        /// <summary>Raised with the samples (double[]) as sender when a scope capture is complete.</summary>
        public event collection_onchanged EventScopeCollectionOnChanged;
        #endregion

        public AccessDeviceBase()
        {
            SerialDevice.DataReceived += (sender, e) => Dispatch(SerialDevice.ReadData());
        }

        #region Methods
        /// <summary>
        /// Writes data over the selected link, one call at a time so that each call's bytes go out
        /// together. Over BLE the data is cut into chunks of MaxPduSize; multipleframes marks a
        /// buffer of several whole 8-byte queue frames, which are then never split across chunks.
        /// Returns the number of bytes written, 0 when nothing is connected.
        /// </summary>
        public async Task<int> WriteAsync(byte[] data, bool multipleframes = false)
        {
            int written = 0;
            // The unit captures by label, or by label and SDI on the channels that the capture
            // mode names (ReceiverSetting.GetCaptureMode: 1 channel 1, 2 channel 2, 3 both). The
            // rows of a channel whose capture changes were keyed the old way, so they go.
            if (data.Length == 2 && data[0] == (byte)eMessage.SetRxCaptureLabel)
            {
                int changed = _capturemode ^ data[1];
                foreach (string key in CDARINC429.Keys.Where(key => (changed & (key[0] == '1' ? 1 : 2)) != 0)) CDARINC429.TryRemove(key, out _);
                _capturemode = data[1];
            }
            await _writelock.WaitAsync();
            try
            {
                if (Connection == eConnection.BLE && BLEDevice.IsDeviceConnected && BLEDevice.WriteCharacteristic != null)
                {
                    int chunk = multipleframes ? BLEDevice.MaxPduSize - BLEDevice.MaxPduSize % 8 : BLEDevice.MaxPduSize;
                    GattWriteOption option = BLEDevice.WriteCharacteristic.CharacteristicProperties.HasFlag(GattCharacteristicProperties.WriteWithoutResponse)
                        ? GattWriteOption.WriteWithoutResponse : GattWriteOption.WriteWithResponse;
                    for (int i = 0; i < data.Length; i += chunk)
                    {
                        byte[] part = data.Skip(i).Take(chunk).ToArray();
                        GattCommunicationStatus status = await BLEDevice.WriteCharacteristic.WriteValueAsync(part.AsBuffer(), option);
                        if (status != GattCommunicationStatus.Success) break;
                        written += part.Length;
                    }
                }
                else if (SerialDevice.IsDeviceConnected)
                {
                    written = SerialDevice.Write(data);
                }
                if (written > 0) CountQueued(data);
            }
            finally
            {
                _writelock.Release();
            }
            return written;
        }

        /// <summary>
        /// Keeps the count of words queued on each transmit channel, as the VT429 statistics show
        /// it: a queue frame with a rate sets its slot, one with rate 0 clears it.
        /// </summary>
        private void CountQueued(byte[] data)
        {
            for (int i = 0; i + 8 <= data.Length && (data[i] == (byte)eMessage.SetTx429Queue || data[i] == (byte)eMessage.SetTx2429Queue); i += 8)
            {
                (int, byte) slot = (data[i] == (byte)eMessage.SetTx429Queue ? 0 : 1, data[i + 1]);
                if (data[i + 2] == 0 && data[i + 3] == 0) _queued.Remove(slot); else _queued.Add(slot);
            }
            STATSChannel[0].NumOfWordsInTxFIFO = _queued.Count(slot => slot.Item1 == 0);
            STATSChannel[1].NumOfWordsInTxFIFO = _queued.Count(slot => slot.Item1 == 1);
        }

        /// <summary>Turns on the notifications of the BLE notify characteristic, through which the replies arrive.</summary>
        public async Task<bool> SubscribeNotifyCharacteristic()
        {
            GattCharacteristic notify = BLEDevice.NotifyCharacteristic;
            if (notify == null) return false;
            notify.ValueChanged -= NotifyCharacteristic_ValueChanged;
            notify.ValueChanged += NotifyCharacteristic_ValueChanged;
            GattCommunicationStatus status = await notify.WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue.Notify);
            return status == GattCommunicationStatus.Success;
        }

        public async Task<bool> UnSubscribeNotifyCharacteristic()
        {
            GattCharacteristic notify = BLEDevice.NotifyCharacteristic;
            if (notify == null) return false;
            notify.ValueChanged -= NotifyCharacteristic_ValueChanged;
            GattCommunicationStatus status = await notify.WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue.None);
            return status == GattCommunicationStatus.Success;
        }

        private void NotifyCharacteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            Dispatch(Utilities.ReadBufferToBytes(args.CharacteristicValue));
        }

        /// <summary>Drops the bytes received and not yet parsed.</summary>
        public void ClearBuffer()
        {
            lock (_rxbuffer)
            {
                _rxbuffer.Clear();
            }
        }

        /// <summary>
        /// Takes bytes as they arrive from either link and handles every whole frame in them. A
        /// frame starts with its code (eMessage) and its length follows from the code; an unknown
        /// code is dropped byte by byte until a known one is found.
        /// </summary>
        public void Dispatch(byte[] data)
        {
            lock (_rxbuffer)
            {
                _rxbuffer.AddRange(data);
                while (_rxbuffer.Count > 0)
                {
                    int length = FrameLength(_rxbuffer);
                    if (length < 0)
                    {
                        _rxbuffer.RemoveAt(0);
                        continue;
                    }
                    if (length == 0 || _rxbuffer.Count < length) break;
                    byte[] frame = _rxbuffer.GetRange(0, length).ToArray();
                    _rxbuffer.RemoveRange(0, length);
                    HandleFrame(frame);
                }
            }
        }

        /// <summary>The length of the frame at the head of the buffer, 0 when not yet known, -1 for an unknown code.</summary>
        private static int FrameLength(List<byte> buffer)
        {
            switch ((eMessage)buffer[0])
            {
                case eMessage.LoadShapeMemory429LowLevelPulse:
                case eMessage.LoadShapeMemory429HighLevelPulse:
                case eMessage.GetMode:
                case eMessage.ResetBLE:
                    return 2;
                case eMessage.GetVersion:
                case eMessage.GetHISpeedRx429Queue:
                case eMessage.GetLOSpeedRx429Queue:
                case eMessage.GetHISpeedRx2429Queue:
                case eMessage.GetLOSpeedRx2429Queue:
                    return 5;
                case eMessage.AccessInternalFPGAMemory:
                    return 8;
                case eMessage.GetHISpeedScope:
                case eMessage.GetLOSpeedScope:
                    return buffer.Count < 3 ? 0 : 3 + 2 * ((buffer[1] << 8) | buffer[2]);
                default:
                    return -1;
            }
        }

        private void HandleFrame(byte[] frame)
        {
            switch ((eMessage)frame[0])
            {
                case eMessage.LoadShapeMemory429LowLevelPulse:
                    Setting.ACKLowLevel = true;
                    break;
                case eMessage.LoadShapeMemory429HighLevelPulse:
                    Setting.ACKHighLevel = true;
                    break;
                case eMessage.GetVersion:
                    Setting.HardwareVersion = $"{frame[1]:D2}.{frame[2]:D2}";
                    Setting.FirmwareVersion = $"{frame[3]:D2}.{frame[4]:D2}";
                    Setting.ACKMode = true;
                    break;
                case eMessage.GetMode:
                    // Bit 0 set: receiver 1 runs at low speed; bit 1 set: receiver 2 does.
                    Setting.RX1Speed = (frame[1] & 0x01) != 0 ? eFreqMode.LO : eFreqMode.HI;
                    Setting.RX2Speed = (frame[1] & 0x02) != 0 ? eFreqMode.LO : eFreqMode.HI;
                    Setting.ACKMode = true;
                    break;
                case eMessage.AccessInternalFPGAMemory:
                    ReceiveFPGAMemory(frame);
                    break;
                case eMessage.GetHISpeedRx429Queue:
                case eMessage.GetLOSpeedRx429Queue:
                case eMessage.GetHISpeedRx2429Queue:
                case eMessage.GetLOSpeedRx2429Queue:
                    ReceiveWord(frame);
                    break;
                case eMessage.GetHISpeedScope:
                case eMessage.GetLOSpeedScope:
                    ReceiveScope(frame);
                    break;
            }
        }

        /// <summary>
        /// The reply to a memory read (0x80) or write (0x70): the request's frame, carrying the
        /// content read or written. The acknowledgement is set last, since the waiters read the
        /// memory as soon as it is set.
        /// </summary>
        private static void ReceiveFPGAMemory(byte[] frame)
        {
            byte cmd = (byte)(frame[1] & 0xF0);
            int address = ((frame[1] & 0x01) << 16) | (frame[2] << 8) | frame[3];
            int content = (frame[4] << 24) | (frame[5] << 16) | (frame[6] << 8) | frame[7];
            if (cmd == 0x80 && address < Setting.FPGAMemory.Length)
            {
                Setting.FPGAMemory[address] = new FPGAMem(content, address);
            }
            Setting.ReceiveCheckSumFPGAMemory = (byte)frame.Sum(b => b);
            Setting.ACKFPGACommand = cmd;
            Setting.ACKFPGAMemory = true;
        }

        /// <summary>One received ARINC 429 word: bit 0x20 of the code is channel 2, bit 0x10 low speed.</summary>
        private void ReceiveWord(byte[] frame)
        {
            uint word = (uint)((frame[1] << 24) | (frame[2] << 16) | (frame[3] << 8) | frame[4]);
            string channel = (frame[0] & 0x20) != 0 ? "2" : "1";
            eFreqMode speed = (frame[0] & 0x10) != 0 ? eFreqMode.LO : eFreqMode.HI;
            if (channel == "1") Setting.RX1Speed = speed; else Setting.RX2Speed = speed;

            ARINC429 a429 = new ARINC429();
            a429.GetArinc429(word);
            a429.Channel = channel;
            DateTime now = DateTime.Now;
            // The rows are keyed as the unit captures: by label, with the SDI where it is captured.
            string key = channel + a429.Label + ((_capturemode & (channel == "1" ? 1 : 2)) != 0 ? a429.SDI : "");
            uint elapsed = _lastreception.TryGetValue(key, out DateTime last) ? (uint)(now - last).TotalMilliseconds : 0;
            _lastreception[key] = now;
            a429.TimeStamp = now;
            a429.ElapsedTime = elapsed;
            a429.Rate = elapsed.ToString();
            a429.DWord = word.ToString("X8");
            a429.Stamp = now.ToString("HH:mm:ss.fff");
            a429.Status = a429.CalculateInclusiveParity(word) == 1 ? "OK" : "PARITY";

            Count(STATSChannel[channel == "1" ? 0 : 1], a429, word, channel);
            if (!NoParsing)
            {
                // A new row per word: the views show the received object itself.
                CDARINC429[key] = a429;
            }
        }

        /// <summary>
        /// The VT429 counts of a channel: the labels seen, the history FIFO, the filter FIFO of the
        /// words that ReceiverFilter wants on that channel, and the words whose parity is not odd.
        /// The filter wants the words that match it and have the parity chosen; in TRIGGER mode,
        /// only from the first word that matches TriggerFilter on. TRAP filters as FILTER does.
        /// </summary>
        private static void Count(STATS stats, ARINC429 a429, uint word, string channel)
        {
            stats.Labels[a429.Label] = word.ToString("X8");
            stats.FIFOHistory.Add(a429);
            stats.NumOfWordsInHistoryFIFO = stats.FIFOHistory.Count;
            if (ReceiverFilter.Mode == eFilterMode.Trigger && !stats.Triggered)
            {
                stats.Triggered = (word & TriggerFilter.Mask) == (TriggerFilter.DWord & TriggerFilter.Mask);
            }
            if (ReceiverFilter.Mode != eFilterMode.None && (ReceiverFilter.Channel == eChannels.Both || ((int)ReceiverFilter.Channel).ToString() == channel)
                && (word & ReceiverFilter.Mask) == ReceiverFilter.Wanted
                && (a429.CalculateInclusiveParity(word) == 1) == (ReceiverFilter.Parity == eParity.ODD)
                && (ReceiverFilter.Mode != eFilterMode.Trigger || stats.Triggered))
            {
                stats.FIFOFilter.Add(a429);
            }
            stats.NumOfWordsInFilterFIFO = stats.FIFOFilter.Count;
            if (a429.CalculateInclusiveParity(word) == 0)
            {
                stats.NumOfWordsWithParityFaults++;
            }
        }

        /// <summary>A scope capture: its sample count, then each 10-bit sample in two bytes, turned into volts.</summary>
        private void ReceiveScope(byte[] frame)
        {
            // VDiv is read before OffSet, which uses the slope VDiv computes.
            double vdiv = Setting.VDiv;
            double offset = Setting.OffSet;
            LScope.Clear();
            for (int i = 3; i + 1 < frame.Length; i += 2)
            {
                LScope.Add((((frame[i] & 0x03) << 8 | frame[i + 1]) - offset) * vdiv);
            }
            ScopeCollection.Clear();
            ScopeCollection.AddRange(LScope);
            double[] samples = ScopeCollection.ToArray();
            EventScopeCollectionOnChanged?.Invoke(samples, new PropertyChangedEventArgs(eDeviceAccessProperties.ScopeReceived.ToString()));
        }
        #endregion
    }
}
