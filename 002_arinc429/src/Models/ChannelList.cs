using arinc429.Helpers;
using System.Collections.Generic;

namespace arinc429.Models
{
    // ChannelList class for Serial Comm dynamic channel list
    // BlueGiga V1 supports 1 channel, V2 2 channels with each buffers
    public class ChannelList:List<string>
    {
        public ChannelList() 
        {
            // Items are the strings "1" and "2" in that order, so a list index is one less than
            // the channel number.
            Add("1");
            Add("2");
        }
    }
}
