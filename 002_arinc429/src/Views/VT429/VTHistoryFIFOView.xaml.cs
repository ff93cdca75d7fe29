/*
 * Code-behind for a page showing the history FIFO of one channel,
 * App.DevAccess.STATSChannel[Channel], a page of at most five rows at a time; each Next key shows
 * the following rows. The read position lives in that channel's HistoryLastItem, reset to 0 on
 * every load, and the rows shown live in the view model's Source.
 */
using arinc429.Helpers;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// The history FIFO of a channel: every word received on it, five at a time.
    /// </summary>
    public partial class VTHistoryFIFOView : System.Windows.Controls.Page
    {
        /// <summary>
        /// Text shown when there is nothing to list.
        /// </summary>
        private readonly arinc429.ViewModels.VT429.VTFilterFIFOViewModel viewmodel = new arinc429.ViewModels.VT429.VTFilterFIFOViewModel { Message = "HISTORY FIFO IS EMPTY" };

        /// <summary>
        /// Indexes STATSChannel directly, so it must be set to a valid index before the page loads.
        /// </summary>
        public int Channel { get => viewmodel.Channel; set => viewmodel.Channel = value; }

        public VTHistoryFIFOView()
        {
            InitializeComponent();
            DataContext = viewmodel;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Each opening starts from an empty list, a cleared history included.
            viewmodel.Source.Clear();
            App.DevAccess.STATSChannel[viewmodel.Channel].ClearHistoryFIFO = false;
            App.DevAccess.STATSChannel[viewmodel.Channel].HistoryLastItem = 0;
            AddNewItemToSource();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>Shows the next words of the history, at most five, then an end marker when it runs out.</summary>
        private void AddNewItemToSource()
        {
            const byte maxrows = 5;
            STATS stats = App.DevAccess.STATSChannel[viewmodel.Channel];
            // With an empty history the message appears only if no rows are on screen.
            if (stats.FIFOHistory.Count <= 0)
            {
                if (viewmodel.Source.Count <= 0) viewmodel.MessageVisible = Visibility.Visible;
                return;
            }
            viewmodel.MessageVisible = Visibility.Hidden;
            // The count not yet shown. When nothing is left, it restarts from the beginning of the
            // history.
            int newitems = stats.FIFOHistory.Count - stats.HistoryLastItem;
            if (newitems <= 0)
            {
                newitems = stats.FIFOHistory.Count;
                stats.HistoryLastItem = 0;
            }
            // The previous end marker is removed so it is not counted as a row or left between
            // words.
            int line = viewmodel.Source.IndexOf(viewmodel.Source.FirstOrDefault(x => x.DWord.Contains("END OF BUFFER")));
            if (line >= 0) viewmodel.Source.RemoveAt(line);
            // A full page is cleared so the next words start a new page.
            if (viewmodel.Source.Count >= maxrows) viewmodel.Source.Clear();
            // Worked example: with 12 words, the first call shows words 0–4, the second 5–9, and
            // the third words 10–11 plus the end marker, since min(2, 5) is 2 and the page is not
            // full.
            newitems = System.Math.Min(newitems, maxrows - viewmodel.Source.Count);
            stats.FIFOHistory.GetRange(stats.HistoryLastItem, newitems).ForEach(viewmodel.Source.Add);
            if (viewmodel.Source.Count < maxrows)
                viewmodel.Source.Add(new arinc429.Models.ARINC429 { Label = "", SDI = "", DWord = "END OF BUFFER", Stamp = "", Status = "" });
            stats.HistoryLastItem += newitems;
        }

        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case eKeyBoardActions.KeyExitPressed:
                    NavigationService.GoBack();
                    break;
                case eKeyBoardActions.KeyNextPressed:
                    AddNewItemToSource();
                    break;
            }
        }
    }
}
