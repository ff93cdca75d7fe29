// Stand-in for Xceed's Extended WPF Toolkit (IntegerUpDown, DoubleUpDown), which no registry here
// serves. A text box holding a number: typed text (on Enter or leaving the box), the Up/Down keys
// and the mouse wheel set Value, clamped to Minimum and Maximum. Only the members the program uses.
using System;
using System.Globalization;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit.Primitives;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.Primitives")]

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A plain TextBox with no spinner buttons, unlike the toolkit's UpDown controls, which show up
    /// and down buttons beside the text.
    /// </summary>
    public class UpDownBase<T> : TextBox where T : struct, INumber<T>, IMinMaxValue<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(T?), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((UpDownBase<T>)d).ShowValue(), (d, v) => ((UpDownBase<T>)d).Clamp((T?)v)));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata((T?)T.MinValue, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata((T?)T.MaxValue, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(nameof(Increment), typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata((T?)T.One));
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register(nameof(FormatString), typeof(string), typeof(UpDownBase<T>),
            new PropertyMetadata(string.Empty, (d, e) => ((UpDownBase<T>)d).ShowValue()));

        public T? Value { get => (T?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public T? Minimum { get => (T?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public T? Maximum { get => (T?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public T? Increment { get => (T?)GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }
        public string FormatString { get => (string)GetValue(FormatStringProperty); set => SetValue(FormatStringProperty, value); }

        private T? Clamp(T? value)
        {
            if (value == null) return null;
            T v = value.Value;
            if (Minimum.HasValue && v < Minimum.Value) v = Minimum.Value;
            if (Maximum.HasValue && v > Maximum.Value) v = Maximum.Value;
            return v;
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString(FormatString, CultureInfo.CurrentCulture) : string.Empty;
        }

        private void ReadText()
        {
            NumberStyles style = FormatString == "X" ? NumberStyles.HexNumber : NumberStyles.Number;
            if (string.IsNullOrWhiteSpace(Text)) Value = null;
            else if (T.TryParse(Text, style, CultureInfo.CurrentCulture, out T parsed)) Value = parsed;
            ShowValue();
        }

        private void Step(int direction)
        {
            T step = Increment ?? T.One;
            T current = Value ?? T.Zero;
            Value = direction > 0 ? current + step : current - step;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            ReadText();
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter) ReadText();
            else if (e.Key == Key.Up) { Step(1); e.Handled = true; }
            else if (e.Key == Key.Down) { Step(-1); e.Handled = true; }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                Step(e.Delta);
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }
    }
}

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : UpDownBase<int> { }

    public class DoubleUpDown : UpDownBase<double> { }
}
