/*
 * Holds the state of a firmware programming window: the chosen file path, the words read from it,
 * page progress text, and one Visibility for each step of the write (start, erase, pages,
 * reconnect, initialize, warning and end, with success and fail markers for reconnect and
 * initialize). Every step starts Hidden and only file selection starts enabled, so the view shows
 * nothing of the write until other code turns the steps on. Setters store a value and raise
 * PropertyChanged only when it really changes. FileSize is 0x20000 (131072) less the count of
 * eFPGAMapMemory names, which Enum.GetNames recounts on every read, so each name added to that
 * enum shortens the expected file by one word. Source is get-only: callers fill and clear it, and
 * it is never replaced, so a held reference stays valid.
 */
using arinc429.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The firmware programming window: the file read and every step of its writing.
    /// </summary>
    public class ProgrammingViewModel : INotifyPropertyChanged
    {
        #region privates
        /// <summary>
        /// Full path of the chosen firmware file; empty until one is picked.
        /// </summary>
        private string _pathfilename = string.Empty;
        /// <summary>
        /// True at start, so a file can be chosen before any step runs.
        /// </summary>
        private bool _selectenable = true;
        /// <summary>
        /// Every step flag starts Hidden, so a freshly built window shows no progress at all.
        /// </summary>
        private Visibility _updatevisibility = Visibility.Hidden;
        private Visibility _startvisibility = Visibility.Hidden;
        private Visibility _erasevisibility = Visibility.Hidden;
        private Visibility _pagesvisibility = Visibility.Hidden;
        private Visibility _reconnectvisibility = Visibility.Hidden;
        private Visibility _reconnectsuccessvisibility = Visibility.Hidden;
        private Visibility _reconnectfailvisibility = Visibility.Hidden;
        private Visibility _initializevisibility = Visibility.Hidden;
        private Visibility _initializesuccessvisibility = Visibility.Hidden;
        private Visibility _initializefailvisibility = Visibility.Hidden;
        private Visibility _warningvisibility = Visibility.Hidden;
        private Visibility _endvisibility = Visibility.Hidden;
        /// <summary>
        /// Records that erasing finished; unlike the other step fields it is a bool, not a
        /// Visibility.
        /// </summary>
        private bool _erasedone = false;
        /// <summary>
        /// Page progress is kept as display text rather than as numbers, so callers format the
        /// count and the current page themselves.
        /// </summary>
        private string _pagecount = string.Empty;
        private string _pagenumber = string.Empty;
        #endregion

        #region Properties
        public string PathFileName
        {
            get => _pathfilename;
            set
            {
                // Strings compare by value, so writing the same path again raises no event.
                if (value != _pathfilename)
                {
                    _pathfilename = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool SelectEnable
        {
            get => _selectenable;
            set
            {
                if (value != _selectenable)
                {
                    _selectenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility UpdateVisibility
        {
            get => _updatevisibility;
            set
            {
                if (value != _updatevisibility)
                {
                    _updatevisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility StartVisibility
        {
            get => _startvisibility;
            set
            {
                if (value != _startvisibility)
                {
                    _startvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility EraseVisibility
        {
            get => _erasevisibility;
            set
            {
                if (value != _erasevisibility)
                {
                    _erasevisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility PagesVisibility
        {
            get => _pagesvisibility;
            set
            {
                if (value != _pagesvisibility)
                {
                    _pagesvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reconnect and initialize each have three flags (the step itself plus separate success
        /// and fail markers), and each flag is set independently of the others.
        /// </summary>
        public Visibility ReConnectVisibility
        {
            get => _reconnectvisibility;
            set
            {
                if (value != _reconnectvisibility)
                {
                    _reconnectvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ReConnectSuccessVisibility
        {
            get => _reconnectsuccessvisibility;
            set
            {
                if (value != _reconnectsuccessvisibility)
                {
                    _reconnectsuccessvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility ReConnectFailVisibility
        {
            get => _reconnectfailvisibility;
            set
            {
                if (value != _reconnectfailvisibility)
                {
                    _reconnectfailvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility InitializeVisibility
        {
            get => _initializevisibility;
            set
            {
                if (value != _initializevisibility)
                {
                    _initializevisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility InitializeSuccessVisibility
        {
            get => _initializesuccessvisibility;
            set
            {
                if (value != _initializesuccessvisibility)
                {
                    _initializesuccessvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility InitializeFailVisibility
        {
            get => _initializefailvisibility;
            set
            {
                if (value != _initializefailvisibility)
                {
                    _initializefailvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Visibility WarningVisibility
        {
            get => _warningvisibility;
            set
            {
                if (value != _warningvisibility)
                {
                    _warningvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The last step flag; like the rest, it changes only when a caller sets it.
        /// </summary>
        public Visibility EndVisibility
        {
            get => _endvisibility;
            set
            {
                if (value != _endvisibility)
                {
                    _endvisibility = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool EraseDone
        {
            get => _erasedone;
            set
            {
                if (value != _erasedone)
                {
                    _erasedone = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string PageCount
        {
            get => _pagecount;
            set
            {
                if (value != _pagecount)
                {
                    _pagecount = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Holds the current page as text, shown beside PageCount.
        /// </summary>
        public string PageNumber
        {
            get => _pagenumber;
            set
            {
                if (value != _pagenumber)
                {
                    _pagenumber = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// The 32-bit words that a valid .rpd file holds: the 17-bit address space less the
        /// FPGA_UFM_Qty words of the memory map (eFPGAMapMemory) below it.
        /// </summary>
        public int FileSize => 0x20000 - FPGA_UFM_Qty;

        /// <summary>The first address written: the firmware follows the memory map's words.</summary>
        public int FPGA_UFM_Qty => Enum.GetNames(typeof(eFPGAMapMemory)).Length;

        /// <summary>The words of the firmware file, in the order they are written.</summary>
        public List<int> Source { get; } = new List<int>();

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name, so setters pass nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The null-conditional call does nothing when no view is listening.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
