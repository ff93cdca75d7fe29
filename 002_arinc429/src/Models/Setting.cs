/*
 * Keeps the unit's ARINC 429 settings as static state, where each device parameter has a cached
 * field and a slot in the FPGAMemory map. A getter returns the slot's Value unless the slot is
 * null or its Content equals NoData, and then falls back to the field; a setter updates the field
 * and writes scaled Content into the slot. Point counts derived from speed, frequency, duty cycle
 * and edge time feed IsValidForPulse, which the timing setters use to roll back a value, and
 * GetPulse, which builds a sampled pulse from calibration words. The other members pack flags into
 * mode bytes, parse the product key into add-in flags, and poll acknowledgement flags under
 * timeouts.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using arinc429.Helpers;

namespace arinc429.Models
{
	public static class Setting
	{
		/// <summary>
		/// Fallbacks returned when the matching map slot is null or reports NoData; each setter
		/// also overwrites its field, so the field holds the last value set even while the slot
		/// wins.
		/// </summary>
		private static double _nulllevel = 0.0d;
		private static double _highvoltage = 10;
		private static double _lowvoltage = -10;
		private static double _dutycycle = 50;
		private static double _highrisefalltime = 1.5;
		private static double _lowrisefalltime = 10;
		private static double _highspeedfreq = 100;
		private static double _lowspeedfreq = 12.5;
		/// <summary>
		/// Unlike the fields around them, _vdiv and _offset are caches that the VDiv and OffSet
		/// getters overwrite whenever the calibration words are present.
		/// </summary>
		private static double _vdiv = 0.039122;
		private static double _offset = 512;
		/// <summary>
		/// Default receive thresholds in volts; Thresholds turns them into the map's counts, 3.8
		/// becoming 609 and -3.8 becoming 415.
		/// </summary>
		private static double _nulltoone = 3.8;
		private static double _onetonull = 3.2;
		private static double _nulltozero = -3.8;
		private static double _zerotonull = -3.2;

		/// <summary>
		/// Numerators of NumberOfPoints: 12800 / 100 and 1600 / 12.5 both give 128 points with the
		/// default frequencies.
		/// </summary>
		public const int HIResolution = 12800;
		public const int LOResolution = 1600;

		/// <summary>
		/// The getter returns only this field; Master and LevelShifting carry what reaches the map.
		/// </summary>
		private static eOutputType _outptype = eOutputType.Master;

		private static bool _txonoff = true;
		private static bool _rx1onoff = true;
		private static bool _rx2onoff = true;

		private static bool _levelshifting = false;
		private static bool _master = true;
		private static bool _acklowlevel = false;
		private static bool _ackhighlevel = false;
		private static bool _ackmode = false;
		private static bool _ackfpgamem = false;
		private static bool _waveformsmooth = true;

		/// <summary>
		/// The command echoed with the last memory acknowledgement, compared by
		/// WasFPGAMemoryAddressReceived against the command it waits for.
		/// </summary>
		private static byte _ackfpgacmd = 0;

		private static eReceiverMode _rx1mode = eReceiverMode.Listening;
		private static eReceiverMode _rx2mode = eReceiverMode.Listening;
		private static e429Load _429load = e429Load.OneLoad;
		private static eFreqMode _txspeed = eFreqMode.LO;
		private static eFreqMode _rx1speed = eFreqMode.LO;
		private static eFreqMode _rx2speed = eFreqMode.LO;
		private static bool _tx2onoff = true;
		private static eFreqMode _tx2speed = eFreqMode.LO;

		/// <summary>
		/// WasFPGSMemoryWritten treats a write as confirmed only when these two bytes match.
		/// </summary>
		private static byte _sendchksumfpgamem = 0;
		private static byte _rcvchksumfpgamem = 0;

		private static string _firmwareversion = "";
		private static string _hardwareversion = "";
		private static string _productkey = "";

		private const double VMult = 1.0187;
		/// <summary>
		/// Divisor applied to the calibration volts in GetPulse before they become counts per volt.
		/// </summary>
		private const double OneLoadMult = 0.99071;
		/// <summary>
		/// Sentinel Content value meaning the device has not reported a slot, so its getter falls
		/// back to the cached field.
		/// </summary>
		public const double NoData = -1;

		/// <summary>
		/// One slot per eFPGAMapMemory name, indexed by casting the enum member; every slot starts
		/// null, and every access below checks for null first.
		/// </summary>
		private static FPGAMem[] _fpgamem = new FPGAMem[Enum.GetNames(typeof(eFPGAMapMemory)).Length];

		public static FPGAMem[] FPGAMemory
		{
			get { return _fpgamem; }
			set { _fpgamem = value; }
		}

		public static double SpinTick { get; set; }

		/// <summary>
		/// Computes volts per count from the calibration pair at DA 768 and 256 when all four words
		/// exist, caching the result in _vdiv; otherwise it returns the last cache. Example: 10 V
		/// and -10 V at counts 768 and 256 give 20 / 512 = 0.0390625.
		/// </summary>
		public static double VDiv
		{
			get
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA768] != null && _fpgamem[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA256] != null &&
					_fpgamem[(Int32)eFPGAMapMemory.Cal429DAADCountsAD768] != null &&           _fpgamem[(Int32)eFPGAMapMemory.Cal429DAADCountsAD256] != null)
				{
					_vdiv = (_fpgamem[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA768].Value - _fpgamem[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA256].Value) /
						(_fpgamem[(Int32)eFPGAMapMemory.Cal429DAADCountsAD768].Value - _fpgamem[(Int32)eFPGAMapMemory.Cal429DAADCountsAD256].Value);
				}
				return _vdiv;
			}
		}

		/// <summary>
		/// Reads the _vdiv field, not VDiv, so VDiv must be read first for the offset to use fresh
		/// calibration. Example: count 512 at 0 V gives 512 - 0 / _vdiv = 512.
		/// </summary>
		public static double OffSet
		{
			get
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.Cal429DAADCountsAD512] != null && _fpgamem[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA512] != null)
				{
					_offset = _fpgamem[(Int32)eFPGAMapMemory.Cal429DAADCountsAD512].Value - (_fpgamem[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA512].Value / _vdiv);
				}
				return _offset;
			}
		}

		public static String FirmwareVersion
		{
			get { return _firmwareversion; }
			set { _firmwareversion = value; }
		}

		public static String HardwareVersion
		{
			get { return _hardwareversion; }
			set { _hardwareversion = value; }
		}

		/// <summary>
		/// Taken from the file version of the running assembly, not from any device word.
		/// </summary>
		public static String ApplicationVersion
		{
			get
			{
				return System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
			}
		}

		/// <summary>
		/// A reported slot counts as master only when its Value is exactly 1; any other reported
		/// value reads as slave.
		/// </summary>
		public static bool Master
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster] == null || _fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster].Value == 1;
				}
				return _master;
			}
			set 
			{ 
				_master = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster].Content = _master ? 1 : 0;
				}
			}
		}

		public static bool LevelShifting
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.LevelShifting] != null && !(_fpgamem[(Int32)eFPGAMapMemory.LevelShifting] == null || _fpgamem[(Int32)eFPGAMapMemory.LevelShifting].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.LevelShifting].Value == 1;
				}
				return _levelshifting; 
			}
			set 
			{
				_levelshifting = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.LevelShifting] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.LevelShifting].Content = _levelshifting ? 1 : 0;
				}
			}
		}

		public static Boolean ACKFPGAMemory
		{
			get { return _ackfpgamem ; }
			set { _ackfpgamem = value; }
		}

		public static Boolean WaveformSmooth
		{
			get { return _waveformsmooth; }
			set { _waveformsmooth = value; }
		}

		public static byte SendCheckSumFPGAMemory
		{ 
			get { return _sendchksumfpgamem ; }
			set { _sendchksumfpgamem = value; }
		}

		public static byte ReceiveCheckSumFPGAMemory
		{ 
			get { return _rcvchksumfpgamem ; }
			set { _rcvchksumfpgamem = value; }
		}

		public static byte ACKFPGACommand
		{ 
			get { return _ackfpgacmd; }
			set { _ackfpgacmd = value; }
		}

		/// <summary>
		/// Master leaves LevelShifting as it was; only the two slave choices set it.
		/// </summary>
		public static eOutputType OutPutType 
		{
			get { return _outptype; }
			set 
			{
				_outptype = value;
				switch(_outptype)
				{
					case eOutputType.Master:
						Master = true;
						break;
					case eOutputType.SlaveLevelShifting:
						Master = false;
						LevelShifting = true;
						break;
					case eOutputType.SlaveNoLevelShifting:
						Master = false;
						LevelShifting = false;
						break;
				}
			}
		}

		/// <summary>
		/// Volts go into the map as millivolts.
		/// </summary>
		public static Double HighVoltage
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel] != null && !( _fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel] == null || _fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel].Value;
				}
				return _highvoltage; 
			}
			set 
			{
				_highvoltage = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel] != null)
				{
					// The cast truncates toward zero, so 9.9996 V stores 9999;
					// UpdateFPGAMemoryContent rounds and would store 10000.
					_fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel].Content = (int)(_highvoltage * 1000);
				}
			}
		}

		public static double LowVoltage 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel] != null && !(_fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel] == null || _fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel].Value;
				}
				return _lowvoltage; 
			}
			set 
			{
				_lowvoltage = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel].Content = (int)(_lowvoltage * 1000);
				}
			}
		}

		public static double NullLevel 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel] != null && !(_fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel] == null || _fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel].Value;
				}
				return _nulllevel; 
			}
			set 
			{
				_nulllevel = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel].Content = (int)(_nulllevel * 1000);
				}
			}
		}

		public static double DutyCycle 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.DutyCycle] != null && !(_fpgamem[(Int32)eFPGAMapMemory.DutyCycle] == null || _fpgamem[(Int32)eFPGAMapMemory.DutyCycle].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.DutyCycle].Value;
				}
				return _dutycycle; 
			}
			set 
			{
				// A value that leaves no room for the pulse's edges is not taken.
				bool valid = IsValidForPulse;
				// The old value is read through the getter, so a reported slot value is what gets
				// restored, not the cached field.
				double old = DutyCycle;
				_dutycycle = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.DutyCycle] != null)
				{
					// Truncated to a whole percent, so 50.7 is stored as 50 while the field keeps
					// 50.7.
					_fpgamem[(Int32)eFPGAMapMemory.DutyCycle].Content = (int)_dutycycle;
				}
				// The restoring call starts from an invalid state, so its own check sees valid as
				// false and it does not recurse further. A value set while the state is already
				// invalid is kept.
				if (valid && !IsValidForPulse) DutyCycle = old;
			}
		}

		public static double HighRiseFallTime 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime] != null && !(_fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime] == null || _fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime].Value  ;
				}
				return _highrisefalltime; 
			}
			set 
			{
				// A value that leaves no room for the pulse's edges is not taken.
				bool valid = IsValidForPulse;
				double old = HighRiseFallTime;
				_highrisefalltime = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime] != null)
				{
					// Microseconds are stored as thousandths, so 1.5 becomes 1500.
					_fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime].Content = (int)(_highrisefalltime * 1000);
				}
				if (valid && !IsValidForPulse) HighRiseFallTime = old;
			}
		}

		public static double LowRiseFallTime 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime] != null && !(_fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime] == null || _fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime].Value  ;
				}
				return _lowrisefalltime; 
			}
			set 
			{
				// A value that leaves no room for the pulse's edges is not taken.
				bool valid = IsValidForPulse;
				double old = LowRiseFallTime;
				_lowrisefalltime = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime].Content = (int)(_lowrisefalltime * 1000);
				}
				if (valid && !IsValidForPulse) LowRiseFallTime = old;
			}
		}

		public static double HighSpeedFreq 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq] != null && !(_fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq] == null || _fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq].Value ;
				}
				return _highspeedfreq;
			}
			set 
			{
				// Equal or non-positive values are ignored, so the cached frequency used as a
				// divisor in NumberOfPoints never becomes zero or negative through this setter. A
				// value that leaves no room for the pulse's edges is not taken.
				if (HighSpeedFreq != value && value > 0)
				{
					bool valid = IsValidForPulse;
					double old = HighSpeedFreq;
					_highspeedfreq = value;
					if (_fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq] != null)
					{
						_fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq].Content = (int)(_highspeedfreq * 1000);
					}
					if (valid && !IsValidForPulse) HighSpeedFreq = old;
				}
			}
		}

		public static double LowSpeedFreq
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq] != null && !(_fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq] == null || _fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq].Value ;
				}
				return _lowspeedfreq; 
			}
			set 
			{
				// Same guard as HighSpeedFreq: equal or non-positive values are dropped, which
				// keeps the LowSpeedFreq divisor in NumberOfPoints above zero through this setter.
				if (LowSpeedFreq != value && value > 0)
				{
					bool valid = IsValidForPulse;
					double old = LowSpeedFreq;
					_lowspeedfreq = value;
					if (_fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq] != null)
					{
						_fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq].Content = (int)(_lowspeedfreq * 1000);
					}
					if (valid && !IsValidForPulse) LowSpeedFreq = old;
				}
			}
		}

		/// <summary>
		/// Like the other on/off slots, a reported Value of 1 means on and anything else means off.
		/// </summary>
		public static bool TXOnOff
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.Transmitter429] != null && !(_fpgamem[(Int32)eFPGAMapMemory.Transmitter429] == null || _fpgamem[(Int32)eFPGAMapMemory.Transmitter429].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.Transmitter429].Value == 1;
				}
				return _txonoff; 
			}
			set 
			{
				_txonoff = value; 
				if (_fpgamem[(Int32)eFPGAMapMemory.Transmitter429] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.Transmitter429].Content = _txonoff ? 1 : 0;
				}
			}
		}

		public static bool TX2OnOff
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.Transmitter2429] != null && !(_fpgamem[(Int32)eFPGAMapMemory.Transmitter2429] == null || _fpgamem[(Int32)eFPGAMapMemory.Transmitter2429].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.Transmitter2429].Value == 1;
				}
				return _tx2onoff; 
			}
			set 
			{
				_tx2onoff = value; 
				if (_fpgamem[(Int32)eFPGAMapMemory.Transmitter2429] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.Transmitter2429].Content = _tx2onoff ? 1 : 0;
				}
			}
		}

		public static bool RX1OnOff 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429] == null || _fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429].Value == 1;
				}
				return _rx1onoff; 
			}
			set 
			{
				_rx1onoff = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429].Content = _rx1onoff ? 1 : 0;
				}
			}
	}


		public static bool RX2OnOff 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429] == null || _fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429].Value == 1;
				}
				return _rx2onoff; 
			}
			set 
			{
				_rx2onoff = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429].Content = _rx2onoff ? 1 : 0;
				}
			}
		}

		/// <summary>
		/// The receiver modes and receiver speeds live only in their fields and have no map slot;
		/// the mode bytes read RX1Mode and RX2Mode directly.
		/// </summary>
		public static eReceiverMode RX1Mode 
		{
			get { return _rx1mode; }
			set { _rx1mode = value; }
		}

		public static eReceiverMode RX2Mode 
		{ 
			get { return _rx2mode; }
			set { _rx2mode = value; }
		}

		/// <summary>
		/// A reported Value is truncated to int and cast to the enum, so the map must hold the
		/// enum's own numeric values.
		/// </summary>
		public static eFreqMode TXSpeed 
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.TXSpeed] != null && !(_fpgamem[(Int32)eFPGAMapMemory.TXSpeed] == null || _fpgamem[(Int32)eFPGAMapMemory.TXSpeed].Content == NoData))
				{
					return (eFreqMode)((int)_fpgamem[(Int32)eFPGAMapMemory.TXSpeed].Value);
				}
				return _txspeed; 
			}
			set 
			{ 
				// A speed whose pulse leaves no room for the edges is not taken.
				bool valid = IsValidForPulse;
				eFreqMode old = TXSpeed;
				_txspeed = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.TXSpeed] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.TXSpeed].Content = (int)_txspeed;
				}
				// Same rollback as DutyCycle: a speed switch that leaves no room for the edges is
				// undone.
				if (valid && !IsValidForPulse) TXSpeed = old;
			}
		}

		/// <summary>
		/// No rollback here, because the pulse point counts read only TXSpeed.
		/// </summary>
		public static eFreqMode TX2Speed
		{
			get 
			{ 
				if (_fpgamem[(Int32)eFPGAMapMemory.TX2Speed] != null && !(_fpgamem[(Int32)eFPGAMapMemory.TX2Speed] == null || _fpgamem[(Int32)eFPGAMapMemory.TX2Speed].Content == NoData))
				{
					return (eFreqMode)((int)_fpgamem[(Int32)eFPGAMapMemory.TX2Speed].Value);
				}
				return _tx2speed; 
			}
			set 
			{ 
				_tx2speed = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.TX2Speed] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.TX2Speed].Content = (int)_tx2speed;
				}
			}
		}

		public static eFreqMode RX1Speed
		{
			get { return _rx1speed; }
			set { _rx1speed = value; }
		}

		public static eFreqMode RX2Speed 
		{
			get { return _rx2speed; }
			set { _rx2speed = value; }
		}

		/// <summary>
		/// The enum value 0 selects 12800 over HighSpeedFreq and any other value selects 1600 over
		/// LowSpeedFreq; the quotient is truncated, so 1600 / 12.3 = 130.08 gives 130.
		/// </summary>
		public static int NumberOfPoints
		{
			get { return (int)(((int)TXSpeed == 0) ? (HIResolution/HighSpeedFreq) : (LOResolution/LowSpeedFreq)); }
		}

		public static int NumberOfPointsRiseFall
		{
			get
			{
				// Edge time in microseconds over a fixed step. At the defaults, LO gives 10e-6 /
				// 6.25e-7 = 16 and HI gives 1.5e-6 / 7.8125e-8 = 19.2. Smoothed, the counts become
				// round(16π / 1.85459) = 27 and round(19.2π / 1.85459) = 33; linear, they become
				// round(16 / 0.8) = 20 and round(19.2 / 0.8) = 24.
				double nt = (TXSpeed == eFreqMode.LO) ? ((LowRiseFallTime/1000000.0)/(6.25E-7)) : ((HighRiseFallTime/1000000.0)/(7.8125E-8));
				return (int)((WaveformSmooth) ? Math.Round((nt*Math.PI)/1.85459,0) : Math.Round(nt/0.8,0));
			}
		}

		public static int NumberOfPointsActive
		{
			// The share of the period at the high or low level, rounded: 128 * 50 / 100 = 64.
			get { return (int)(Math.Round((NumberOfPoints*DutyCycle/100),0)); }
		}

		public static int NumberOfPointsNullLevel
		{
			// The rest of the period at the null level, 128 - 64 = 64 at the defaults; GetPulse
			// splits it evenly around the active part.
			get { return NumberOfPoints - NumberOfPointsActive; }
		}

		public static bool IsValidForPulse
		{
			// An edge must be shorter than both the active part and the null part. Defaults: 27 <
			// 64 and 27 < 64, so the pulse is valid; at 97 % duty the null part shrinks to 4
			// points and the pulse is invalid.
			get { return (NumberOfPointsRiseFall < NumberOfPointsActive && NumberOfPointsRiseFall < NumberOfPointsNullLevel); }
		}

		public static Boolean ACKLowLevel
		{
			get { return _acklowlevel; }
			set { _acklowlevel = value; }
		}

		public static Boolean ACKHighLevel
		{
			get { return _ackhighlevel; }
			set { _ackhighlevel = value; }
		}

		public static Boolean ACKMode
		{
			get { return _ackmode; }
			set { _ackmode = value; }
		}

		public static e429Load OneFullLoad
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.Load429] != null && !(_fpgamem[(Int32)eFPGAMapMemory.Load429] == null || _fpgamem[(Int32)eFPGAMapMemory.Load429].Content == NoData))
				{
					return (e429Load)((int)_fpgamem[(Int32)eFPGAMapMemory.Load429].Value);
				}
				return _429load; 
			}
			set 
			{
				_429load = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.Load429] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.Load429].Content = (int)_429load;
				}
			}
		}

		/// <summary>
		/// Each of the five key words is printed as upper-case hex without padding, and a missing
		/// or unreported word becomes FFFFF. The result is cached in _productkey, which the add-in
		/// flags parse, so this getter must run before them or they all read false.
		/// </summary>
		public static string ProductKey
		{
			get
			{
				StringBuilder sb = new StringBuilder();                         
				//base 16 integer
				sb.Append((_fpgamem[(Int32)eFPGAMapMemory.ProductKey1] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ProductKey1] == null || _fpgamem[(Int32)eFPGAMapMemory.ProductKey1].Content == NoData)) ? _fpgamem[(Int32)eFPGAMapMemory.ProductKey1].Content.ToString("X") : "FFFFF");
				sb.Append("-");
				sb.Append((_fpgamem[(Int32)eFPGAMapMemory.ProductKey2] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ProductKey2] == null || _fpgamem[(Int32)eFPGAMapMemory.ProductKey2].Content == NoData)) ? _fpgamem[(Int32)eFPGAMapMemory.ProductKey2].Content.ToString("X") : "FFFFF");
				sb.Append("-");
				sb.Append((_fpgamem[(Int32)eFPGAMapMemory.ProductKey3] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ProductKey3] == null || _fpgamem[(Int32)eFPGAMapMemory.ProductKey3].Content == NoData)) ? _fpgamem[(Int32)eFPGAMapMemory.ProductKey3].Content.ToString("X") : "FFFFF");
				sb.Append("-");
				sb.Append((_fpgamem[(Int32)eFPGAMapMemory.ProductKey4] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ProductKey4] == null || _fpgamem[(Int32)eFPGAMapMemory.ProductKey4].Content == NoData)) ? _fpgamem[(Int32)eFPGAMapMemory.ProductKey4].Content.ToString("X") : "FFFFF");
				sb.Append("-");
				sb.Append((_fpgamem[(Int32)eFPGAMapMemory.ProductKey5] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ProductKey5] == null || _fpgamem[(Int32)eFPGAMapMemory.ProductKey5].Content == NoData)) ? _fpgamem[(Int32)eFPGAMapMemory.ProductKey5].Content.ToString("X") : "FFFFF");

				_productkey = sb.ToString();

				return _productkey;
			}
		}

		/// <summary>
		/// Tests the character at index 1 of the 32-bit string, which is bit 30 of the edition
		/// number.
		/// </summary>
		public static bool IsVT429Included
		{
			get 
			{
				bool b = false;
				string s = GetAddInsFromProductKey(_productkey);
				if (s.Length > 0 && s.Length >= 1 && s.Substring(1,1).Contains("1"))
				{
					b = true;
				}
				return b;
			}
		}

		/// <summary>
		/// Tests index 2, bit 29 of the edition number.
		/// </summary>
		public static bool IsDT400HIncluded
		{
			get 
			{
				bool b = false;
				string s = GetAddInsFromProductKey(_productkey);
				if (s.Length > 0 && s.Length >= 2 && s.Substring(2,1).Contains("1"))
				{
					b = true;
				}
				return b;
			}
		}

		/// <summary>
		/// Tests index 3, bit 28 of the edition number.
		/// </summary>
		public static bool IsEngUnitsIncluded
		{
			get 
			{
				bool b = false;
				string s = GetAddInsFromProductKey(_productkey);
				if (s.Length > 0 && s.Length >= 3 && s.Substring(3,1).Contains("1"))
				{
					b = true;
				}
				return b;
			}
		}

		/// <summary>
		/// True when either of the VT429 or DT400H flags is set.
		/// </summary>
		public static bool IsSimulationIncluded
		{
			get { return (IsVT429Included || IsDT400HIncluded); }
		}

		public static Double NullToOne
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.NullToOne] != null && !(_fpgamem[(Int32)eFPGAMapMemory.NullToOne] == null || _fpgamem[(Int32)eFPGAMapMemory.NullToOne].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.NullToOne].Value;
				}
				return _nulltoone; 
			}
			set 
			{
				_nulltoone = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.NullToOne] != null)
				{
					// Stored in threshold counts, not volts: 3.8 becomes round(97.418) + 512 =
					// 609.
					_fpgamem[(Int32)eFPGAMapMemory.NullToOne].Content = Thresholds(_nulltoone);
				}
			}
		}

		public static Double OneToNull
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.OneToNull] != null && !(_fpgamem[(Int32)eFPGAMapMemory.OneToNull] == null || _fpgamem[(Int32)eFPGAMapMemory.OneToNull].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.OneToNull].Value;
				}
				return _onetonull ; 
			}
			set 
			{
				_onetonull = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.OneToNull] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.OneToNull].Content = Thresholds(_onetonull);
				}
			}
		}

		public static Double ZeroToNull
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.ZeroToNull] != null && !(_fpgamem[(Int32)eFPGAMapMemory.ZeroToNull] == null || _fpgamem[(Int32)eFPGAMapMemory.ZeroToNull].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.ZeroToNull].Value;
				}
				return _zerotonull ; 
			}
			set 
			{
				_zerotonull = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.ZeroToNull] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.ZeroToNull].Content = Thresholds(_zerotonull);
				}
			}
		}

		public static Double NullToZero
		{
			get 
			{
				if (_fpgamem[(Int32)eFPGAMapMemory.NullToZero] != null && !(_fpgamem[(Int32)eFPGAMapMemory.NullToZero] == null || _fpgamem[(Int32)eFPGAMapMemory.NullToZero].Content == NoData))
				{
					return _fpgamem[(Int32)eFPGAMapMemory.NullToZero].Value;
				}
				return _nulltozero; 
			}
			set 
			{
				_nulltozero = value;
				if (_fpgamem[(Int32)eFPGAMapMemory.NullToZero] != null)
				{
					_fpgamem[(Int32)eFPGAMapMemory.NullToZero].Content = Thresholds(_nulltozero);
				}
			}
		}

		/// <summary>
		/// Rounds v * 25.63636 to the nearest whole number and adds 512, so 0 V maps to 512, 3.2 V
		/// to 82 + 512 = 594 and -3.2 V to 430. The getters for these thresholds return the slot's
		/// Value as it stands and do not invert this scaling.
		/// </summary>
		public static int Thresholds(double v)
		{
			return (int)(Math.Round(v * 25.63636, 0) + 512);
		}

		/// <summary>
		/// Puts what the getters give, the values the device reported or else the cached fields,
		/// into the memory map with the setters' scaling, rounded so that a reported word comes back
		/// as it was. Receiver modes and receiver speeds are not part of the map.
		/// </summary>
		public static void UpdateFPGAMemoryContent()
		{
			if(_fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.ModeSlaveMaster].Content = Master ? 1 : 0;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.LevelShifting] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.LevelShifting].Content = LevelShifting ? 1 : 0;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.PulseHighLevel].Content = (int)Math.Round(HighVoltage * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.PulseLowLevel].Content = (int)Math.Round(LowVoltage * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.PulseNullLevel].Content = (int)Math.Round(NullLevel * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.DutyCycle] != null)
			{
				// Truncated exactly as in the DutyCycle setter, so a whole-percent duty cycle
				// comes back unchanged.
				_fpgamem[(Int32)eFPGAMapMemory.DutyCycle].Content = (int)DutyCycle;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.HighRiseFallTime].Content = (int)Math.Round(HighRiseFallTime * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.LowRiseFallTime].Content = (int)Math.Round(LowRiseFallTime * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.HighSpeedFreq].Content = (int)Math.Round(HighSpeedFreq * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.LowSpeedFreq].Content = (int)Math.Round(LowSpeedFreq * 1000);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.Transmitter429] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.Transmitter429].Content = TXOnOff ? 1 : 0;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.ReceiverOne429].Content = RX1OnOff ? 1 : 0;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.ReceiverTwo429].Content = RX2OnOff ? 1 : 0;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.TXSpeed] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.TXSpeed].Content = (int)TXSpeed;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.Load429] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.Load429].Content = (int)OneFullLoad;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.NullToOne] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.NullToOne].Content = Thresholds(NullToOne);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.OneToNull] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.OneToNull].Content = Thresholds(OneToNull);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.ZeroToNull] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.ZeroToNull].Content = Thresholds(ZeroToNull);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.NullToZero] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.NullToZero].Content = Thresholds(NullToZero);
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.Transmitter2429] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.Transmitter2429].Content = TX2OnOff ? 1 : 0;
			}

			if (_fpgamem[(Int32)eFPGAMapMemory.TX2Speed] != null)
			{
				_fpgamem[(Int32)eFPGAMapMemory.TX2Speed].Content = (int)TX2Speed;
			}
		}

		/// <summary>
		/// These four helpers convert the cached fields directly, bypassing the getters, so a value
		/// reported by the device is ignored here.
		/// </summary>
		public static int GetNulltoOne()
		{
			return Thresholds(_nulltoone);
		}

		public static int GetOneToNull()
		{
			return Thresholds(_onetonull);
		}

		public static int GetNullToZero()
		{
			return Thresholds(_nulltozero);
		}

		public static int GetZetoToNull()
		{
			return Thresholds(_zerotonull);
		}

		/// <summary>
		/// Fills a fixed 256-entry array of DA counts, so numberofpoints must be at most 256 and at
		/// least NumberOfPointsRiseFall, because points is sized by it. Entries past numberofpoints
		/// stay 0.
		/// </summary>
		public static int[] GetPulse(ePulseLevel level, int numberofpoints)
		{
			// Without the unit's calibration (no unit has been connected) there is no shape to build.
			if (FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA256] == null || FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA512] == null ||
				FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA768] == null)
				return new int[256];
			double vdiv = (FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA768].Value - FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA512].Value)/256.0;
			double offs = (FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA512].Value - FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA256].Value)/256.0;
			// Counts-per-volt scale from the DA 768 and DA 256 words, divided by OneLoadMult.
			// Example: 10 V and -10 V give 20 / 512 / 0.99071 = 0.039429.
			double _vdiv = ((FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA768].Value - FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA256].Value)/512.0)/OneLoadMult;
			// The count that yields 0 V; with 0 V at DA 512 this is exactly 512, so a 10 V high
			// level lands at 10 / 0.039429 + 512 = 765.6, rounded to 766.
			double _offs = 512 - (FPGAMemory[(Int32)eFPGAMapMemory.Cal429DAADVoltsAtDA512].Value/OneLoadMult/_vdiv);
			int[] output = new int[256];
			double[] points = new double[numberofpoints];
			double nv = (NullLevel/_vdiv)+_offs;			//NOMINAL VALUES
			double hv = (HighVoltage/_vdiv)+_offs;
			double lv = (LowVoltage/_vdiv)+_offs;
			// The edges are centred on low and high. At the defaults, low = 64 / 2 = 32 and high =
			// 32 + 64 = 96, so the level holds from 32 to 95 and null covers the rest.
			int low = NumberOfPointsNullLevel/2;
			int high = low + NumberOfPointsActive;
			switch (level)
			{
				case ePulseLevel.High:
					// A square pulse is written first; the edge loops below then overwrite a
					// window around each step.
					for (int i = 0; i < numberofpoints; i++)
					{
						if (i < low)
						{
							output[i] = (int)Math.Round(nv,0);
						}
						else
						{
							if (i < high)
							{
								output[i] = (int)Math.Round(hv,0);
							}
							else
							{
								output[i] = (int)Math.Round(nv,0);
							}
						}
					}

					if (WaveformSmooth)
					{
						// A half cosine across the edge, running from 0 at i = 0 to 2 * amplitude
						// at the last point. With 27 edge points, angle = π / 26 and point 13 sits
						// halfway at amplitude.
						double angle = Math.PI/(NumberOfPointsRiseFall - 1);
						double amplitude = (hv -nv) / 2;
						int j = 0;
						// The window is split as begin points before the step and end points from
						// it on: 27 gives 13 and 14, so the rising edge covers 19..45 and the
						// falling edge covers 83..109.
						int begin = NumberOfPointsRiseFall / 2;
						int end = NumberOfPointsRiseFall - begin;
						for (int i = 0; i < NumberOfPointsRiseFall; i++)
						{
 							points[i] = amplitude + (Math.Sin((angle*i) - (Math.PI/2))*amplitude);
						}
						for (int i = low - begin; i < low + end; i++)
						{
							output[i] = (int)Math.Round(nv + points[j],0);
							j++;
						}
						j = 0;
						for (int i = high - begin; i < high + end; i++)
						{
							// The falling edge reuses the same rising ramp, subtracted from the
							// high level.
							output[i] = (int)Math.Round(hv - points[j],0);
							j++;
						}
					}
					else
					{
						// A straight ramp over the same window, stepping amplitude / (n - 1) per
						// point from 0 up to the full amplitude.
						double lin = 1.0/(NumberOfPointsRiseFall-1);
						double amplitude = hv -nv;
						int j = 0;
						int begin = NumberOfPointsRiseFall / 2;
						int end = NumberOfPointsRiseFall - begin;
						for (int i = 0; i < NumberOfPointsRiseFall; i++)
						{
 							points[i] = lin*i*amplitude;
						}
						for (int i = low - begin; i < low + end; i++)
						{
							output[i] = (int)Math.Round(nv + points[j],0);
							j++;
						}
						j = 0;
						for (int i = high - begin; i < high + end; i++)
						{
							output[i] = (int)Math.Round(hv - points[j],0);
							j++;
						}
					}
					break;
				
				// The mirror of the High case: the pulse dips from null to the low level and
				// returns.
				case ePulseLevel.Low:
					for (int i = 0; i < numberofpoints; i++)
					{
						if (i < low)
						{
							output[i] = (int)Math.Round(nv,0);
						}
						else
						{
							if (i < high)
							{
								output[i] = (int)Math.Round(lv,0);
							}
							else
							{
								output[i] = (int)Math.Round(nv,0);
							}
						}
					}

					if (WaveformSmooth)
					{
						double angle = Math.PI/(NumberOfPointsRiseFall - 1);
						// Amplitude is null minus low so that it stays positive when the low level
						// sits below null.
						double amplitude = (nv -lv) / 2;
						int j = 0;
						int begin = NumberOfPointsRiseFall / 2;
						int end = NumberOfPointsRiseFall - begin;
						for (int i = 0; i < NumberOfPointsRiseFall; i++)
						{
 							points[i] = amplitude + (Math.Sin((angle*i) - (Math.PI/2))*amplitude);
						}
						for (int i = low - begin; i < low + end; i++)
						{
							output[i] = (int)Math.Round(nv - points[j],0);
							j++;
						}
						j = 0;
						for (int i = high - begin; i < high + end; i++)
						{
							output[i] = (int)Math.Round(lv + points[j],0);
							j++;
						}
					}
					else
					{
						double lin = 1.0/(NumberOfPointsRiseFall-1);
						double amplitude = nv -lv;
						int j = 0;
						int begin = NumberOfPointsRiseFall / 2;
						int end = NumberOfPointsRiseFall - begin;
						for (int i = 0; i < NumberOfPointsRiseFall; i++)
						{
 							points[i] = lin*i*amplitude;
						}
						for (int i = low - begin; i < low + end; i++)
						{
							output[i] = (int)Math.Round(nv - points[j],0);
							j++;
						}
						j = 0;
						for (int i = high - begin; i < high + end; i++)
						{
							output[i] = (int)Math.Round(lv + points[j],0);
							j++;
						}
					}
					break;
			}
			return output;
		}

		/// <summary>
		/// Bits 0-1 hold 2 for master, 1 for slave with level shifting and 0 otherwise. Bit 2 is
		/// RX1 on, bit 3 TX on, bit 4 RX1 listening, bit 5 TX speed value 0, and bit 7 full load.
		/// With no map slots loaded the defaults give 2 + 4 + 8 + 16 = 30, plus 32 when TXSpeed's
		/// value is 0.
		/// </summary>
		public static byte Get429OutputMode()
		{
			byte mode = 0;
			mode = (byte)((mode & 0xFC) | (Master ? 2 : (LevelShifting ? 1 : 0)));
			mode = (byte)((mode & 0xFB) | (RX1OnOff ? 4 : 0));
			mode = (byte)((mode & 0xF7) | (TXOnOff ? 8 : 0));
			mode = (byte)((mode & 0xEF) | ((RX1Mode == eReceiverMode.Listening) ? 16 : 0));
			// The 0x9F mask clears bits 5 and 6 and sets only bit 5, so bit 6 is always 0.
			mode = (byte)((mode & 0x9F) | (((int)TXSpeed == 0) ? 32 : 0));
			mode = (byte)((mode & 0x7F) | ((OneFullLoad == e429Load.FullLoad) ? 128 : 0));
			return mode;
		}

		/// <summary>
		/// Bit 0 is RX2 on, bit 1 RX2 listening, bit 3 TX2 on and bit 5 TX2 speed value 0; the
		/// other bits stay 0. The defaults give 1 + 2 + 8 = 11, plus 32 when TX2Speed's value is 0.
		/// </summary>
		public static byte GetRx2OutputMode()
		{
			byte mode = 0;
			mode = (byte)((mode & 0xFE) | (RX2OnOff ? 1 : 0));
			mode = (byte)((mode & 0xFD) | ((RX2Mode == eReceiverMode.Listening) ? 2 : 0));
			mode = (byte)((mode & 0xEF) | (TX2OnOff ? 8 : 0));
			mode = (byte)((mode & 0xDF) | (((int)TX2Speed == 0) ? 32 : 0));
			return mode;
		}

		/// <summary>
		/// Thread.Sleep blocks the calling thread, so this loop runs synchronously until both level
		/// flags are set or the token is cancelled.
		/// </summary>
		private static async Task CheckPulseDefinitionCompleted(System.Threading.CancellationToken token)
		{
			while (!_ackhighlevel || !_acklowlevel)
			{
				if (token.IsCancellationRequested)
				{
					break;
				}
				System.Threading.Thread.Sleep(100);
			}
			await Task.CompletedTask;
		}

		/// <summary>
		/// Returns true only if the task finishes before the delay, and then awaits it so its
		/// exception surfaces; on a timeout the task keeps running unobserved.
		/// </summary>
		private static async Task<bool> TimeoutAfter(this Task task, int millisecondsTimeout)
		{
			bool result = false;
			if (task == await Task.WhenAny(task, Task.Delay(millisecondsTimeout)))
			{
				result = true;
				await task;
			}
			return result;
		}

		/// <summary>
		/// Polls both level acknowledgements every 100 ms for up to 10 s and reports whichever
		/// state holds when the first task ends. The flags are never cleared here, so the caller
		/// must reset them before sending, or a stale true returns at once. The token is
		/// cancelled at the timeout, so the poll ends then too.
		/// </summary>
		public static async Task<bool> IsPulseDefinitionCompletedAsync()
		{
			int timeout = 10000;
			var ct = new System.Threading.CancellationTokenSource(timeout).Token;
			await Task.WhenAny(Task.Run(async () =>
				{
					while (!_ackhighlevel || !_acklowlevel)
					{
						if (ct.IsCancellationRequested)
						{
							break;
						}
						System.Threading.Thread.Sleep(100);
					}
					await Task.CompletedTask;
				}), Task.Delay(timeout, ct));
			return _ackhighlevel && _acklowlevel;
		}

		/// <summary>
		/// Polls _ackmode every 100 ms on a pool thread for up to 10 s and returns the flag as it
		/// stands when either task ends; it never clears the flag.
		/// </summary>
		public static async Task<bool> IsGetModedAsync()
		{
			int timeout = 10000;
			var ct = new System.Threading.CancellationTokenSource(timeout).Token;
			await Task.WhenAny(Task.Run(async () =>
			{
				while (!_ackmode)
				{
					if (ct.IsCancellationRequested)
					{
						break;
					}
					System.Threading.Thread.Sleep(100);
				}
				await Task.CompletedTask;
			}), Task.Delay(timeout, ct));
			return _ackmode;
		}

		/// <summary>
		/// Waits on the same _ackmode flag as IsGetModedAsync, with the same 10 s limit.
		/// </summary>
		public static async Task<bool> IsGetVersionsAsync()
		{
			int timeout = 10000;
			var ct = new System.Threading.CancellationTokenSource(timeout).Token;
			await Task.WhenAny(Task.Run(async () =>
			{
				while (!_ackmode)
				{
					if (ct.IsCancellationRequested)
					{
						break;
					}
					System.Threading.Thread.Sleep(100);
				}
				await Task.CompletedTask;
			}), Task.Delay(timeout, ct));
			return _ackmode;
		}

		/// <summary>
		/// Spins without sleeping for up to 100 ms. The word counts as written only when its echo
		/// carries the checksum sent.
		/// </summary>
		public static async Task<bool> WasFPGSMemoryWritten()
		{
			int timeout = 100;
			var ct = new System.Threading.CancellationTokenSource(timeout).Token;
			await Task.WhenAny(Task.Run(async () =>
				{
					while (!_ackfpgamem || (_sendchksumfpgamem != _rcvchksumfpgamem))
					{
						if (ct.IsCancellationRequested)
						{
							break;
						}
					}
					await Task.CompletedTask;
				}), Task.Delay(timeout, ct));
			return _ackfpgamem && _sendchksumfpgamem == _rcvchksumfpgamem;
		}

		/// <summary>
		/// Spins for up to 500 ms until an acknowledgement arrives whose command byte equals cmd,
		/// so an acknowledgement for another command keeps it waiting.
		/// </summary>
		public static async Task<bool> WasFPGAMemoryAddressReceived(byte cmd)
		{
			int timeout = 500;
			var ct = new System.Threading.CancellationTokenSource(timeout).Token;
			await Task.WhenAny(Task.Run(async () =>
				{
					while (!_ackfpgamem || (cmd != _ackfpgacmd))
					{
						if (ct.IsCancellationRequested)
						{
							break;
						}
					}
					await Task.CompletedTask;
				}), Task.Delay(timeout, ct));
			return (_ackfpgamem && cmd == _ackfpgacmd);
		}

		/// <summary>
		/// Works on the digits of the product key's third group plus the part of the fourth group
		/// after its last 'A'; if there is no 'A', LastIndexOf gives -1 and the whole group is
		/// used. Any parse or range failure is swallowed and yields an empty string.
		/// </summary>
		private static string GetEditionFromKey(string key)
		{
			string sKey = "";
			try
			{
				string[] sp = key.Split('-');
				string hexadecimal = sp[2] + sp[3].Substring(sp[3].LastIndexOf('A') + 1);
				//get the index of the first digit
				int indx = -1;
				for (int i = 0; i < hexadecimal.Length; i++)
				{
					if (char.IsNumber(hexadecimal[i]))
					{
						indx = i;
						break;
					}
				}
				if (indx >= 0)
				{
					// Example: a first group of 1E240 parses to 123456, whose digits give 123 - 56
					// = 67. A digit run of 0102 then yields 102 - 67 = 35. A first group under six
					// decimal digits makes Substring throw, which leaves the result empty.
					int hx = Convert.ToInt32(sp[0], 16);
					sKey = (Convert.ToInt32(hexadecimal.Substring(indx)) - (Convert.ToInt32(hx.ToString().Substring(0, 3))
						- Convert.ToInt32(hx.ToString().Substring(4, 2)))).ToString();
				}
			}
			catch
			{}
			return sKey;
		}

		/// <summary>
		/// Each hex digit becomes four binary characters, left-padded to l; "1F" becomes 00011111.
		/// Input that is not purely hex returns an empty string, so callers see no add-ins.
		/// </summary>
		private static string GetBinFormat(string source, int l)
		{
			string s = "";
			if (System.Text.RegularExpressions.Regex.IsMatch(source, @"\A\b[0-9a-fA-F]+\b\Z"))
			{
				for (int i = 0; i < source.Length; i++)
				{
					s += Convert.ToString(Convert.ToByte(source.Substring(i, 1), 16), 2).PadLeft(4, '0');
				}
				return s.PadLeft(l, '0');
			}
			return s;
		}

		/// <summary>
		/// Returns "" for an empty key or edition; otherwise the edition is an int printed as eight
		/// hex digits, giving a 32-character bit string. Example: edition 35 becomes 00000023,
		/// ending in 00100011.
		/// </summary>
		private static string GetAddInsFromProductKey(string pkey)
		{
		  string s = "";
		  if (pkey.Length > 0)
		  {
			string e = GetEditionFromKey(pkey);
			if (null != e && e.Length > 0)
			{
				s = GetBinFormat((Convert.ToString(Convert.ToInt32(e), 16)).PadLeft(8, '0'), 32);
				s = (s.Length > 32) ? s.Substring(s.IndexOf('1')) : s.PadLeft(32, '0');
			}
		  }
		  return s;
		}
	}
}
