using System;
using System.Diagnostics;
using System.Threading;
using Windows.Storage.Streams;



namespace arinc429.Helpers
{
    /// <summary>
    /// Common helper functions
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Takes the input UUID and converts it to a short UUID which is useful for accessing many bluetooth SIG defined items
        /// such as GATT Service and GATT Characteristic definitions.
        /// </summary>
        /// <param name="uuid">The GUID to convert</param>
        /// <returns>Returns a 16 bit UUID that is generally used for Gatt Service and Characteristic UUIDs.</returns>
        public static UInt16 ConvertUuidToShortId(Guid uuid)
        {
            // Get the short Uuid
            byte[] bytes = uuid.ToByteArray();
            // Reads the low 16 bits of the first Guid field, e.g.
            // 0000180D-0000-1000-8000-00805F9B34FB gives 0x180D.
            UInt16 shortUuid = (UInt16)(bytes[0] | (bytes[1] << 8));
            return shortUuid;
        }

        /// <summary>
        /// Takes an IBuffer and returns the contained data as an array of bytes.
        /// </summary>
        /// <param name="buffer">The buffer to read</param>
        /// <returns>Returns a byte array of the buffer's data</returns>
        public static byte[] ReadBufferToBytes(IBuffer buffer)
        {
            byte[] data = new byte[buffer.Length];
            // The buffer is sized to the buffer length first, so ReadBytes fills the whole array.
            using (DataReader reader = DataReader.FromBuffer(buffer))
            {
                reader.ReadBytes(data);
            }

            return data;
        }
        /// <summary>
        /// Estimates the milliseconds taken by one SpinWait iteration by timing 20,000,000 of them;
        /// the call blocks the thread while it spins.
        /// </summary>
        public static Double GetSpinTick()
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            Thread.SpinWait(20000000);
            return watch.Elapsed.TotalMilliseconds / 20000000;
        }

    }



}
