/*
 * Builds the byte frames sent to the device. Most frames start with a one-byte opcode followed by
 * arguments, and multi-byte numbers are written most significant byte first. The pulse-shape
 * helpers pack each point as a 10-bit value split over two bytes. Several overloads return the
 * payload without any opcode. RepeatAction retries a callback a bounded number of times.
 */
using System;
using System.Linq;

namespace arinc429.Helpers
{
    public static class Message
    {
        public static byte[] Set429OutputMode(byte mode) => new byte[] { 0x01, mode };
        public static byte[] SetRxCaptureLabel(byte mode) => new byte[] { 0x17, mode };
        public static byte[] SetRx2OutputMode(byte mode) => new byte[] { 0x11, mode };
        public static byte[] SendOneTime429(uint data)
        {
            byte[] result = new byte[5];
            // BitConverter yields the host's byte order, which is little-endian on usual Windows
            // machines, so reversing it puts the high byte first: 0x12345678 lands in result[1..4]
            // as 12 34 56 78.
            byte[] bytes = BitConverter.GetBytes(data).Reverse().ToArray();
            result[0] = 0x02;
            Buffer.BlockCopy(bytes, 0, result, 1, bytes.Length);
            return result;
        }

        public static byte[] SendQueue429(string channel, byte index, uint data, UInt16 rate)
        {
            byte[] result = new byte[8];
            byte[] bytes = BitConverter.GetBytes(data).Reverse().ToArray();
            // A channel string containing the character "1" selects opcode 0x0B, and any other
            // string selects 0x2B.
            result[0] = channel.Contains("1") ? (byte)0x0B : (byte)0x2B;
            result[1] = index;
            // The rate is stored high byte first, so 1000 (0x03E8) becomes 0x03, 0xE8.
            result[2] = (byte)(rate >> 8);
            result[3] = (byte)(rate & 0xff);
            Buffer.BlockCopy(bytes, 0, result, 4, bytes.Length);
            return result;
        }

        public static byte[] GetMode() => new byte[] { 0x0A, 0 };
        public static byte[] GetVersion() => new byte[] { 0x0F, 0 };
        public static byte[] GetScope() => new byte[] { 0x0E, 0 };
        public static byte[] SetShapeMemoryNumberOfPoints(byte numberofpoints) => new byte[] { 0x09, numberofpoints };
        public static byte[] Set429LowLevelPulse() => new byte[] { 0x03 };

        /// <summary>
        /// Returns only the two point bytes, with no opcode. The value is masked to 10 bits: bits 8
        /// and 9 go in the first byte and the low 8 bits in the second, so 0x2A5 gives 0x02, 0xA5.
        /// </summary>
        public static byte[] Set429LowLevelPulse(int value)
        {
            return new byte[] { (byte)((value & 0x300) >> 8), (byte)(value & 0xff) };
        }

        /// <summary>
        /// The frame is opcode 0x03 followed by n two-byte points packed as in the single-value
        /// overload. value must hold at least n entries.
        /// </summary>
        public static byte[] Set429LowLevelPulse(int n, int[] value)
        {
            byte[] result = new byte[n * 2 + 1];
            byte[] data = new byte[n * 2];
            int ix = 0;
            for (int i = 0; i < n; i++)
            {
                data[ix++] = (byte)((value[i] & 0x300) >> 8);
                data[ix++] = (byte)(value[i] & 0xff);
            }

            result[0] = 0x03;
            Buffer.BlockCopy(data, 0, result, 1, data.Length);
            return result;
        }

        public static byte[] Set429HighLevelPulse() => new byte[] { 0x04 };
        /// <summary>
        /// Same layout as the low-level frame, but with opcode 0x04.
        /// </summary>
        public static byte[] Set429HighLevelPulse(int n, int[] value)
        {
            byte[] result = new byte[n * 2 + 1];
            byte[] data = new byte[n * 2];
            int ix = 0;
            for (int i = 0; i < n; i++)
            {
                data[ix++] = (byte)((value[i] & 0x300) >> 8);
                data[ix++] = (byte)(value[i] & 0xff);
            }

            result[0] = 0x04;
            Buffer.BlockCopy(data, 0, result, 1, data.Length);
            return result;
        }
        public static byte[] Set429HighLevelPulse(int value)
        {
            return new byte[] { (byte)((value & 0x300) >> 8), (byte)(value & 0xff) };
        }

        /// <summary>
        /// The 16-bit value is sent high byte first. The byte casts drop any bits above bit 15.
        /// </summary>
        public static byte[] SetNullToOne(int value) => new byte[] { 0x05, (byte)(value >> 8), (byte)(value & 0xff) };
        public static byte[] SetOneToNull(int value) => new byte[] { 0x06, (byte)(value >> 8), (byte)(value & 0xff) };
        public static byte[] SetNullToZero(int value) => new byte[] { 0x07, (byte)(value >> 8), (byte)(value & 0xff) };
        public static byte[] SetZeroToNull(int value) => new byte[] { 0x08, (byte)(value >> 8), (byte)(value & 0xff) };

        /// <summary>
        /// Packs n points the same way as the frames above but adds no opcode byte, so the result
        /// is 2*n bytes long.
        /// </summary>
        public static byte[] Set429Pulse(int n, int[] value)
        {
            byte[] result = new byte[n * 2];

            int ix = 0;
            for (int i = 0; i < n; i++)
            {
                result[ix++] = (byte)((value[i] & 0x300) >> 8);
                result[ix++] = (byte)(value[i] & 0xff);
            }
            return result;
        }

        public static byte[] SetFPGAMemory(eFPGAMemoryFunction func, byte[] value)
        {
            byte[] result = new byte[8];
            result[0] = 0x1F;
            result[1] = (byte)func;
            // Copies exactly 6 bytes from value, so value needs at least 6 bytes and any extra
            // bytes are ignored.
            Buffer.BlockCopy(value, 0, result, 2, 6);
            return result;
        }

        /// <summary>
        /// Calls a(true) until it returns true or ntimes retries are used up, so a runs at most
        /// ntimes+1 times. The result is true only when every attempt failed. With ntimes=2 and a
        /// always false, a runs three times and ix reaches 3, giving true. A first-call success
        /// gives false.
        /// </summary>
        public static bool RepeatAction(byte ntimes, Func<bool, bool> a)
        {
            byte ix = 0;
            bool b = false;
            do
            {
                b = a(true) || (++ix > ntimes);
            } while (!b);
            return ix > ntimes;
        }
    }
}
