// Stand-in for the LiveCharts.Wpf charting library (CartesianChart, Axis, LineSeries and the
// LiveCharts series and value collections), which no registry here serves. The chart draws each
// line series as a polyline, x the sample index and y the value, scaled to its axes (a NaN bound
// fits the data). With Zoom="X" the wheel zooms and a drag pans the X axis, until the axis bounds
// are set again; animation is not drawn. Only the members the program uses.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace LiveCharts
{
    /// <summary>The series a chart draws.</summary>
    public class SeriesCollection : ObservableCollection<Wpf.LineSeries> { }

    /// <summary>The values of a series; a change redraws the chart.</summary>
    public class ChartValues<T> : ObservableCollection<T> { }

    public enum ZoomingOptions { X }
}

namespace LiveCharts.Wpf
{
    public class LineSeries
    {
        public ChartValues<double> Values { get; set; } = new ChartValues<double>();
        public Brush Stroke { get; set; } = Brushes.Black;
    }

    /// <summary>
    /// An axis' bounds: a binding sets them and keeps them when they are set from code, while the
    /// chart's own zoom and pan change only what is drawn, never the source.
    /// </summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(nameof(MinValue), typeof(double), typeof(Axis),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Axis)d).Chart?.InvalidateVisual(), null, false, UpdateSourceTrigger.Explicit));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(nameof(MaxValue), typeof(double), typeof(Axis),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((Axis)d).Chart?.InvalidateVisual(), null, false, UpdateSourceTrigger.Explicit));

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

        private (double, double) XBounds() =>
            Bounds(AxisX.FirstOrDefault(), 0, Series == null || Series.Count == 0 ? 0 : Series.Max(s => s.Values.Count) - 1);

        /// <summary>Shows min to max on the X axis, as the zoom or the pan asks.</summary>
        private void ShowX(double min, double max)
        {
            Axis axis = AxisX.FirstOrDefault();
            if (axis == null || Zoom != ZoomingOptions.X || ActualWidth <= 0) return;
            axis.SetCurrentValue(Axis.MinValueProperty, min);
            axis.SetCurrentValue(Axis.MaxValueProperty, max);
        }

        private Point? _drag;

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Zooms in or out around the point under the mouse.
            var (min, max) = XBounds();
            double at = min + e.GetPosition(this).X / ActualWidth * (max - min);
            double factor = e.Delta > 0 ? 0.8 : 1.25;
            ShowX(at - (at - min) * factor, at + (max - at) * factor);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            _drag = e.GetPosition(this);
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_drag == null) return;
            Point now = e.GetPosition(this);
            var (min, max) = XBounds();
            double shift = (_drag.Value.X - now.X) / ActualWidth * (max - min);
            ShowX(min + shift, max + shift);
            _drag = now;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            _drag = null;
            ReleaseMouseCapture();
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

            var (xMin, xMax) = XBounds();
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
