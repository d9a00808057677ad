/*
 * Runs a time-drift calibration against a timing board. The form opens the board's serial link,
 * and each "Time" message passed to refreshInterphaseValues is marshalled to the UI thread, where
 * it becomes one of 600 samples of pulse time and measured delay while the progress display
 * advances. The next "Time" message after the 600th sample closes the link and calls
 * closeCalibration. That method fits delay against time, drops points far from the line, fits
 * again, and writes text files beside the executable. The static flags report the outcome, and
 * inCourse decides whether closing the window asks for confirmation first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace ArduinoConsole
{
    public class CalibrationForm : Form
    {
        /// <summary>
        /// Owns the serial link to the board; it is given this form so it can send answers back
        /// through refreshInterphaseValues.
        /// </summary>
        ArduinoManager createNewArduino;
        /// <summary>
        /// Slot 0 keeps the absolute timestamp of the first pulse; every later slot keeps the
        /// difference from that first value, so slot 0 is the only one on a different scale.
        /// </summary>
        double[] ArrayofLinearDriftPPS = new double[600];
        /// <summary>
        /// Delay in milliseconds measured for the sample in the same slot of the time array.
        /// </summary>
        double[] ArrayofLinearDriftdelay = new double[600];
        public static bool calibrated;
        /// <summary>
        /// Set on both a finished and a cancelled calibration, while calibrated tells the two
        /// apart.
        /// </summary>
        public static bool calibratedFLAG;
        /// <summary>
        /// Index of the next slot to fill; it runs from 0 to 600, and 600 means every slot is
        /// filled.
        /// </summary>
        int ArrayofLinearDriftcounter;
        /// <summary>
        /// Stays true until closeCalibration finishes, so that any close before then asks the user
        /// first.
        /// </summary>
        bool inCourse = true;
        Thread setTextThread;
        /// <summary>
        /// Lets SetText re-invoke itself on the UI thread through Control.Invoke.
        /// </summary>
        private delegate void SetTextCallback(string[] stringArray);
        StatisticsForm StatWindow;

        private IContainer components;
        private Label timetogoFixLabel;
        private Label mainCalibrationLabel;
        private ProgressBar calibrationProgressBar;
        private Label timetogoLabel;

        public CalibrationForm(string filename, string COMportInformation)
        {
            InitializeComponent();

            createNewArduino = new ArduinoManager(this);

            // If the port can't be opened, the form is still built and shown, but without a link
            // no samples arrive.
            if (!createNewArduino.OpenArduinoConnection(COMportInformation))
            {
                //Arduino couldnt be opened, show error
                MessageBox.Show("Verify that the timeBOX is conected to a functional USB port.", "TimeBox connection error");
                Application.UseWaitCursor = false;
            }
            else
            {
                // The command is only sent once the port has opened successfully.
                if (!createNewArduino.SendCommandDataToArduinoBoard("2#"))
                {
                    MessageBox.Show("Serial communication error with the timeBOX. Unplug then plug back the TimeBox to a functional USB port.", "TimeBox communication error");
                }
            }

            calibrationProgressBar.Minimum = 0;
            // The range 0 to 599 matches the counter values written to the bar before each
            // increment.
            calibrationProgressBar.Maximum = 599;
            calibrationProgressBar.Value = 0;
        }

        //Manage the form close FLAG
        private void CalibrationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.inCourse)
            {
                // Answering No cancels the close and the sampling goes on; answering Yes abandons
                // it.
                if (MessageBox.Show("The PC time drift calibration is not finished, Are you sure you want to close the calibration window?", "Calibration is not over", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                    // The board's port is closed, so no more pulses reach the closed window.
                    createNewArduino.CloseArduinoConnection();
                    // calibrated false with calibratedFLAG true marks the run as ended without a
                    // result.
                    CalibrationForm.calibrated = false;
                    CalibrationForm.calibratedFLAG = true;
                }
            }
            else
            {
                // After closeCalibration has cleared inCourse, its own Close goes through here
                // without a prompt.
                e.Cancel = false;
            }

        }

        public void refreshInterphaseValues(string[] dataArray)
        {
            // Each thread is handed its own array, so a second call can't replace what the first
            // will display.
            //Change the values on the face of time calibration form using the interphaseCommThread
            setTextThread = new Thread(new ParameterizedThreadStart(ThreadProcSafe)); //This thread trigger the safe method of change texts
            // Start returns at once, and the calling thread doesn't wait for the display to
            // change.
            setTextThread.Start(dataArray);
        }

        private void ThreadProcSafe(object dataArray)
        {
            SetText((string[])dataArray);
        }


        private void SetText(string[] stringArray)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.

            if (mainCalibrationLabel.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);

                // Invoke blocks this worker until the UI thread has run SetText again, and there
                // InvokeRequired is false.
                this.Invoke(d, new object[] { stringArray });
            }
            else
            {
                if (stringArray[0] == "Time") //Magic first position to extract Time serial answer from Arduino
                {
                    // Counter values 0 to 599 fill the arrays; once it reaches 600 the next "Time"
                    // message finishes the run.
                    if (ArrayofLinearDriftcounter <= 599)//LinearDriftArray has 600 values
                    {
                        if (ArrayofLinearDriftcounter > 0)
                        {
                            // Stored relative to the first pulse, so fitted times start near zero
                            // rather than at a large epoch value.
                            ArrayofLinearDriftPPS[ArrayofLinearDriftcounter] = createNewArduino.UnixTimeStampFromDateTime(createNewArduino.getPPSreceivedTime()) - ArrayofLinearDriftPPS[0];
                        }
                        else
                        {
                            ArrayofLinearDriftPPS[ArrayofLinearDriftcounter] = createNewArduino.UnixTimeStampFromDateTime(createNewArduino.getPPSreceivedTime());
                        }


                        // The whole delay in milliseconds, whole seconds and sign included.
                        ArrayofLinearDriftdelay[ArrayofLinearDriftcounter] = createNewArduino.getdifferenceDelaywithPPS().TotalMilliseconds;

                        //Update the progress bar
                        calibrationProgressBar.Value = ArrayofLinearDriftcounter;

                        ArrayofLinearDriftcounter++;
                        float minutesToGo;
                        //Update time to go, in whole minutes rounded up
                        minutesToGo = (float)Math.Ceiling((600 - ArrayofLinearDriftcounter) / 60d);
                        if (Math.Round(minutesToGo) <= 1)
                            timetogoLabel.Text = "Less than a minute...";
                        else
                            timetogoLabel.Text = "Less than " + Convert.ToString(minutesToGo) + " minutes...";
                    }
                    else
                    {
                        // The link is closed before the files are written, so no further samples
                        // arrive during the fit.
                        createNewArduino.CloseArduinoConnection();
                        //Compute the linear regression and write the results
                        this.closeCalibration();
                    }

                }

                if (stringArray[0] == "Serial")//Magic first position to extract Serial communication performance from Arduino answer
                {
                    //Create the StatisticsWindow
                    StatWindow = new StatisticsForm(createNewArduino.getSerialLatency());
                    // A new statistics window opens for every "Serial" message.
                    StatWindow.Show();
                }
            }
        }

        /// <summary>
        /// Two-pass fit: a first regression over samples 4 to 598, then a second over only the
        /// points that stay close to the first line.
        /// </summary>
        void closeCalibration()
        {
            double Rsquared;
            double Bvalue;
            double Mvalue;

            //Calculation of Where delay=mvalue*PPS(index)+bvalue is the linear regression
            LinearRegression(ArrayofLinearDriftPPS, ArrayofLinearDriftdelay, 4, 599, out Rsquared, out Bvalue, out Mvalue); //The first values are skipped for the linear regression

            //Obtain the values que are on the-right-side of the linear regression.
            for (int i = 0; i < 595; i++) //Value(In seconds) with respect to start time during -the-linear-regression (due to offset)
            {
                // i + 4 maps the 595 deviation slots onto samples 4 to 598, the range of the first
                // fit, which leaves out slot 0 with its absolute timestamp.
                double intheoricdelay = Mvalue * ArrayofLinearDriftPPS[i + 4] + Bvalue;
                deviationFromTheory[i] = Math.Abs(intheoricdelay - ArrayofLinearDriftdelay[i + 4]);

            }

            List<RightCorrelation> ListOfCorrelations = new List<RightCorrelation>();
            for (int i = 0; i < 595; i++)
            {
                // Keeps a point when its absolute deviation is at most twice the standard
                // deviation of all deviations; with a standard deviation of 0.5 ms, points up to
                // 1.0 ms off are kept.
                if (deviationFromTheory[i] <= 2 * Math.Sqrt(this.getVariance(deviationFromTheory.Average())))
                {
                    RightCorrelation cor = new RightCorrelation(ArrayofLinearDriftPPS[i + 4], ArrayofLinearDriftdelay[i + 4]);
                    ListOfCorrelations.Add(cor);
                }
            }

            //Calculate new values of the linear regression
            double[] correctedTimePPSvalues = new double[ListOfCorrelations.Count];
            double[] correctedDelayValues = new double[ListOfCorrelations.Count];
            for (int i = 0; i < ListOfCorrelations.Count; i++)
            {
                correctedTimePPSvalues[i] = ListOfCorrelations[i].timePPScorrected;
                correctedDelayValues[i] = ListOfCorrelations[i].delaycorrected;
            }

            // Overwrites the first fit's outputs; if no point passed the filter, count is zero and
            // every output is NaN.
            LinearRegression(correctedTimePPSvalues, correctedDelayValues, 0, ListOfCorrelations.Count, out Rsquared, out Bvalue, out Mvalue);
            string path = Path.GetDirectoryName(Application.ExecutablePath);
            // Both output files go into the executable's folder and replace any earlier copies.
            StreamWriter fileOut = new StreamWriter(path + @"/calibration.txt");
            fileOut.WriteLine("&Start of file#");
            fileOut.WriteLine("&Calibration file, Date/Time:" + DateTime.Now.ToString("dd/MM/yy HH:mm:ss.fff") + "#");
            // Slope of the second fit, in milliseconds of delay per unit of pulse time.
            fileOut.WriteLine("&Drift(miliseconds/seconds):" + Mvalue + "#");
            // Taken from the first-pass deviations, not from the second fit.
            fileOut.WriteLine("&STD(miliseconds):" + Math.Sqrt(this.getVariance(deviationFromTheory.Average())) + "#");
            fileOut.WriteLine("&Rsquared:" + Rsquared + "#");
            fileOut.WriteLine("&Bvalue:" + Bvalue + "#");
            fileOut.WriteLine("--------------------------------------------------");
            fileOut.WriteLine("&Measured values (time secs, drift miliseconds)#");
            for (int i = 0; i < correctedTimePPSvalues.Length; i++)
            {
                fileOut.WriteLine("&(" + correctedTimePPSvalues[i] + "," + correctedDelayValues[i] + ")#");
            }

            fileOut.WriteLine("&End of file#");

            fileOut.Flush();
            fileOut.Dispose();


            // For Debug purposes
            path = Path.GetDirectoryName(Application.ExecutablePath);
            // Holds all 600 raw samples, so its first time value is the absolute timestamp, not an
            // offset.
            fileOut = new StreamWriter(path + @"/calibrationRAW.txt");
            fileOut.WriteLine("&Start of file#");
            fileOut.WriteLine("&Calibration RAW file, Date/Time:" + DateTime.Now.ToString("dd/MM/yy HH:mm:ss.fff") + "#");
            fileOut.WriteLine("&Drift(miliseconds/seconds):" + Mvalue + "#");
            fileOut.WriteLine("&STD(miliseconds):" + Math.Sqrt(this.getVariance(deviationFromTheory.Average())) + "#");
            fileOut.WriteLine("&Rsquared:" + Rsquared + "#");
            fileOut.WriteLine("&Bvalue:" + Bvalue + "#");
            fileOut.WriteLine("--------------------------------------------------");
            fileOut.WriteLine("&Measured values (time secs, drift miliseconds)#");
            for (int i = 0; i <= 599; i++)
            {
                fileOut.WriteLine("&(" + ArrayofLinearDriftPPS[i] + "," + ArrayofLinearDriftdelay[i] + ")#");
            }
            fileOut.WriteLine("&End of file#");

            fileOut.Flush();
            fileOut.Dispose();

            path = Path.GetDirectoryName(Application.ExecutablePath);

            // Default synchronisation settings are written only when the file is absent, so an
            // existing file is kept.
            if (!File.Exists(path + @"/synchonization.txt"))
            {
                fileOut = new StreamWriter(path + @"/synchonization.txt");

                fileOut.WriteLine("&Start of file#");
                fileOut.WriteLine("&MeanOf:15#");
                fileOut.WriteLine("&MeanFilterOf:50#");
                fileOut.WriteLine("&OffsetSign:Plus#");
                fileOut.WriteLine("&Offset:0#");
                fileOut.WriteLine("&Tolerance:1#");
                fileOut.WriteLine("&ToleranceMAX:1#");
                fileOut.WriteLine("&CorrectAfterMAX:30#");
                fileOut.WriteLine("&CorrectRate:Medium#");
                fileOut.WriteLine("&End of file#");

                fileOut.Flush();
                fileOut.Dispose();
            }
            // Cleared before Close so that FormClosing lets the window go without asking.
            inCourse = false;
            CalibrationForm.calibrated = true;
            CalibrationForm.calibratedFLAG = true;
            this.Close();
        }

        /// <summary>
        /// Least-squares line fit over indices inclusiveStart to exclusiveEnd-1. For
        /// (0,1),(1,3),(2,5): ssX = 5-9/3 = 2 and sCo = 13-27/3 = 4, so slope = 2, intercept =
        /// 3-2·1 = 1, and r = 12/√144 = 1.
        /// </summary>
        public static void LinearRegression(double[] xVals,
                            double[] yVals,
                            int inclusiveStart,
                            int exclusiveEnd,
                            out double rsquared,
                            out double yintercept,
                            out double slope)
        {
            double sumOfX = 0;
            double sumOfY = 0;
            double sumOfXSq = 0;
            double sumOfYSq = 0;
            double ssX = 0;
            double ssY = 0;
            double sumCodeviates = 0;
            double sCo = 0;
            // Kept as a double so the later divisions are not integer divisions.
            double count = exclusiveEnd - inclusiveStart;

            for (int ctr = inclusiveStart; ctr < exclusiveEnd; ctr++)
            {
                double x = xVals[ctr];
                double y = yVals[ctr];
                sumCodeviates += x * y;
                sumOfX += x;
                sumOfY += y;
                sumOfXSq += x * x;
                sumOfYSq += y * y;
            }
            ssX = sumOfXSq - ((sumOfX * sumOfX) / count);
            ssY = sumOfYSq - ((sumOfY * sumOfY) / count);
            double RNumerator = (count * sumCodeviates) - (sumOfX * sumOfY);
            double RDenom = (count * sumOfXSq - (sumOfX * sumOfX))
             * (count * sumOfYSq - (sumOfY * sumOfY));
            sCo = sumCodeviates - ((sumOfX * sumOfY) / count);

            double meanX = sumOfX / count;
            double meanY = sumOfY / count;
            // Pearson correlation built from the raw sums; its square is reported as the fit
            // quality.
            double dblR = RNumerator / Math.Sqrt(RDenom);
            rsquared = dblR * dblR;
            yintercept = meanY - ((sCo / ssX) * meanX);
            // If every x is equal, ssX is zero and the slope comes out infinite or NaN.
            slope = sCo / ssX;
        }

        /// <summary>
        /// One absolute deviation from the first fit, in milliseconds, for each of the samples 4 to
        /// 598.
        /// </summary>
        double[] deviationFromTheory = new double[595];//Value(In seconds) with respect to start time during -the-linear-regression (due to offset)

        /// <summary>
        /// Sample variance of all 595 deviations about the given mean.
        /// </summary>
        private double getVariance(double Mean)
        {
            double sumVariance = 0;
            foreach (double value in deviationFromTheory)
            {
                sumVariance += Math.Pow(value - Mean, 2);
            }
            // Divides by 594 (n minus one), whatever mean is passed in.
            return ((1d / (595d - 1d)) * sumVariance);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four controls and hooks FormClosing; the initial "Less than 10 minutes..."
        /// text matches what the first sample would display.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalibrationForm));
            this.timetogoFixLabel = new Label();
            this.mainCalibrationLabel = new Label();
            this.calibrationProgressBar = new ProgressBar();
            this.timetogoLabel = new Label();
            this.SuspendLayout();
            // 
            // timetogoFixLabel
            // 
            this.timetogoFixLabel.AutoSize = true;
            this.timetogoFixLabel.Font = new Font("Calibri", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.timetogoFixLabel.Location = new Point(61, 121);
            this.timetogoFixLabel.Name = "timetogoFixLabel";
            this.timetogoFixLabel.Size = new Size(106, 19);
            this.timetogoFixLabel.TabIndex = 7;
            this.timetogoFixLabel.Text = "Time to finish:";
            // 
            // mainCalibrationLabel
            // 
            this.mainCalibrationLabel.AutoSize = true;
            this.mainCalibrationLabel.Font = new Font("Calibri", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.mainCalibrationLabel.ForeColor = Color.Red;
            this.mainCalibrationLabel.Location = new Point(40, 34);
            this.mainCalibrationLabel.Name = "mainCalibrationLabel";
            this.mainCalibrationLabel.Size = new Size(313, 26);
            this.mainCalibrationLabel.TabIndex = 6;
            this.mainCalibrationLabel.Text = "Calibration of time drift in progress";
            // 
            // calibrationProgressBar
            // 
            this.calibrationProgressBar.Location = new Point(81, 79);
            this.calibrationProgressBar.Name = "calibrationProgressBar";
            this.calibrationProgressBar.Size = new Size(215, 23);
            this.calibrationProgressBar.TabIndex = 8;
            // 
            // timetogoLabel
            // 
            this.timetogoLabel.AutoSize = true;
            this.timetogoLabel.Font = new Font("Calibri", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.timetogoLabel.Location = new Point(164, 121);
            this.timetogoLabel.Name = "timetogoLabel";
            this.timetogoLabel.Size = new Size(163, 19);
            this.timetogoLabel.TabIndex = 9;
            this.timetogoLabel.Text = "Less than 10 minutes...";
            // 
            // CalibrationForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(392, 162);
            this.Controls.Add(this.timetogoLabel);
            this.Controls.Add(this.calibrationProgressBar);
            this.Controls.Add(this.timetogoFixLabel);
            this.Controls.Add(this.mainCalibrationLabel);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CalibrationForm";
            this.Text = "Time drift calibration";
            this.FormClosing += new FormClosingEventHandler(this.CalibrationForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Pairs the time and delay of one sample that passed the deviation filter.
        /// </summary>
        class RightCorrelation
        {

            public double timePPScorrected;
            public double delaycorrected;

            public RightCorrelation(double intimePPScorrected, double indelaycorrected)
            {
                this.timePPScorrected = intimePPScorrected;
                this.delaycorrected = indelaycorrected;
            }
        }
    }
}
