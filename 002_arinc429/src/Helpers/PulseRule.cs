/*
 * A WPF validation rule for pulse-shape inputs. The Variable property chooses which quantity the
 * entered number represents. Validate turns that number into sample-point counts using the
 * waveform settings, then checks that the rise/fall portion fits inside each part of the pulse. If
 * it does not fit, it returns one shared error message.
 */
using arinc429.Models;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace arinc429.Helpers
{
    public class PulseRule : ValidationRule
    {
        /// <summary>
        /// Selects which check runs. Any value not matched by a case passes validation.
        /// </summary>
        public ePulseRuleValues Variable { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            bool a = true;
            // Parses with the current culture and returns an invalid result on non-numeric input.
            double v;
            if (!double.TryParse(value?.ToString(), out v))
            {
                return new ValidationResult(false, "Please enter a numeric value.");
            }
            double n;
            int rft, ddc, ddt;

            switch (Variable)
            {
                case ePulseRuleValues.LowRiseFallTime:
                    // The period is 625 ns, so v=10 gives n=16. The smooth form gives
                    // round(16*π/1.85459)=27 and the linear form gives round(16/0.8)=20.
                    n = v / 1e6 / 6.25e-7; // v/1000000 (to microseconds) / 625e-9
                    rft = (int)(Setting.WaveformSmooth ? Math.Round(n * Math.PI / 1.85459, 0) : Math.Round(n / 0.8, 0));
                    // Valid only when the rise/fall count is below both the active and the
                    // null-level point counts.
                    a = (rft < Setting.NumberOfPointsActive && rft < Setting.NumberOfPointsNullLevel);
                    break;
                case ePulseRuleValues.HighRiseFallTime:
                    // The period is 78.125 ns, so v=1 gives n=12.8. The smooth form then gives 22
                    // and the linear form gives 16.
                    n = v / 1e6 / 7.8125e-8;  // v/1000000 (to microseconds) / 781.25e-10
                    rft = (int)(Setting.WaveformSmooth ? Math.Round(n * Math.PI / 1.85459, 0) : Math.Round(n / 0.8, 0));
                    a = (rft < Setting.NumberOfPointsActive && rft < Setting.NumberOfPointsNullLevel);
                    break;
                case ePulseRuleValues.DutyCycle:
                    // v is a percentage. With 100 points and v=50, both the high part and the low
                    // part are 50 points, and each must exceed the rise/fall count.
                    ddc = (int)Math.Round((Setting.NumberOfPoints * v / 100d), 0);
                    ddt = (Setting.NumberOfPoints - ddc);
                    a = (Setting.NumberOfPointsRiseFall < ddc && Setting.NumberOfPointsRiseFall < ddt);
                    break;
                case ePulseRuleValues.HighSpeedFreq:
                    // 204800/16 is integer division giving 12800, so v=100 gives 128 points. A
                    // duty cycle of 50 then splits them into 64 and 64.
                    int np = (int)((204800 / 16) / v);
                    ddc = (int)Math.Round((np * Setting.DutyCycle / 100d), 0);
                    ddt = np - ddc;
                    a = (Setting.NumberOfPointsRiseFall < ddc && Setting.NumberOfPointsRiseFall < ddt);
                    break;
                case ePulseRuleValues.LowSpeedFreq:
                    // 25600/16 gives 1600, so v=12.5 gives 128 points.
                    np = (int)((25600 / 16) / v);
                    ddc = (int)Math.Round((np * Setting.DutyCycle / 100d), 0);
                    ddt = np - ddc;
                    a = (Setting.NumberOfPointsRiseFall < ddc && Setting.NumberOfPointsRiseFall < ddt);
                    break;
                default:
                    break;

            }

            if (a == false)
            {
                // The same message covers all of the cases above.
                return new ValidationResult(false, "Unable to generate a Pulse Shape." + Environment.NewLine + "Check Duty Cycle or Transmitter Speed Fequency or Rise Fall Time values.");
            }
            else
            {
                return ValidationResult.ValidResult;
            }

        }
    }
}
