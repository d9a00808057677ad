/*
 * Runs one full calibration through the application's own windows against a board process on a
 * serial device, then checks what the run leaves behind. CalibrationRun does the whole run in its
 * constructor and stores the window states, the statistics labels, the latency value and the three
 * written files in public fields. xUnit builds it once for all tests of CalibrationTests and
 * disposes it after them, which removes the files again. Most tests only read those fields; one
 * closes a second calibration early on its own port, and one checks the regression on fixed
 * numbers.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ArduinoConsole.Tests
{
    /// <summary>
    /// One calibration as a user runs it: the main window's calibration button on the board
    /// stand-in's port, until the calibration window closes itself.
    /// </summary>
    public class CalibrationRun : IDisposable
    {
        /// <summary>
        /// The board process gets these same values, so the tests can predict each delay as Offset
        /// plus Drift times the elapsed seconds, e.g. 1500 + 2 × 10 = 1520 ms after ten seconds.
        /// </summary>
        public const double Offset = 1500, Drift = 2;
        public bool calibrationWindowOpened, calibrationWindowClosed;
        public string[] calibration, raw, synchronization;
        public ArduinoManager arduino;
        public StatisticsForm statisticsWindow;
        public string numberOfElements, median, intervalFrom, intervalTo;
        public uint serialLatancyValue;

        public CalibrationRun()
        {
            // Clears files left by an earlier run, so the file checks below only see what this run
            // writes.
            TestSupport.RemoveFiles();
            FormInterphase.SerialLatancyValue = 99;
            using (Process board = TestSupport.StartBoard("/tmp/ttyBoardTest", "--period 0.02 --offset " + Offset + " --drift " + Drift))
            {
                FormInterphase mainWindow = new FormInterphase();
                mainWindow.Show();
                TestSupport.Field<ComboBox>(mainWindow, "portBox").Text = "/tmp/ttyBoardTest";
                // The click returns with the calibration window open, so the window is looked up
                // among the open forms rather than awaited.
                TestSupport.Field<Button>(mainWindow, "calibrationButton").PerformClick();

                CalibrationForm calibrationWindow = Application.OpenForms.OfType<CalibrationForm>().FirstOrDefault();
                calibrationWindowOpened = calibrationWindow != null;
                if (calibrationWindowOpened)
                {
                    // Taken before the window is disposed, so its latency samples and port stay
                    // reachable for the tests afterwards.
                    arduino = TestSupport.Field<ArduinoManager>(calibrationWindow, "createNewArduino");
                    // Pumps messages until the window closes itself or the limit of 120 runs out;
                    // calibrationWindowClosed then tells which happened.
                    TestSupport.Pump(() => calibrationWindow.IsDisposed, 120);
                    calibrationWindowClosed = calibrationWindow.IsDisposed;
                }
                // The statistics window is searched after calibration ends, and its labels are
                // read before it is closed.
                statisticsWindow = Application.OpenForms.OfType<StatisticsForm>().FirstOrDefault();
                if (statisticsWindow != null)
                {
                    numberOfElements = TestSupport.Field<Label>(statisticsWindow, "numElemLabel").Text;
                    median = TestSupport.Field<Label>(statisticsWindow, "medianLabel").Text;
                    intervalFrom = TestSupport.Field<Label>(statisticsWindow, "epsilonMinusLabel").Text;
                    intervalTo = TestSupport.Field<Label>(statisticsWindow, "epsilonPlusLabel").Text;
                    statisticsWindow.Close();
                }
                // Read after the run, so it holds whatever value the run stored over the 99 set
                // above.
                serialLatancyValue = FormInterphase.SerialLatancyValue;
                mainWindow.Close();
                board.Kill();
            }
            // If calibration.txt was never written, all three arrays stay null and the file test
            // fails on them.
            if (File.Exists(TestSupport.Beside("calibration.txt")))
            {
                calibration = File.ReadAllLines(TestSupport.Beside("calibration.txt"));
                raw = File.ReadAllLines(TestSupport.Beside("calibrationRAW.txt"));
                synchronization = File.ReadAllLines(TestSupport.Beside("synchonization.txt"));
            }
        }

        public void Dispose()
        {
            TestSupport.RemoveFiles();
        }
    }

    public class CalibrationTests : IClassFixture<CalibrationRun>
    {
        readonly CalibrationRun run;

        public CalibrationTests(CalibrationRun run)
        {
            this.run = run;
        }

        /// <summary>
        /// Strips the key and any trailing '#' before parsing, e.g. "&amp;Bvalue:1500.3#" with key
        /// "&amp;Bvalue:" gives 1500.3; the parse uses the invariant culture, so a decimal point is
        /// always expected.
        /// </summary>
        static double Value(string line, string key)
        {
            Assert.StartsWith(key, line);
            return Convert.ToDouble(line.Substring(key.Length).TrimEnd('#'), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void CalibrationButtonOpensCalibrationWindowOnBoardPort()
        {
            Assert.True(run.calibrationWindowOpened);
        }

        [Fact]
        public void CalibrationRunsToItsEndAndWritesItsFiles()
        {
            Assert.True(run.calibrationWindowClosed);
            Assert.Equal(CalibrationRun.Drift, Value(run.calibration[2], "&Drift(miliseconds/seconds):"), 1);
            Assert.InRange(Value(run.calibration[5], "&Bvalue:"), CalibrationRun.Offset - 5, CalibrationRun.Offset + 5);
            Assert.Equal(600, run.raw.Count(line => line.StartsWith("&(")));
            Assert.Equal(new[] { "&Start of file#", "&MeanOf:15#", "&MeanFilterOf:50#", "&OffsetSign:Plus#", "&Offset:0#",
                "&Tolerance:1#", "&ToleranceMAX:1#", "&CorrectAfterMAX:30#", "&CorrectRate:Medium#", "&End of file#" }, run.synchronization);
        }

        [Fact]
        public void SerialAnswerShowsLatencyStatistics()
        {
            Assert.NotNull(run.statisticsWindow);
            Assert.Equal(30, run.arduino.getSerialLatency().Length);
            // Of the 30 samples, 28 are counted, matching the two skipped below.
            Assert.Equal("28", run.numberOfElements);
            double median = Convert.ToDouble(run.median.Replace(" µsec", ""));
            // The stored value is the median in microseconds divided by 2000 and rounded, e.g. a
            // median of 5100 gives 2.55, rounded to 3.
            Assert.Equal((uint)Math.Round(median / 2000), run.serialLatancyValue);

            // The 95 % interval of the mean of the 28 values kept, from their sample variance.
            int[] kept = run.arduino.getSerialLatency().Skip(2).ToArray();
            double mean = kept.Average();
            // Sample variance divides by 27 (n − 1); dividing again by 28 gives the variance of
            // the mean, and 1.96 times its root is the 95 % half width.
            double halfWidth = 1.96 * Math.Sqrt(kept.Sum(value => Math.Pow(value - mean, 2)) / 27 / 28);
            Assert.Equal(Math.Round(mean - halfWidth) + "µSec", run.intervalFrom);
            Assert.Equal(Math.Round(mean + halfWidth) + "µSec", run.intervalTo);
        }

        // Each Time line's delay is the PC time at its arrival less the pulse's GPS time: the
        // stand-in's clock error, offset plus drift for each second since the first pulse.
        [Fact]
        public void TimeLineRecordsDelayAgainstGpsTime()
        {
            double[][] rows = run.raw.Where(line => line.StartsWith("&(")).Select(line => line.Trim('&', '(', ')', '#').Split(',')
                .Select(field => Convert.ToDouble(field, CultureInfo.InvariantCulture)).ToArray()).ToArray();
            // The first row's first field must be a Unix time from the last 120 seconds, that is,
            // from this run.
            Assert.InRange(run.arduino.UnixTimeStampFromDateTime(DateTime.UtcNow) - rows[0][0], 0, 120);
            // For later rows the first field is taken as elapsed seconds and the second as the
            // delay in ms, e.g. row (10, 1521) has error |1521 − 1520| = 1.
            double[] errors = rows.Skip(1).Select(row => Math.Abs(row[1] - (CalibrationRun.Offset + CalibrationRun.Drift * row[0]))).OrderBy(error => error).ToArray();
            // The median of the sorted errors is used, so a few late lines cannot fail the test
            // while most must be within 2 ms.
            Assert.True(errors[errors.Length / 2] < 2, "median error " + errors[errors.Length / 2] + " ms");
        }

        // Closing the window before the end, and answering Yes, closes the board's port: the
        // pulses that follow reach no closed window.
        [Fact]
        public void ClosingBeforeTheEndClosesThePort()
        {
            using (Process board = TestSupport.StartBoard("/tmp/ttyBoardClose", "--period 0.02"))
            {
                CalibrationForm calibrationWindow = new CalibrationForm("calibration.txt", "/tmp/ttyBoardClose");
                calibrationWindow.Show();
                // Waits for the progress bar to move, so the close below happens during
                // calibration rather than before it starts.
                TestSupport.Pump(() => TestSupport.Field<ProgressBar>(calibrationWindow, "calibrationProgressBar").Value > 0, 30);
                // A Windows Forms timer ticks on the UI thread while the question dialog runs its
                // own message loop, so it is started before Close, which only returns once Yes is
                // clicked.
                Timer answer = new Timer { Interval = 50 };
                answer.Tick += (sender, e) =>
                {
                    Form question = Application.OpenForms.OfType<Form>().FirstOrDefault(form => form.Text == "Calibration is not over");
                    if (question != null)
                    {
                        answer.Stop();
                        question.Controls.OfType<Button>().First(button => button.Text == "Yes").PerformClick();
                    }
                };
                answer.Start();
                calibrationWindow.Close();
                Assert.True(calibrationWindow.IsDisposed);
                ArduinoManager arduino = TestSupport.Field<ArduinoManager>(calibrationWindow, "createNewArduino");
                Assert.False(TestSupport.Field<SerialPort>(arduino, "arduinoPort").IsOpen);
                // The condition never holds, so this pumps for the whole span and lets any pulse
                // that follows reach the closed window.
                TestSupport.Pump(() => false, 1);
                foreach (StatisticsForm statisticsWindow in Application.OpenForms.OfType<StatisticsForm>().ToArray())
                    statisticsWindow.Close();
                board.Kill();
            }
        }

        [Fact]
        public void LinearRegressionFitsAKnownLine()
        {
            // Index 0 holds (99, 99), which lies off the line y = 2x + 5; the range 1 to 6 leaves
            // it out, so the fit over 0..4 is exact, with slope 2, intercept 5 and R² of 1.
            double[] x = { 99, 0, 1, 2, 3, 4 };
            double[] y = { 99, 5, 7, 9, 11, 13 };
            double rsquared, intercept, slope;
            CalibrationForm.LinearRegression(x, y, 1, 6, out rsquared, out intercept, out slope);
            Assert.Equal(2, slope, 9);
            Assert.Equal(5, intercept, 9);
            Assert.Equal(1, rsquared, 9);
        }
    }
}
