/*
 * Runs a transmitter row's loop. Each pass writes the current engineering value into the row,
 * encodes it to a word, and queues that word with the row's rate on the row's channel and index.
 * It then steps the value and waits LoopPeriod ms. Cancellation ends the loop quietly, and the
 * finally block clears TransmitterSetting.RunningLoop.
 */
using arinc429.Models;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace arinc429.Helpers
{
    /// <summary>
    /// The loop of one transmitter row: its engineering value runs from LoopMin to LoopMax by
    /// LoopStep, one value every LoopPeriod ms, each queued to the device, until cancelled.
    /// </summary>
    public class LAction
    {
        public ARINC429 Data { get; set; }

        public async Task Execute(CancellationToken token)
        {
            // A field that does not parse stays 0; a step of 0 or less sends LoopMin on every
            // pass.
            double.TryParse(Data.LoopMin, NumberStyles.Float, CultureInfo.CurrentCulture, out double min);
            double.TryParse(Data.LoopMax, NumberStyles.Float, CultureInfo.CurrentCulture, out double max);
            double.TryParse(Data.LoopStep, NumberStyles.Float, CultureInfo.CurrentCulture, out double step);
            int.TryParse(Data.LoopPeriod, out int period);
            ushort.TryParse(Data.Rate, out ushort rate);
            double value = min;
            try
            {
                while (!token.IsCancellationRequested)
                {
                    Data.EngData = value.ToString(CultureInfo.CurrentCulture);
                    uint word = Data.GetArinc429();
                    await App.DevAccess.WriteAsync(Message.SendQueue429(Data.Channel, (byte)Data.Index, word, rate));
                    Data.Transmitting = true;
                    // Wraps to min rather than clamping: with min 0, max 10 and step 4 the values
                    // run 0, 4, 8, then 12 exceeds 10 so 0 again.
                    value = step > 0 && value + step <= max ? value + step : min;
                    // The period is kept at least 1 ms; a cancelled delay throws, which the catch
                    // below absorbs.
                    await Task.Delay(Math.Max(period, 1), token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                TransmitterSetting.RunningLoop = false;
            }
        }
    }
}
