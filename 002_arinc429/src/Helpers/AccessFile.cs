/*
 * Loads intruder records from a CSV file and turns GNSS latitude and longitude in degrees into the
 * (MSB, LSB) fixed-point pair the ARINC words carry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using arinc429.Models;
using CsvHelper;

namespace arinc429.Helpers
{
    public static class AccessFile
    {
        public static async Task<List<Intruder>> ReadDataAsync(string filename)
        {
            List<Intruder> l = new List<Intruder>();
            using (var reader = new StreamReader($"{filename}"))
            {
                using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture,false))
                {
                    // GetRecords yields rows lazily, so ToList reads them all while the reader is
                    // still open; each row is mapped onto an Intruder using invariant-culture
                    // parsing.
                    l = csv.GetRecords<Intruder>().ToList();
                }
            }
            // All reading has already finished synchronously, so the returned task is complete.
            await Task.CompletedTask;
            return l;
        }
        /// <summary>
        /// Latitude arinc words
        /// </summary>
        /// <param name="value">Latitude value</param>
        /// <returns>(MSB,LSB)</returns>
        public static (int MSB, int LSB) GetGNSSLatitude(double value)
        {
            // 180 degrees scales to 2^31, and the cast truncates toward zero; the low 11 bits
            // become LSB and the next 20 bits become MSB. Example: 90 gives 2^30, so LSB is 0 and
            // MSB is 524288; -90 gives LSB 0 and MSB 0x80000, with the sign in bit 19.
            long v =(long) (value / 180 * Math.Pow(2, 31));
            int LSB = (int)(v & 0b0000011111111111);
            int MSB = (int)((v >> 11) & 0b00000000000011111111111111111111);
            return (MSB, LSB);
        }
        /// <summary>
        /// Longitude arinc words
        /// </summary>
        /// <param name="value">Longitude value</param>
        /// <returns>(MSB,LSB)</returns>
        public static (int MSB, int LSB) GetGNSSLongitude(double value)
        {
            // Same 2^31-per-180-degrees scaling and 11/20-bit split as latitude.
            long v = (long)(value / 180 * Math.Pow(2, 31));
            int LSB = (int)(v & 0b0000011111111111);
            int MSB = (int)((v >> 11) & 0b00000000000011111111111111111111);
            return (MSB, LSB);
        }
    }
}
