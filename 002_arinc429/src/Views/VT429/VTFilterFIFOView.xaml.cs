/*
 * Shows one channel's filter FIFO in pages of at most five rows, reading the per-channel
 * statistics held on App.DevAccess. The channel comes from the Channel property or from navigation
 * extra data. Loading the page resets that channel's FilterLastItem cursor and shows the first
 * page. Each Next click or Next key calls AddNewItemToSource, which copies the next slice into the
 * view model's Source and advances the cursor, while Exit navigates back.
 */
using arinc429.Helpers;
using arinc429.ViewModels.VT429;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace arinc429.Views.VT429
{
    /// <summary>
    /// Interaction logic for VTFilterFIFOView.xaml
    /// </summary>
    public partial class VTFilterFIFOView : System.Windows.Controls.Page
    {
        MainWindow rootPage = MainWindow.Current;
        private arinc429.ViewModels.VT429.VTFilterFIFOViewModel viewmodel = new arinc429.ViewModels.VT429.VTFilterFIFOViewModel();

        /// <summary>
        /// Forwards to the view model so a caller can pick the channel before the page loads.
        /// </summary>
        public int Channel { get => viewmodel.Channel; set => viewmodel.Channel = value; }


        public VTFilterFIFOView()
        {
            InitializeComponent();
            DataContext = viewmodel;
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each opening starts from an empty list, a cleared filter buffer included.
            viewmodel.Source.Clear();
            App.DevAccess.STATSChannel[viewmodel.Channel].ClearFilterFIFO = false;
            // Puts the cursor back on the first FIFO entry, so the first page starts at index 0.
            App.DevAccess.STATSChannel[viewmodel.Channel].FilterLastItem = 0;
            AddNewItemToSource();
        }

        private void Page_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void NavigationService_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // The navigation extra data is cast straight to int as the channel number.
            viewmodel.Channel = (int)e.ExtraData;
        }

        private void Next_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddNewItemToSource();
        }

        /// <summary>
        /// Runs its body on the UI thread because it changes the bound collection; FilterLastItem
        /// is the index of the next entry not yet shown.
        /// </summary>
        async void AddNewItemToSource()
        {
            byte maxrows = 5;
            await this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Windows.UI.Core.DispatchedHandler(() =>
            {
                // When the FIFO is empty, the rows already shown stay, and the no-data message
                // appears only if the list is empty.
                if (App.DevAccess.STATSChannel[viewmodel.Channel].FIFOFilter.Count > 0)
                {
                    viewmodel.MessageVisible = Visibility.Hidden;

                    int newitems = App.DevAccess.STATSChannel[viewmodel.Channel].FIFOFilter.Count - App.DevAccess.STATSChannel[viewmodel.Channel].FilterLastItem; ;
                    // A cursor at or past the end wraps to the start: with 7 entries and the
                    // cursor at 7, newitems becomes 7 and the cursor 0, then it is capped to 5.
                    if (newitems <= 0)
                    {
                        newitems = App.DevAccess.STATSChannel[viewmodel.Channel].FIFOFilter.Count;
                        App.DevAccess.STATSChannel[viewmodel.Channel].FilterLastItem = 0;
                    }

                    if (newitems > 0)
                    {
                        if (newitems > maxrows)
                            newitems = maxrows;

                        // Takes out the END OF BUFFER marker row so it is not counted as data;
                        // with no marker, IndexOf gets null and returns -1.
                        int line = viewmodel.Source.IndexOf(viewmodel.Source.Where(X => X.DWord.Contains("END OF BUFFER")).FirstOrDefault());
                        if (line >= 0)
                            viewmodel.Source.RemoveAt(line);

                        // A full page is replaced, while a partial one is topped up; after a wrap
                        // with 2 rows shown, only entries 0 to 2 are appended.
                        if (viewmodel.Source.Count >= maxrows)
                            viewmodel.Source.Clear();
                        else
                            if (maxrows - viewmodel.Source.Count < newitems)
                            newitems = maxrows - viewmodel.Source.Count;

                        App.DevAccess.STATSChannel[viewmodel.Channel].FIFOFilter.GetRange(App.DevAccess.STATSChannel[viewmodel.Channel].FilterLastItem, newitems).ToList().ForEach(viewmodel.Source.Add);

                        // A short page means the end of the FIFO was reached.
                        if (viewmodel.Source.Count < maxrows)
                            viewmodel.Source.Add(new arinc429.Models.ARINC429 { Label = "", SDI = "", DWord = "END OF BUFFER", Stamp = "", Status = "" });

                        App.DevAccess.STATSChannel[viewmodel.Channel].FilterLastItem += newitems;

                    }
                }
                else
                    if (viewmodel.Source.Count <= 0)
                    viewmodel.MessageVisible = Visibility.Visible;
                return;
            }));
        }

        /// <summary>
        /// Handles keyboard actions sent to the page; any other action is ignored.
        /// </summary>
        public void UpdateUIElement(eKeyBoardActions action, object value, object value1)
        {
            switch (action)
            {
                case eKeyBoardActions.KeyExitPressed:
                    {
                        NavigationService.GoBack();
                        break;
                    }
                case eKeyBoardActions.KeyNextPressed:
                    {
                        AddNewItemToSource();
                        break;
                    }
            }
        }
    }
}
