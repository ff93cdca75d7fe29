// Stand-in for the LiveCharts.Wpf charting library (CartesianChart, Axis, LineSeries and the
// LiveCharts series and value collections), which no registry here serves. The chart draws each
// line series as a polyline, x the sample index and y the value, scaled to its axes (a NaN bound
// fits the data); zoom and animation are not drawn. Only the members the program uses.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts
{
    /// <summary>The series a chart draws.</summary>
    public class SeriesCollection : ObservableCollection<Wpf.LineSeries> { }

    /// <summary>The values of a series; a change redraws the chart.</summary>
    public class ChartValues<T> : ObservableCollection<T> { }

    public enum ZoomingOptions { None, X, Y, Xy }
}

namespace LiveCharts.Wpf
{
    public class LineSeries
    {
        public ChartValues<double> Values { get; set; } = new ChartValues<double>();
        public Brush Stroke { get; set; } = Brushes.Black;
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(nameof(MinValue), typeof(double), typeof(Axis),
            new FrameworkPropertyMetadata(double.NaN, (d, e) => ((Axis)d).Chart?.InvalidateVisual()));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(nameof(MaxValue), typeof(double), typeof(Axis),
            new FrameworkPropertyMetadata(double.NaN, (d, e) => ((Axis)d).Chart?.InvalidateVisual()));

        internal CartesianChart Chart { get; set; }

        public double MinValue { get => (double)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public double MaxValue { get => (double)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
    }

    public class AxesCollection : ObservableCollection<Axis> { }

    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(nameof(Series), typeof(SeriesCollection), typeof(CartesianChart),
            new FrameworkPropertyMetadata(null, (d, e) => ((CartesianChart)d).OnSeriesChanged((SeriesCollection)e.OldValue, (SeriesCollection)e.NewValue)));

        public SeriesCollection Series { get => (SeriesCollection)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }
        public ZoomingOptions Zoom { get; set; }
        public bool DisableAnimations { get; set; }
        public AxesCollection AxisX { get; } = new AxesCollection();
        public AxesCollection AxisY { get; } = new AxesCollection();

        public CartesianChart()
        {
            Background = Brushes.White;
            AxisX.CollectionChanged += Axes_CollectionChanged;
            AxisY.CollectionChanged += Axes_CollectionChanged;
        }

        private void Axes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null) return;
            foreach (Axis axis in e.NewItems)
            {
                axis.Chart = this;
                // A logical child inherits the page's DataContext, so the axis bindings resolve.
                AddLogicalChild(axis);
            }
        }

        private void OnSeriesChanged(SeriesCollection oldSeries, SeriesCollection newSeries)
        {
            if (oldSeries != null) oldSeries.CollectionChanged -= Series_CollectionChanged;
            if (newSeries != null)
            {
                newSeries.CollectionChanged += Series_CollectionChanged;
                foreach (LineSeries series in newSeries) series.Values.CollectionChanged += Redraw;
            }
            InvalidateVisual();
        }

        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (LineSeries series in e.NewItems) series.Values.CollectionChanged += Redraw;
            if (e.OldItems != null)
                foreach (LineSeries series in e.OldItems) series.Values.CollectionChanged -= Redraw;
            InvalidateVisual();
        }

        private void Redraw(object sender, NotifyCollectionChangedEventArgs e) => InvalidateVisual();

        private static (double, double) Bounds(Axis axis, double dataMin, double dataMax)
        {
            double min = axis == null || double.IsNaN(axis.MinValue) ? dataMin : axis.MinValue;
            double max = axis == null || double.IsNaN(axis.MaxValue) ? dataMax : axis.MaxValue;
            return max > min ? (min, max) : (min - 1, min + 1);
        }

        protected override void OnRender(DrawingContext dc)
        {
            var area = new Rect(0, 0, ActualWidth, ActualHeight);
            dc.DrawRectangle(Background, null, area);
            var axisPen = new Pen(Brushes.LightGray, 1);
            dc.DrawLine(axisPen, area.BottomLeft, area.BottomRight);
            dc.DrawLine(axisPen, area.BottomLeft, area.TopLeft);
            var series = Series?.Where(s => s.Values.Count > 0).ToList();
            if (series == null || series.Count == 0 || area.Width <= 0 || area.Height <= 0) return;

            var (xMin, xMax) = Bounds(AxisX.FirstOrDefault(), 0, series.Max(s => s.Values.Count) - 1);
            var (yMin, yMax) = Bounds(AxisY.FirstOrDefault(), series.Min(s => s.Values.Min()), series.Max(s => s.Values.Max()));
            dc.PushClip(new RectangleGeometry(area));
            foreach (LineSeries s in series)
            {
                var geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    for (int i = 0; i < s.Values.Count; i++)
                    {
                        var point = new Point((i - xMin) / (xMax - xMin) * area.Width, area.Height - (s.Values[i] - yMin) / (yMax - yMin) * area.Height);
                        if (i == 0) ctx.BeginFigure(point, false, false);
                        else ctx.LineTo(point, true, false);
                    }
                }
                geometry.Freeze();
                dc.DrawGeometry(null, new Pen(s.Stroke, 1.5), geometry);
            }
            dc.Pop();
        }
    }
}
