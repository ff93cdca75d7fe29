/*
 * Holds what a LiveCharts chart needs to show one scope capture: a SeriesCollection with a single
 * line, the X and Y axis limits, the curve brush, and flags for the trigger and scope controls.
 * InitializeLineSeries replaces the line from any thread by running on the UI dispatcher, and
 * CurveColor rebuilds that line around the same values whenever the brush changes.
 * TriggerCompleted is a volatile flag shared between the thread that draws a capture and the code
 * that polls it.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace arinc429.ViewModels
{
    /// <summary>
    /// The Measurement page: the scope capture drawn in the chart, and the window shown of it.
    /// </summary>
    public class ScopeViewModel : INotifyPropertyChanged
    {
        #region privates
        private bool _triggerenable = false;
        private bool _scopeenabled = true;
        private double _xminvalue = 0;
        /// <summary>
        /// The X range opens at 0 to 200, so the first 200 sample positions are in view.
        /// </summary>
        private double _xmaxvalue = 200;
        /// <summary>
        /// NaN leaves a LiveCharts axis limit automatic, so Y follows the data until a value is
        /// set.
        /// </summary>
        private double _yminvalue = double.NaN;
        private double _ymaxvalue = double.NaN;
        private Brush _curvecolor = Brushes.Black;
        #endregion

        #region Properties
        public bool TriggerEnable
        {
            get => _triggerenable;
            set
            {
                if (value != _triggerenable)
                {
                    _triggerenable = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool ScopeEnabled
        {
            get => _scopeenabled;
            set
            {
                if (value != _scopeenabled)
                {
                    _scopeenabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double XMinValue
        {
            get => _xminvalue;
            set
            {
                if (value != _xminvalue)
                {
                    _xminvalue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double XMaxValue
        {
            get => _xmaxvalue;
            set
            {
                if (value != _xmaxvalue)
                {
                    _xmaxvalue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double YMinValue
        {
            get => _yminvalue;
            set
            {
                if (value != _yminvalue)
                {
                    _yminvalue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double YMaxValue
        {
            get => _ymaxvalue;
            set
            {
                if (value != _ymaxvalue)
                {
                    _ymaxvalue = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public Brush CurveColor
        {
            get => _curvecolor;
            set
            {
                // Brushes compare by reference, so a different brush object of the same color
                // still counts as a change.
                if (value != _curvecolor)
                {
                    _curvecolor = value;
                    // The series drawn takes the color as it changes.
                    if (SeriesCollection.Count > 0)
                        SeriesCollection[0] = new LineSeries { Values = SeriesCollection[0].Values, Stroke = value };
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>The chart's series: the last capture.</summary>
        public SeriesCollection SeriesCollection { get; } = new SeriesCollection();

        /// <summary>Set when a capture has been drawn; polled while the trigger waits.</summary>
        public bool TriggerCompleted
        {
            get => _triggercompleted;
            set => _triggercompleted = value;
        }
        /// <summary>
        /// volatile, so a poll on one thread sees a write made on another without using a stale
        /// cached value.
        /// </summary>
        private volatile bool _triggercompleted;

        #region Methods
        /// <summary>
        /// Draws the first count samples of a capture as the chart's one line, in CurveColor. The
        /// capture is raised off the UI thread, so the series is replaced on it.
        /// </summary>
        public async Task InitializeLineSeries(double[] values, int count)
        {
            // InvokeAsync runs the body on the UI thread, and the await returns only after the
            // series is in place.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                ChartValues<double> samples = new ChartValues<double>();
                // Take stops at the end of the array, so a count larger than values draws every
                // sample, and a count of zero or less gives an empty line.
                foreach (double value in values.Take(count)) samples.Add(value);
                // Clearing first keeps at most one series, which CurveColor relies on when it
                // replaces index 0.
                SeriesCollection.Clear();
                SeriesCollection.Add(new LineSeries { Values = samples, Stroke = CurveColor });
            });
        }
        #endregion

        #region PropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the property name, so setters pass nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
