/*
 * Holds one observable list of ARINC429 items for a list view, and raises PropertyChanged when the
 * list instance is replaced through Source.
 */
namespace arinc429.ViewModels.VT429
{
    using arinc429.Models;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class VTCFDSBufferViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// This field is public, so assigning it directly skips the notification that Source
        /// raises.
        /// </summary>
        public ObservableCollection<ARINC429> _source;

        /// <summary>
        /// リストビューに表示するSource
        /// </summary>
        public ObservableCollection<ARINC429> Source {
            get {
                return _source;
            }
            set {
                // This is a reference comparison. Adding or removing items in the same collection
                // raises nothing here; ObservableCollection reports those changes through its own
                // CollectionChanged event.
                if (value != _source) {
                    _source = value;
                    NotifyPropertyChanged();
                }
            }
        }

        // プロパティ変更通知用イベント
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
