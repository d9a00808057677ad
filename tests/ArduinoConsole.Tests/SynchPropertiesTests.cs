/*
 * Drives the SynchProperties dialog the way a user would, by reaching its private controls through
 * reflection, setting their text and clicking its buttons. Before and after each test the files
 * the forms write beside the executable are removed, and a fresh calibration.txt is written, so no
 * test sees settings saved by another. The checks cover the calibration summary shown, range
 * checks that turn Save off, a save and reopen round trip, the defaults written for combo boxes
 * with nothing selected, and the Default button.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ArduinoConsole.Tests
{
    public class SynchPropertiesTests : IDisposable
    {
        public SynchPropertiesTests()
        {
            TestSupport.RemoveFiles();
            // Each entry is framed by '&' and '#'; the drift of -0.5 ms per second is what the
            // summary label turns into seconds per day.
            File.WriteAllLines(TestSupport.Beside("calibration.txt"), new[] { "&Start of file#",
                "&Calibration file, Date/Time:14/12/26 10:20:30.405#", "&Drift(miliseconds/seconds):-0.5#",
                "&STD(miliseconds):0.894#", "&Rsquared:1#", "&Bvalue:120#" });
        }

        public void Dispose()
        {
            TestSupport.RemoveFiles();
        }

        static string Text(Form form, string control)
        {
            return TestSupport.Field<Control>(form, control).Text;
        }

        // The settings in the order synchonization.txt holds them.
        static string[] Settings(Form form)
        {
            // A combo box gives its selected item text, such as "Minus", so text boxes and combo
            // boxes compare in one array.
            return new[] { "meanField", "meanFilterField", "OffsetBox", "OffsetText", "toleranceField", "toleranceMaxValue",
                "aboveToleranceMaxField", "correctionBox" }.Select(control => Text(form, control)).ToArray();
        }

        static void Set(Form form, string control, string text)
        {
            TestSupport.Field<Control>(form, control).Text = text;
        }

        [Fact]
        public void ShowsTheLastCalibration()
        {
            using (SynchProperties dialog = new SynchProperties("", 0, 0, 0))
            {
                Assert.Equal("14/12/26 10:20:30.405", Text(dialog, "dateLabel"));
                // 0.5 ms per second times 86400 seconds is 43200 ms, that is 43.2 seconds; the
                // label shows no minus sign.
                Assert.Equal("43.2 seconds/day (R squared=1)", Text(dialog, "timeRLabel"));
                // 0.894 is shown rounded to two decimals.
                Assert.Equal("0.89 ms", Text(dialog, "STDLabel"));
            }
        }

        [Fact]
        public void FieldOutOfRangeDisablesSaveUntilMended()
        {
            using (SynchProperties dialog = new SynchProperties("", 0, 0, 0))
            {
                Button save = TestSupport.Field<Button>(dialog, "saveButton");
                Set(dialog, "meanField", "301");
                Assert.Equal("Mean values valid range 1-300.", Text(dialog, "ErrorMSG"));
                Assert.False(save.Enabled);
                // With two fields wrong the message follows the last edit; mending the offset
                // brings back the mean error still pending, and Save stays off until every field
                // is in range.
                Set(dialog, "OffsetText", "x");
                Assert.Equal("Offset valid range 0-250 ms.", Text(dialog, "ErrorMSG"));
                Set(dialog, "OffsetText", "250");
                Assert.Equal("Mean values valid range 1-300.", Text(dialog, "ErrorMSG"));
                Assert.False(save.Enabled);
                Set(dialog, "meanField", "300");
                Assert.True(save.Enabled);
                Set(dialog, "toleranceMaxValue", "101");
                Set(dialog, "meanField", "299");
                // The tolerance error is shown here although the last edit, meanField 299, is
                // itself valid.
                Assert.Equal("Tolerance value valid range 1-100.", Text(dialog, "ErrorMSG"));
                Assert.False(save.Enabled);
            }
        }

        [Fact]
        public void SaveWritesWhatTheDialogReadsBack()
        {
            // No using block: Save is expected to dispose the dialog itself, which the IsDisposed
            // check confirms.
            SynchProperties dialog = new SynchProperties("", 0, 0, 0);
            dialog.Show();
            Set(dialog, "meanField", "45");
            Set(dialog, "meanFilterField", "60");
            // Index 1 here and index 2 in correctionBox read back as "Minus" and "Fast".
            TestSupport.Field<ComboBox>(dialog, "OffsetBox").SelectedIndex = 1;
            Set(dialog, "OffsetText", "25");
            Set(dialog, "toleranceField", "3");
            Set(dialog, "toleranceMaxValue", "4");
            Set(dialog, "aboveToleranceMaxField", "50");
            TestSupport.Field<ComboBox>(dialog, "correctionBox").SelectedIndex = 2;
            TestSupport.Field<Button>(dialog, "saveButton").PerformClick();
            Assert.True(dialog.IsDisposed);

            // A new dialog reads synchonization.txt, so equal values show the file round trip.
            using (SynchProperties reopened = new SynchProperties("", 0, 0, 0))
            {
                Assert.Equal(new[] { "45", "60", "Minus", "25", "3", "4", "50", "Fast" }, Settings(reopened));
            }
        }

        // Typed text selects no item; with none selected the default is saved, line for line.
        [Fact]
        public void SaveWithNoItemSelectedWritesTheDefaults()
        {
            SynchProperties dialog = new SynchProperties("", 0, 0, 0);
            dialog.Show();
            TestSupport.Field<ComboBox>(dialog, "OffsetBox").SelectedIndex = -1;
            TestSupport.Field<ComboBox>(dialog, "correctionBox").SelectedIndex = -1;
            TestSupport.Field<Button>(dialog, "saveButton").PerformClick();
            string[] saved = File.ReadAllLines(TestSupport.Beside("synchonization.txt"));
            // Indexes 3, 8 and 9 of the saved file hold the offset sign, the correction rate and
            // the end marker.
            Assert.Equal(new[] { "&OffsetSign:Plus#", "&CorrectRate:Medium#", "&End of file#" }, new[] { saved[3], saved[8], saved[9] });
        }

        [Fact]
        public void DefaultFillsTheDefaults()
        {
            SynchProperties dialog = new SynchProperties("", 0, 0, 0);
            dialog.Show();
            // meanField 0 is out of range, so Default must also turn Save back on.
            Set(dialog, "meanField", "0");
            Set(dialog, "toleranceField", "7");
            TestSupport.Field<Button>(dialog, "defaultButton").PerformClick();
            Assert.Equal(new[] { "15", "50", "Plus", "0", "1", "1", "30", "Medium" }, Settings(dialog));
            Assert.True(TestSupport.Field<Button>(dialog, "saveButton").Enabled);
            // Shown without ShowDialog, so it is closed by hand.
            dialog.Close();
        }
    }
}
