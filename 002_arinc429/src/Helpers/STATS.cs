using System.Collections.Generic;
using arinc429.Models;
using System.Collections.Concurrent;

namespace arinc429.Helpers
{
    /// <summary>
    /// Counters, flags and word lists for the receiver screen; the properties only store values,
    /// and other code does the counting and clearing.
    /// </summary>
    public class STATS
    {
        /// <summary>
        /// Messages in FIFO0 for Filter purpose
        /// </summary>
        ConcurrentDictionary<string, string> _labels = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Messages in FIFO1 for history record
        /// </summary>
        List<ARINC429> _fifohistory = new List<ARINC429>();
        List<ARINC429> _fifofilter = new List<ARINC429>();

        /// <summary>
        /// Holds FIFO1 last item
        /// </summary>
        int _lastitemFIFOHistory;

        /// <summary>
        /// Holds FIFO0 lastitem
        /// </summary>
        int _lastitemFIFOFilter;

        /// <summary>
        /// Flag to show count of transmitted data
        /// </summary>
        int _numofwordsintxfifo;

        /// <summary>
        /// Flag to show count of valid data
        /// </summary>
        int _numofwordsinhistoryfifo;

        /// <summary>
        /// Number of words currently in the filter list.
        /// </summary>
        int _numofwordsinfilterfifo;

        /// <summary>
        /// Flag to show count of parity data
        /// </summary>
        int _numofwordswithparityfaults;

        /// <summary>
        /// Flag to show count of bit count data
        /// </summary>
        int _numofwordswithbitcountfaults;

        /// <summary>
        /// Flag to reset FIFO1 (history)
        /// </summary>
        bool _resetFIFOHIstory;

        /// <summary>
        /// Flag to reset FIFO0 for filter
        /// </summary>
        bool _resetFIFOFilter;

        /// <summary>
        /// Flag to clear FIFO1 (history)
        /// </summary>
        bool _clearFIFOHistory;

        /// <summary>
        /// Flag to clear FIFO0 (filter)
        /// </summary>
        bool _clearFIFOFilter;

        public ConcurrentDictionary<string, string> Labels
        {
            get => _labels;
            set => _labels = value;
        }
        public List<ARINC429> FIFOHistory
        {
            get => _fifohistory;
            set => _fifohistory = value;
        }
        public List<ARINC429> FIFOFilter
        {
            get => _fifofilter;
            set => _fifofilter = value;
        }
        public int HistoryLastItem
        {
            get => _lastitemFIFOHistory;
            set => _lastitemFIFOHistory = value;
        }
        public int FilterLastItem
        {
            get => _lastitemFIFOFilter;
            set => _lastitemFIFOFilter = value;
        }
        public int NumOfWordsInTxFIFO
        {
            get => _numofwordsintxfifo;
            set => _numofwordsintxfifo = value;
        }
        public int NumOfWordsInHistoryFIFO
        {
            get => _numofwordsinhistoryfifo;
            set => _numofwordsinhistoryfifo = value;
        }
        public int NumOfWordsInFilterFIFO
        {
            get => _numofwordsinfilterfifo;
            set => _numofwordsinfilterfifo = value;
        }
        public int NumOfWordsWithParityFaults
        {
            get => _numofwordswithparityfaults;
            set => _numofwordswithparityfaults = value;
        }
        public int NumOfWordsWithBitCountFaults
        {
            get => _numofwordswithbitcountfaults;
            set => _numofwordswithbitcountfaults = value;
        }
        /// <summary>
        /// A reset asked for is done at once: the history and its count are emptied, and the FIFO
        /// page learns of it through ClearHistoryFIFO.
        /// </summary>
        public bool HistoryReset
        {
            get => _resetFIFOHIstory;
            set
            {
                if (value)
                {
                    _fifohistory.Clear();
                    _numofwordsinhistoryfifo = 0;
                    _lastitemFIFOHistory = 0;
                    _clearFIFOHistory = true;
                }
            }
        }
        public bool ClearHistoryFIFO
        {
            get => _clearFIFOHistory;
            set => _clearFIFOHistory = value;
        }
        /// <summary>As HistoryReset, for the filter FIFO; a trigger waits for its word again.</summary>
        public bool FilterReset
        {
            get => _resetFIFOFilter;
            set
            {
                if (value)
                {
                    _fifofilter.Clear();
                    _numofwordsinfilterfifo = 0;
                    _lastitemFIFOFilter = 0;
                    _clearFIFOFilter = true;
                    Triggered = false;
                }
            }
        }

        /// <summary>In TRIGGER mode, whether the trigger word has come; the filter FIFO takes words from then on.</summary>
        public bool Triggered { get; set; }
        public bool ClearFilterFIFO
        {
            get => _clearFIFOFilter;
            set => _clearFIFOFilter = value;
        }
    }
}
