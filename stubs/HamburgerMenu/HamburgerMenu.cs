// Stand-in for the HamburgerMenu WPF control library that the main window's menu uses, which no
// registry here serves. A vertical single-selection list of HamburgerMenuItem under a toggle that
// narrows and widens the menu; only the members that the program uses are declared.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace HamburgerMenu
{
    [ContentProperty("Content")]
    public class HamburgerMenu : Control
    {
        const double ExpandedWidth = 180;
        const double CollapsedWidth = 48;

        public static readonly DependencyProperty MenuIconColorProperty = DependencyProperty.Register(
            nameof(MenuIconColor), typeof(Brush), typeof(HamburgerMenu), new PropertyMetadata(Brushes.White));
        public static readonly DependencyProperty SelectionIndicatorColorProperty = DependencyProperty.Register(
            nameof(SelectionIndicatorColor), typeof(Brush), typeof(HamburgerMenu), new PropertyMetadata(Brushes.White));
        public static readonly DependencyProperty MenuItemForegroundProperty = DependencyProperty.Register(
            nameof(MenuItemForeground), typeof(Brush), typeof(HamburgerMenu), new PropertyMetadata(Brushes.White));

        private readonly DockPanel _root = new DockPanel();
        private readonly Button _toggle = new Button { Content = "\u2630", FontSize = 20, Width = CollapsedWidth, Height = 40, HorizontalAlignment = HorizontalAlignment.Left, Background = Brushes.Transparent, BorderThickness = new Thickness(0) };
        private readonly ListBox _list = new ListBox { Background = Brushes.Transparent, BorderThickness = new Thickness(0) };

        public Brush MenuIconColor { get => (Brush)GetValue(MenuIconColorProperty); set => SetValue(MenuIconColorProperty, value); }
        public Brush SelectionIndicatorColor { get => (Brush)GetValue(SelectionIndicatorColorProperty); set => SetValue(SelectionIndicatorColorProperty, value); }
        public Brush MenuItemForeground { get => (Brush)GetValue(MenuItemForegroundProperty); set => SetValue(MenuItemForegroundProperty, value); }

        /// <summary>The menu items, in the order they are shown.</summary>
        public ObservableCollection<HamburgerMenuItem> Content { get; } = new ObservableCollection<HamburgerMenuItem>();

        public HamburgerMenu()
        {
            Width = ExpandedWidth;
            ScrollViewer.SetHorizontalScrollBarVisibility(_list, System.Windows.Controls.ScrollBarVisibility.Disabled);
            _toggle.SetBinding(ForegroundProperty, new System.Windows.Data.Binding(nameof(MenuIconColor)) { Source = this });
            _toggle.Click += (s, e) => Width = Width > CollapsedWidth ? CollapsedWidth : ExpandedWidth;
            DockPanel.SetDock(_toggle, Dock.Top);
            _root.Children.Add(_toggle);
            _root.Children.Add(_list);
            AddVisualChild(_root);
            AddLogicalChild(_root);
            Content.CollectionChanged += Content_CollectionChanged;
        }

        private void Content_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null) return;
            foreach (HamburgerMenuItem item in e.NewItems)
            {
                item.Menu = this;
                item.SetBinding(ForegroundProperty, new System.Windows.Data.Binding(nameof(MenuItemForeground)) { Source = this });
                _list.Items.Add(item);
            }
        }

        protected override int VisualChildrenCount => 1;
        protected override Visual GetVisualChild(int index) => _root;
        protected override Size MeasureOverride(Size constraint) { _root.Measure(constraint); return _root.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { _root.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }
    }

    /// <summary>A menu entry: its Text, with a bar in the menu's SelectionIndicatorColor while selected.</summary>
    public class HamburgerMenuItem : ListBoxItem
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(HamburgerMenuItem), new PropertyMetadata(string.Empty, (d, e) => ((HamburgerMenuItem)d).Content = e.NewValue));

        internal HamburgerMenu Menu { get; set; }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public HamburgerMenuItem()
        {
            Background = Brushes.Transparent;
            Padding = new Thickness(12, 8, 8, 8);
            BorderThickness = new Thickness(4, 0, 0, 0);
            BorderBrush = Brushes.Transparent;
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            BorderBrush = Menu?.SelectionIndicatorColor ?? Brushes.White;
            base.OnSelected(e);
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            BorderBrush = Brushes.Transparent;
            base.OnUnselected(e);
        }
    }
}
