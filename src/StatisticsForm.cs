/*
 * Turns a measured latency array into a summary window. The constructor copies 28 entries and
 * computes the mean, median, extremes and sample variance. It then fills the labels and a
 * one-column grid and shows a 95% range around the mean. InitializeComponent has to run first,
 * because every label and the grid it creates are written afterwards. The median also sets
 * FormInterphase.SerialLatancyValue to the median divided by 2000, rounded with Math.Round, which
 * rounds halves to even, so a median of 5000 gives 2.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ArduinoConsole
{
    public class StatisticsForm : Form
    {
        /// <summary>
        /// Holds the 28 copied values; GetMedian sorts this array in place, so every later step,
        /// including the grid, sees it in ascending order.
        /// </summary>
        int[] SerialLatencyArray;
        double GrandAverage;
        int GrandMedian;
        double GrandVariance;
        int MaximumValue;
        int MinimumValue;

        public StatisticsForm(int[] serialNumericArray)
        {
            InitializeComponent();
            // initializes the components

            //creates a list that will eliminate 0,1 values
            ArrayList ardList = new ArrayList();

            // Copies indices 2 through 29 and skips the first two entries, so the input needs at
            // least 30 elements or the indexing throws.
            for (int i = 2; i <= 29; i++)
            {
                ardList.Add(serialNumericArray[i]);
            }
            SerialLatencyArray = ardList.ToArray(typeof(int)) as int[];
            GrandAverage = SerialLatencyArray.Average();
            GrandMedian = GetMedian(SerialLatencyArray);
            MaximumValue = SerialLatencyArray.Max();
            MinimumValue = SerialLatencyArray.Min();
            // The variance needs the mean computed just above, so this call has to come after it.
            GrandVariance = getVariance(GrandAverage);
            // summarize and populate the retrieved data

            FormInterphase.SerialLatancyValue = Convert.ToUInt32(Math.Round(Convert.ToDouble(GrandMedian) / 2000)); // For constructor use for MAIN Interface

            numElemLabel.Text = Convert.ToString(SerialLatencyArray.Length);
            medianLabel.Text = Convert.ToString(GrandMedian) + " µsec";
            MaxLabel.Text = Convert.ToString(MaximumValue) + " µsec";
            minLabel.Text = Convert.ToString(MinimumValue) + " µsec";

            // initiate the grid populator

            // Add columns.
            dataGridViewALL.Columns.Add("Results", "Delay µsec");

            //Add the array to the values
            foreach (int input in SerialLatencyArray)
            {
                // Cloning an existing row gives a row that matches the grid's single column before
                // its value is set.
                DataGridViewRow row = (DataGridViewRow)dataGridViewALL.Rows[0].Clone();
                row.Cells[0].Value = input;
                dataGridViewALL.Rows.Add(row);
            }

            // fix intercept table values
            confidenceMeanLabel.Text = "  ≤  " + Math.Round(GrandAverage) + "µSec  ≤  ";
            // The bounds are mean ± 1.96·√(variance/n); with mean 500, variance 10 and n 28 the
            // margin is about 1.17, so the labels read 499 and 501.
            epsilonMinusLabel.Text = Convert.ToString(Math.Round(GrandAverage - getConfidenceIntervalFivePercent(GrandAverage, GrandVariance))) + "µSec";
            epsilonPlusLabel.Text = Convert.ToString(Math.Round(GrandAverage + getConfidenceIntervalFivePercent(GrandAverage, GrandVariance))) + "µSec";
            // set table for significance values
        }

        #region Calculation Methods

        // Calculate Statistics Variance
        private double getVariance(double Mean)
        {
            double sumVariance = 0;

            foreach (int latency in SerialLatencyArray)
            {
                sumVariance += Math.Pow((latency - Mean), 2);
            }

            // This is the sample variance with an n−1 divisor, n being the element count. A sum of
            // 270 over 28 values gives a variance of 10.
            return ((1d / (SerialLatencyArray.Length - 1d)) * sumVariance);
        }

        // Calculate Statistics Confidence Interval
        private double getConfidenceIntervalFivePercent(double Mean, double Variance)
        {
            // Only the variance and the element count enter the result; 1.96 is the two-sided 95%
            // normal quantile.
            return 1.96 * Math.Sqrt(Variance / SerialLatencyArray.Length);
        }
        #endregion

        #region Median
        // Calculate the median value
        int GetMedian(int[] Value)
        {
            // Array.Sort works on the passed array itself, here the field, which reorders
            // SerialLatencyArray for every later step.
            Array.Sort(Value);
            // With 28 sorted values the index is 14, the upper value of the middle pair.
            int medianValueArrayPosition = Value.Length / 2;
            return Value[medianValueArrayPosition];
        }
        #endregion

        #region Eliminate Windows Form
        /// <summary>
        /// Releases the designer container when disposing from code, then lets the base form free
        /// its window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region confgure interface to overlap image
        /// <summary>
        /// Builds and positions every label and the grid, sets placeholder texts that the
        /// constructor overwrites, and loads the window icon from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StatisticsForm));
            this.MainFixLabel = new System.Windows.Forms.Label();
            this.noElemFixLabel = new System.Windows.Forms.Label();
            this.medianFixLabel = new System.Windows.Forms.Label();
            this.maxFixLabel = new System.Windows.Forms.Label();
            this.minFixLabel = new System.Windows.Forms.Label();
            this.minLabel = new System.Windows.Forms.Label();
            this.MaxLabel = new System.Windows.Forms.Label();
            this.medianLabel = new System.Windows.Forms.Label();
            this.numElemLabel = new System.Windows.Forms.Label();
            this.dataGridViewALL = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.epsilonMinusLabel = new System.Windows.Forms.Label();
            this.confidenceMeanLabel = new System.Windows.Forms.Label();
            this.epsilonPlusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewALL)).BeginInit();
            this.SuspendLayout();
            // 
            // MainFixLabel
            // 
            this.MainFixLabel.AutoSize = true;
            this.MainFixLabel.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainFixLabel.ForeColor = System.Drawing.Color.Red;
            this.MainFixLabel.Location = new System.Drawing.Point(91, 15);
            this.MainFixLabel.Name = "MainFixLabel";
            this.MainFixLabel.Size = new System.Drawing.Size(271, 26);
            this.MainFixLabel.TabIndex = 0;
            this.MainFixLabel.Text = "Serial communication Latency";
            // 
            // noElemFixLabel
            // 
            this.noElemFixLabel.AutoSize = true;
            this.noElemFixLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noElemFixLabel.Location = new System.Drawing.Point(16, 59);
            this.noElemFixLabel.Name = "noElemFixLabel";
            this.noElemFixLabel.Size = new System.Drawing.Size(153, 19);
            this.noElemFixLabel.TabIndex = 1;
            this.noElemFixLabel.Text = "Number of Elements:";
            // 
            // medianFixLabel
            // 
            this.medianFixLabel.AutoSize = true;
            this.medianFixLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.medianFixLabel.Location = new System.Drawing.Point(105, 87);
            this.medianFixLabel.Name = "medianFixLabel";
            this.medianFixLabel.Size = new System.Drawing.Size(65, 19);
            this.medianFixLabel.TabIndex = 2;
            this.medianFixLabel.Text = "Median:";
            // 
            // maxFixLabel
            // 
            this.maxFixLabel.AutoSize = true;
            this.maxFixLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.maxFixLabel.Location = new System.Drawing.Point(90, 116);
            this.maxFixLabel.Name = "maxFixLabel";
            this.maxFixLabel.Size = new System.Drawing.Size(81, 19);
            this.maxFixLabel.TabIndex = 3;
            this.maxFixLabel.Text = "Maximum:";
            // 
            // minFixLabel
            // 
            this.minFixLabel.AutoSize = true;
            this.minFixLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.minFixLabel.Location = new System.Drawing.Point(90, 146);
            this.minFixLabel.Name = "minFixLabel";
            this.minFixLabel.Size = new System.Drawing.Size(79, 19);
            this.minFixLabel.TabIndex = 4;
            this.minFixLabel.Text = "Minimum:";
            // 
            // minLabel
            // 
            this.minLabel.AutoSize = true;
            this.minLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.minLabel.Location = new System.Drawing.Point(176, 146);
            this.minLabel.Name = "minLabel";
            this.minLabel.Size = new System.Drawing.Size(33, 19);
            this.minLabel.TabIndex = 8;
            this.minLabel.Text = "000";
            // 
            // MaxLabel
            // 
            this.MaxLabel.AutoSize = true;
            this.MaxLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaxLabel.Location = new System.Drawing.Point(176, 117);
            this.MaxLabel.Name = "MaxLabel";
            this.MaxLabel.Size = new System.Drawing.Size(33, 19);
            this.MaxLabel.TabIndex = 7;
            this.MaxLabel.Text = "000";
            // 
            // medianLabel
            // 
            this.medianLabel.AutoSize = true;
            this.medianLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.medianLabel.Location = new System.Drawing.Point(176, 88);
            this.medianLabel.Name = "medianLabel";
            this.medianLabel.Size = new System.Drawing.Size(61, 19);
            this.medianLabel.TabIndex = 6;
            this.medianLabel.Text = "000,000";
            // 
            // numElemLabel
            // 
            this.numElemLabel.AutoSize = true;
            this.numElemLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numElemLabel.Location = new System.Drawing.Point(176, 59);
            this.numElemLabel.Name = "numElemLabel";
            this.numElemLabel.Size = new System.Drawing.Size(33, 19);
            this.numElemLabel.TabIndex = 5;
            this.numElemLabel.Text = "000";
            // 
            // dataGridViewALL
            // 
            this.dataGridViewALL.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewALL.Location = new System.Drawing.Point(298, 49);
            this.dataGridViewALL.Name = "dataGridViewALL";
            this.dataGridViewALL.Size = new System.Drawing.Size(166, 150);
            this.dataGridViewALL.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(11, 182);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(283, 15);
            this.label1.TabIndex = 10;
            this.label1.Text = "Interval of Confidence of 95% for values between: ";
            // 
            // epsilonMinusLabel
            // 
            this.epsilonMinusLabel.AutoSize = true;
            this.epsilonMinusLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.epsilonMinusLabel.Location = new System.Drawing.Point(26, 217);
            this.epsilonMinusLabel.Name = "epsilonMinusLabel";
            this.epsilonMinusLabel.Size = new System.Drawing.Size(52, 15);
            this.epsilonMinusLabel.TabIndex = 11;
            this.epsilonMinusLabel.Text = "000.000";
            // 
            // confidenceMeanLabel
            // 
            this.confidenceMeanLabel.AutoSize = true;
            this.confidenceMeanLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.confidenceMeanLabel.Location = new System.Drawing.Point(113, 217);
            this.confidenceMeanLabel.Name = "confidenceMeanLabel";
            this.confidenceMeanLabel.Size = new System.Drawing.Size(78, 15);
            this.confidenceMeanLabel.TabIndex = 12;
            this.confidenceMeanLabel.Text = " 0 000.000 0 ";
            // 
            // epsilonPlusLabel
            // 
            this.epsilonPlusLabel.AutoSize = true;
            this.epsilonPlusLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.epsilonPlusLabel.Location = new System.Drawing.Point(232, 217);
            this.epsilonPlusLabel.Name = "epsilonPlusLabel";
            this.epsilonPlusLabel.Size = new System.Drawing.Size(52, 15);
            this.epsilonPlusLabel.TabIndex = 13;
            this.epsilonPlusLabel.Text = "000.000";
            // 
            // StatisticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 250);
            this.Controls.Add(this.epsilonPlusLabel);
            this.Controls.Add(this.confidenceMeanLabel);
            this.Controls.Add(this.epsilonMinusLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridViewALL);
            this.Controls.Add(this.minLabel);
            this.Controls.Add(this.MaxLabel);
            this.Controls.Add(this.medianLabel);
            this.Controls.Add(this.numElemLabel);
            this.Controls.Add(this.minFixLabel);
            this.Controls.Add(this.maxFixLabel);
            this.Controls.Add(this.medianFixLabel);
            this.Controls.Add(this.noElemFixLabel);
            this.Controls.Add(this.MainFixLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "StatisticsForm";
            this.Text = "Serial Latency";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewALL)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Windows Label and Font Values
        private System.Windows.Forms.Label MainFixLabel;
        private System.Windows.Forms.Label noElemFixLabel;
        private System.Windows.Forms.Label medianFixLabel;
        private System.Windows.Forms.Label maxFixLabel;
        private System.Windows.Forms.Label minFixLabel;
        private System.Windows.Forms.Label minLabel;
        private System.Windows.Forms.Label MaxLabel;
        private System.Windows.Forms.Label medianLabel;
        private System.Windows.Forms.Label numElemLabel;
        private System.Windows.Forms.DataGridView dataGridViewALL;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label epsilonMinusLabel;
        private System.Windows.Forms.Label confidenceMeanLabel;
        private System.Windows.Forms.Label epsilonPlusLabel;
        private IContainer components;
        #endregion
    }
}
