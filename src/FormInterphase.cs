/*
 * Shows a port box filled with the serial port names found at start-up, where a path can also be
 * typed, and two buttons that open the calibration window on that port text or the synchronization
 * dialog. The public static latency value is shared by the whole process, not tied to one window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace ArduinoConsole
{
    /// <summary>
    /// Main window: the serial port of the Arduino board, the PC time drift calibration and the
    /// synchronization properties.
    /// </summary>
    public class FormInterphase : Form
    {
        //One way serial latency in milliseconds (half the median round trip), set by the StatisticsForm
        public static uint SerialLatancyValue;

        private IContainer components;
        private Label portLabel;
        private ComboBox portBox;
        private Button calibrationButton;
        private Button propertiesButton;

        public FormInterphase()
        {
            InitializeComponent();

            //The port box lists the serial ports, a port path can also be typed
            portBox.Items.AddRange(SerialPort.GetPortNames());
        }

        /// <summary>
        /// Each click makes a new, non-modal calibration window, so several can be open at once; it
        /// is given the box text as it stands, even a typed name that matches no listed port.
        /// </summary>
        private void calibrationButton_Click(object sender, EventArgs e)
        {
            CalibrationForm calibrationWindow = new CalibrationForm("calibration.txt", portBox.Text);
            calibrationWindow.Show();
        }

        private void propertiesButton_Click(object sender, EventArgs e)
        {
            //A drift of 0 makes the dialog read the last calibration.txt
            SynchProperties propertiesWindow = new SynchProperties("", 0, 0, 0);
            // ShowDialog blocks this window until the dialog is closed.
            propertiesWindow.ShowDialog();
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
        /// The Click handlers are attached here, so the buttons do nothing if these lines are
        /// dropped.
        /// </summary>
        private void InitializeComponent()
        {
            this.portLabel = new Label();
            this.portBox = new ComboBox();
            this.calibrationButton = new Button();
            this.propertiesButton = new Button();
            this.SuspendLayout();
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new Point(20, 23);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new Size(29, 13);
            this.portLabel.TabIndex = 0;
            this.portLabel.Text = "Port:";
            // 
            // portBox
            // 
            this.portBox.FormattingEnabled = true;
            this.portBox.Location = new Point(60, 20);
            this.portBox.Name = "portBox";
            this.portBox.Size = new Size(200, 21);
            this.portBox.TabIndex = 1;
            // 
            // calibrationButton
            // 
            this.calibrationButton.Location = new Point(20, 60);
            this.calibrationButton.Name = "calibrationButton";
            this.calibrationButton.Size = new Size(115, 23);
            this.calibrationButton.TabIndex = 2;
            this.calibrationButton.Text = "Calibrate time drift";
            this.calibrationButton.UseVisualStyleBackColor = true;
            this.calibrationButton.Click += new EventHandler(this.calibrationButton_Click);
            // 
            // propertiesButton
            // 
            this.propertiesButton.Location = new Point(145, 60);
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Size = new Size(115, 23);
            this.propertiesButton.TabIndex = 3;
            this.propertiesButton.Text = "Synchronization...";
            this.propertiesButton.UseVisualStyleBackColor = true;
            this.propertiesButton.Click += new EventHandler(this.propertiesButton_Click);
            // 
            // FormInterphase
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 106);
            this.Controls.Add(this.propertiesButton);
            this.Controls.Add(this.calibrationButton);
            this.Controls.Add(this.portBox);
            this.Controls.Add(this.portLabel);
            this.MaximizeBox = false;
            this.Name = "FormInterphase";
            this.Text = "Time synchronization";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
