/*
 * Holds a USB device's index, numeric id, name, description and serial number as plain settable
 * properties.
 */
using FTD2XX_NET;
using System;

namespace arinc429.Models
{
    // USB device model
    public class Device
    {
        public int Index { get; set; }
        public uint Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string SerialNumber { get; set; }
    }
}
