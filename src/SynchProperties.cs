/*
 * Runs a settings dialog that shows clock-calibration results and edits the synchronization
 * parameters kept in synchonization.txt beside the executable. The constructor takes calibration
 * figures and falls back to calibration.txt when the drift passed in is zero. It then either
 * writes a default synchonization.txt or loads that file's values into the controls. Each text
 * box's TextChanged handler checks its own range and then calls checkALLvalues, which enables Save
 * only when all six numeric fields are in range. saveButton_Click rewrites the file in the same
 * line order and with the same prefixes that the constructor parses, so the two must change
 * together.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
namespace ArduinoConsole
{
    public class SynchProperties : System.Windows.Forms.Form
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "This IContainer object is freed by 'ondestroy' or 'ondispose'")]
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Calibration figures shown in the top labels. They come from the constructor arguments
        /// or, when the drift argument is zero, from calibration.txt, and they are never written to
        /// synchonization.txt.
        /// </summary>
        private string calibrationDate;
        private double calibrationDrift;
        private double calibrationSTD;
        private double calibrationRSquared;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox toleranceField;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label dateLabel;
        private System.Windows.Forms.Label timeRLabel;
        private System.Windows.Forms.Label STDLabel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label ErrorMSG;
        private System.Windows.Forms.Button defaultButton;
        private System.Windows.Forms.TextBox aboveToleranceMaxField;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label MaxTollabel2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox meanField;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox meanFilterField;
        private System.Windows.Forms.TextBox OffsetText;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox OffsetBox;
        private System.Windows.Forms.TextBox toleranceMaxValue;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox correctionBox;
        /// <summary>
        /// InitializeComponent must run first: it creates every control the rest of the constructor
        /// fills, and it attaches the TextChanged handlers, so each value loaded below is validated
        /// as it is assigned.
        /// </summary>
        public SynchProperties(string calibrationDateIN, double calibrationDriftIN, double calibrationSTDIN, double calibrationRSquaredIN)
        {
            //
            // Required for Windows Form Designer support.
            //
            this.InitializeComponent();
            calibrationDate = calibrationDateIN;
            calibrationDrift = calibrationDriftIN;
            calibrationSTD = calibrationSTDIN;
            calibrationRSquared = calibrationRSquaredIN;
            //if calibrationDrift = 0 read calibration from file
            if (calibrationDrift == 0)
            {
                // A drift of exactly zero is treated as no calibration supplied, so a real zero
                // drift also causes the file to be read.
                String filePathCal = Path.GetDirectoryName(Application.ExecutablePath);
                if (File.Exists(filePathCal + @"/calibration.txt"))
                {
                    StreamReader sr = new StreamReader(filePathCal + @"/calibration.txt");
                    for (int i = 1; i < 6; i++)
                    {
                        String Line = sr.ReadLine();
                        switch (i)
                        {
                            case 2:
                                calibrationDate = Line.Substring(29).TrimEnd('#');
                                break;
                            case 3:
                                calibrationDrift = Convert.ToDouble(Line.Substring(28).TrimEnd('#'));
                                break;
                            case 4:
                                calibrationSTD = Convert.ToDouble(Line.Substring(18).TrimEnd('#'));
                                break;
                            case 5:
                                calibrationRSquared = Convert.ToDouble(Line.Substring(10).TrimEnd('#'));
                                break;
                            default:
                                break;
                        }
                    }
                    sr.Dispose();
                    sr.Close();
                }
            }
            //show calibration info
            dateLabel.Text = calibrationDate;
            // Scales the drift by 86400/1000, drops its sign and rounds to two places. For
            // example, a drift of -0.05 gives -0.05*86400/1000 = -4.32, which is shown as 4.32
            // seconds/day.
            timeRLabel.Text = Convert.ToString(Math.Abs(Math.Round((calibrationDrift*86400/1000), 2))) + " seconds/day (R squared=" +
                Convert.ToString(Math.Round(calibrationRSquared, 2)) + ")";
            STDLabel.Text = Convert.ToString(Math.Round(calibrationSTD, 2)) + " ms";
            String filePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            //if settings files does not exist
            if (!File.Exists(filePath + @"/synchonization.txt"))
            {
                // save default config file
                StreamWriter swDefault = new StreamWriter(filePath + @"/synchonization.txt");
                //#Start of file
                swDefault.WriteLine("&Start of file" + "#");
                //#MeanOf
                swDefault.WriteLine("&MeanOf:" + 30 + "#");
                //#MeanFilterOf
                swDefault.WriteLine("&MeanFilterOf:" + 50 + "#");
                //#OffsetSign
                swDefault.WriteLine("&OffsetSign:" + "Plus" + "#");
                //#Offset
                swDefault.WriteLine("&Offset:" + 0 + "#");
                //#Tolerance
                swDefault.WriteLine("&Tolerance:" + 1 + "#");
                //#ToleranceMAX
                swDefault.WriteLine("&ToleranceMAX:" + 1 + "#");
                //#CorrectAfterMAX
                swDefault.WriteLine("&CorrectAfterMAX:" + 30 + "#");
                //#CorrectRate
                swDefault.WriteLine("&CorrectRate:" + "Medium" + "#");
                //#End of file
                swDefault.WriteLine("&End of file" + "#");
                swDefault.Flush();
                swDefault.Dispose();
                // Returning here skips the read-back below, so on first run the controls keep the
                // values set in InitializeComponent, not the ones just written to the file.
                return;
            }
            else
            {
                //else if file exists read parameters
                StreamReader sr = new StreamReader(filePath + @"/synchonization.txt");
                for (int i = 1; i < 10; i++)
                {
                    String Line = sr.ReadLine();
                    switch (i)
                    {
                        // Each assignment to a text box fires its TextChanged handler. While
                        // earlier fields are being set, later ones still hold designer values, so
                        // the error label and Save button only reflect the file once the loop has
                        // finished.
                        case 2:
                            //MeanOf md
                            meanField.Text = Line.Substring(8).TrimEnd('#');
                            break;
                        case 3:
                            //MeanFilterOf md
                            meanFilterField.Text = Line.Substring(14).TrimEnd('#');
                            break;
                        case 4:
                            //OffsetSign md
                            if (Line.Substring(12).TrimEnd('#') == "Plus")
                            {
                                OffsetBox.SelectedIndex = 0;
                            }
                            else
                            {
                                // Any stored sign other than exactly Plus, including a malformed
                                // one, selects Minus.
                                OffsetBox.SelectedIndex = 1;
                            }
                            break;
                        case 5:
                            //Offset md
                            OffsetText.Text = Line.Substring(8).TrimEnd('#');
                            break;
                        case 6:
                            //Tolerance md
                            toleranceField.Text = Line.Substring(11).TrimEnd('#');
                            break;
                        case 7:
                            //ToleranceMAX md
                            toleranceMaxValue.Text = Line.Substring(14).TrimEnd('#');
                            break;
                        case 8:
                            //CorrectAfterMAX md
                            aboveToleranceMaxField.Text = Line.Substring(17).TrimEnd('#');
                            break;
                        case 9:
                            //CorrectRate md
                            if (Line.Substring(13).TrimEnd('#') == "Medium")
                            {
                                correctionBox.SelectedIndex = 0;
                            }
                            else if (Line.Substring(13).TrimEnd('#') == "Slow")
                            {
                                correctionBox.SelectedIndex = 1;
                            }
                            else if (Line.Substring(13).TrimEnd('#') == "Fast")
                            {
                                correctionBox.SelectedIndex = 2;
                            }
                            // A rate that matches none of the three names leaves correctionBox
                            // unchanged, still showing its designer text Medium.
                            break;
                        default:
                            break;
                    }
                }
                sr.Dispose();
                sr.Close();
            }
        }

        //check if are valid integer or valid
        private void toleranceField_TextChanged(object sender, EventArgs e)
        {
            // IsInteger maps unparsable text to -1, which is below every lower bound, so empty or
            // non-numeric input fails here. On failure only this field is reported. When it
            // passes, checkALLvalues re-checks all six, so fixing one field re-enables Save only
            // if the rest are also valid.
            if (IsInteger(toleranceField.Text) < 1 || IsInteger(toleranceField.Text) > 1000)
            {
                ErrorMSG.Text = "Tolerance valid range 1-1000.";
                ErrorMSG.Visible = true;
                saveButton.Enabled = false;
                return;
            }
            else
            {
                checkALLvalues();
            }
        }

        //check if are valid integer or valid
        private void toleranceMaxValue_TextChanged(object sender, EventArgs e)
        {
            // Same pattern as the tolerance handler, but with an upper bound of 100 instead of
            // 1000.
            if (IsInteger(toleranceMaxValue.Text) < 1 || IsInteger(toleranceMaxValue.Text) > 100)
            {
                ErrorMSG.Text = "Tolerance value valid range 1-100.";
                ErrorMSG.Visible = true;
                saveButton.Enabled = false;
                return;
            }
            else
            {
                checkALLvalues();
            }
        }

        //check if all fields are correct, if it is enable save button
        private void checkALLvalues()
        {
            // Every check runs even after an earlier one fails, and each failure overwrites
            // ErrorMSG.Text, so the message from the last failing check is the one shown. For
            // example, mean 0 together with offset 300 displays the offset message.
            Boolean allCorrect = true;
            if (IsInteger(meanField.Text) < 1 || IsInteger(meanField.Text) > 300)
            {
                allCorrect = false;
                ErrorMSG.Text = "Mean values valid range 1-300.";
                ErrorMSG.Visible = true;
            }
            if (IsInteger(meanFilterField.Text) < 1 || IsInteger(meanFilterField.Text) > 100)
            {
                allCorrect = false;
                ErrorMSG.Text = "Mean filter values valid range 1-100 milliseconds.";
                ErrorMSG.Visible = true;
            }
            // Offset is the only field that accepts 0, so its lower bound is 0. The -1 that
            // IsInteger returns for bad text still fails.
            if (IsInteger(OffsetText.Text) < 0 || IsInteger(OffsetText.Text) > 250)
            {
                allCorrect = false;
                ErrorMSG.Text = "Offset valid range 0-250 ms.";
                ErrorMSG.Visible = true;
            }
            if (IsInteger(toleranceField.Text) < 1 || IsInteger(toleranceField.Text) > 1000)
            {
                allCorrect = false;
                ErrorMSG.Text = "Tolerance valid range 1-1000.";
                ErrorMSG.Visible = true;
            }
            if (IsInteger(toleranceMaxValue.Text) < 1 || IsInteger(toleranceMaxValue.Text) > 100)
            {
                allCorrect = false;
                ErrorMSG.Text = "Tolerance value valid range 1-100.";
                ErrorMSG.Visible = true;
            }
            if (IsInteger(aboveToleranceMaxField.Text) < 1 || IsInteger(aboveToleranceMaxField.Text) > 1000)
            {
                allCorrect = false;
                ErrorMSG.Text = "Correct after max. tolerance range 1-1000.";
                ErrorMSG.Visible = true;
            }
            // The message is hidden and Save enabled only when no check failed, so an old message
            // stays visible until all six fields pass.
            if (allCorrect)
            {
                ErrorMSG.Visible = false;
                saveButton.Enabled = true;
            }
            else
            {
                //if any value is wrong save is disable
                saveButton.Enabled = false;
            }
        }

        //chek if sting is an valid integer
        private int IsInteger(string inTry)
        {
            // TryParse rejects empty text, non-numeric text, decimals such as '1.5' and values
            // beyond the int range; all of these become -1. A typed '-1' cannot be told apart from
            // a failure, but every range rejects negatives anyway.
            if (int.TryParse(inTry, out int num))
                return num;
            else
                return -1; //wrong integer
        }
        /// <summary>
        /// The button reaches this only while Save is enabled, which means checkALLvalues last
        /// passed. It writes the start marker, eight settings lines and the end marker in the order
        /// the constructor reads them, then closes the form.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            String filePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            //if newconfig file exists it deletes
            if (File.Exists(filePath + @"/synchonization.txt"))
            {
                File.Delete(filePath + @"/synchonization.txt");
            }
            //save file
            StreamWriter sw = new StreamWriter(filePath + @"/synchonization.txt");
            //#Start of file
            sw.WriteLine("&Start of file" + "#");
            //#MeanOf
            sw.WriteLine("&MeanOf:" + meanField.Text + "#");
            //#MeanFilterOf
            sw.WriteLine("&MeanFilterOf:" + meanFilterField.Text + "#");
            //#OffsetSign
            // The boxes can be typed in, and typed text selects no item: the item that the text
            // shown names is saved, and text that names none saves the default, Plus or Medium.
            if (OffsetBox.FindStringExact(OffsetBox.Text) != 1)
            {
                sw.WriteLine("&OffsetSign:" + "Plus" + "#");
            }
            else
            {
                sw.WriteLine("&OffsetSign:" + "Minus" + "#");
            }
            //#Offset
            sw.WriteLine("&Offset:" + OffsetText.Text + "#");
            //#Tolerance
            sw.WriteLine("&Tolerance:" + toleranceField.Text + "#");
            //#ToleranceMAX
            sw.WriteLine("&ToleranceMAX:" + toleranceMaxValue.Text + "#");
            //#CorrectAfterMAX
            sw.WriteLine("&CorrectAfterMAX:" + aboveToleranceMaxField.Text + "#");
            //#CorrectRate
            if (correctionBox.FindStringExact(correctionBox.Text) <= 0)
            {
                // The indexes follow the Items order set in InitializeComponent (Medium, Slow,
                // Fast), so reordering the items changes what is saved. FindStringExact ignores
                // case, so typed 'slow' saves Slow.
                sw.WriteLine("&CorrectRate:" + "Medium" + "#");
            }
            else if (correctionBox.FindStringExact(correctionBox.Text) == 1)
            {
                sw.WriteLine("&CorrectRate:" + "Slow" + "#");
            }
            else if (correctionBox.FindStringExact(correctionBox.Text) == 2)
            {
                sw.WriteLine("&CorrectRate:" + "Fast" + "#");
            }
            //#End of file
            sw.WriteLine("&End of file" + "#");
            sw.Flush();
            sw.Dispose();
            // The saved file is read back when a new SynchProperties is constructed; closing this
            // form does not reload it.
            Close();
        }
        /// <summary>
        /// Refills the controls but writes nothing; the user still has to press Save. Each
        /// assignment fires the matching TextChanged handler, so validation reruns. Mean is set to
        /// 15 here, while the file created on first run stores 30.
        /// </summary>
        private void defaultButton_Click(object sender, EventArgs e)
        {
            meanField.Text = "15";
            meanFilterField.Text = "50";
            // Index 0 selects the first item of each box, Plus here and Medium below, which are
            // also the values the file reader and writer fall back to.
            OffsetBox.SelectedIndex = 0;
            OffsetText.Text = "0";
            toleranceField.Text = "1";
            aboveToleranceMaxField.Text = "30";
            toleranceMaxValue.Text = "1";
            correctionBox.SelectedIndex = 0;
        }
        //check if are valid integer or valid
        private void aboveToleranceMaxField_TextChanged(object sender, EventArgs e)
        {
            // Same range as the matching check in checkALLvalues; if the limits move, both places
            // must change together.
            if (IsInteger(aboveToleranceMaxField.Text) < 1 || IsInteger(aboveToleranceMaxField.Text) > 1000)
            {
                ErrorMSG.Text = "Correct after max. tolerance range 1-1000.";
                ErrorMSG.Visible = true;
                saveButton.Enabled = false;
            }
            else
            {
                checkALLvalues();
            }
        }

        //check if are valid integer or valid
        private void meanField_TextChanged(object sender, EventArgs e)
        {
            // Range 1-300 must stay in step with the mean check in checkALLvalues, or a value
            // accepted here could still be rejected there.
            if (IsInteger(meanField.Text) < 1 || IsInteger(meanField.Text) > 300)
            {
                ErrorMSG.Text = "Mean values valid range 1-300.";
                ErrorMSG.Visible = true;
                saveButton.Enabled = false;
            }
            else
            {
                checkALLvalues();
            }
        }

        //check if are valid integer or valid
        private void meanFilterField_TextChanged(object sender, EventArgs e)
        {
            if (IsInteger(meanFilterField.Text) < 1 || IsInteger(meanFilterField.Text) > 100)
            {
                ErrorMSG.Text = "Mean filter values valid range 1-100.";
                ErrorMSG.Visible = true;
                saveButton.Enabled = false;
            }
            else
            {
                checkALLvalues();
            }
        }

        //check if are valid integer or valid
        private void OffsetText_TextChanged(object sender, EventArgs e)
        {
            // Bounds 0-250 match the Offset check in checkALLvalues. The sign comes from
            // OffsetBox, so a negative offset is entered as Minus with a positive number.
            if (IsInteger(OffsetText.Text) < 0 || IsInteger(OffsetText.Text) > 250)
            {
                ErrorMSG.Text = "Offset valid range 0-250 ms.";
                ErrorMSG.Visible = true;
                saveButton.Enabled = false;
            }
            else
            {
                checkALLvalues();
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is freed only on explicit disposal, not on the finalizer path where
            // disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchProperties));
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.toleranceField = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.dateLabel = new System.Windows.Forms.Label();
            this.timeRLabel = new System.Windows.Forms.Label();
            this.STDLabel = new System.Windows.Forms.Label();
            this.saveButton = new System.Windows.Forms.Button();
            this.ErrorMSG = new System.Windows.Forms.Label();
            this.defaultButton = new System.Windows.Forms.Button();
            this.aboveToleranceMaxField = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.MaxTollabel2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.meanField = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.meanFilterField = new System.Windows.Forms.TextBox();
            this.OffsetText = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.OffsetBox = new System.Windows.Forms.ComboBox();
            this.toleranceMaxValue = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.correctionBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(48, 153);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Tolerance:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(120, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 16);
            this.label3.TabIndex = 9;
            this.label3.Text = "Calibration Info";
            // 
            // toleranceField
            // 
            this.toleranceField.Location = new System.Drawing.Point(108, 149);
            this.toleranceField.Name = "toleranceField";
            this.toleranceField.Size = new System.Drawing.Size(47, 20);
            this.toleranceField.TabIndex = 12;
            this.toleranceField.Text = "2";
            this.toleranceField.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toleranceField.TextChanged += new System.EventHandler(this.toleranceField_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(114, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Date:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(92, 53);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Time Drift:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(71, 70);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(76, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Measure STD:";
            // 
            // dateLabel
            // 
            this.dateLabel.AutoSize = true;
            this.dateLabel.Location = new System.Drawing.Point(146, 36);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(139, 13);
            this.dateLabel.TabIndex = 18;
            this.dateLabel.Text = "dd/mm/yyyy hh:mm:ss.mmm";
            // 
            // timeRLabel
            // 
            this.timeRLabel.AutoSize = true;
            this.timeRLabel.Location = new System.Drawing.Point(146, 53);
            this.timeRLabel.Name = "timeRLabel";
            this.timeRLabel.Size = new System.Drawing.Size(172, 13);
            this.timeRLabel.TabIndex = 19;
            this.timeRLabel.Text = "xx seconds/day (R squared=xx.xx).";
            // 
            // STDLabel
            // 
            this.STDLabel.AutoSize = true;
            this.STDLabel.Location = new System.Drawing.Point(146, 70);
            this.STDLabel.Name = "STDLabel";
            this.STDLabel.Size = new System.Drawing.Size(77, 13);
            this.STDLabel.TabIndex = 20;
            this.STDLabel.Text = "xx miliseconds.";
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(228, 230);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 22);
            this.saveButton.TabIndex = 21;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // ErrorMSG
            // 
            this.ErrorMSG.AutoSize = true;
            this.ErrorMSG.ForeColor = System.Drawing.Color.Red;
            this.ErrorMSG.Location = new System.Drawing.Point(6, 235);
            this.ErrorMSG.Name = "ErrorMSG";
            this.ErrorMSG.Size = new System.Drawing.Size(70, 13);
            this.ErrorMSG.TabIndex = 22;
            this.ErrorMSG.Text = "Error Mesage";
            this.ErrorMSG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ErrorMSG.Visible = false;
            // 
            // defaultButton
            // 
            this.defaultButton.Location = new System.Drawing.Point(310, 230);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new System.Drawing.Size(75, 22);
            this.defaultButton.TabIndex = 23;
            this.defaultButton.Text = "Default";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // aboveToleranceMaxField
            // 
            this.aboveToleranceMaxField.Location = new System.Drawing.Point(108, 176);
            this.aboveToleranceMaxField.Name = "aboveToleranceMaxField";
            this.aboveToleranceMaxField.Size = new System.Drawing.Size(47, 20);
            this.aboveToleranceMaxField.TabIndex = 29;
            this.aboveToleranceMaxField.Text = "30";
            this.aboveToleranceMaxField.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.aboveToleranceMaxField.TextChanged += new System.EventHandler(this.aboveToleranceMaxField_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(38, 180);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(68, 13);
            this.label11.TabIndex = 28;
            this.label11.Text = "Correct after:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(159, 180);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 13);
            this.label12.TabIndex = 30;
            this.label12.Text = "values above: ";
            // 
            // MaxTollabel2
            // 
            this.MaxTollabel2.AutoSize = true;
            this.MaxTollabel2.Location = new System.Drawing.Point(274, 180);
            this.MaxTollabel2.Name = "MaxTollabel2";
            this.MaxTollabel2.Size = new System.Drawing.Size(50, 13);
            this.MaxTollabel2.TabIndex = 32;
            this.MaxTollabel2.Text = "seconds.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(69, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 33;
            this.label6.Text = "Mean:";
            // 
            // meanField
            // 
            this.meanField.Location = new System.Drawing.Point(108, 95);
            this.meanField.Name = "meanField";
            this.meanField.Size = new System.Drawing.Size(47, 20);
            this.meanField.TabIndex = 34;
            this.meanField.Text = "30";
            this.meanField.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.meanField.TextChanged += new System.EventHandler(this.meanField_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(159, 99);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(117, 13);
            this.label10.TabIndex = 35;
            this.label10.Text = "values, filter out above:";
            // 
            // meanFilterField
            // 
            this.meanFilterField.Location = new System.Drawing.Point(278, 95);
            this.meanFilterField.Name = "meanFilterField";
            this.meanFilterField.Size = new System.Drawing.Size(47, 20);
            this.meanFilterField.TabIndex = 36;
            this.meanFilterField.Text = "50";
            this.meanFilterField.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.meanFilterField.TextChanged += new System.EventHandler(this.meanFilterField_TextChanged);
            // 
            // OffsetText
            // 
            this.OffsetText.Location = new System.Drawing.Point(162, 121);
            this.OffsetText.Name = "OffsetText";
            this.OffsetText.Size = new System.Drawing.Size(47, 20);
            this.OffsetText.TabIndex = 38;
            this.OffsetText.Text = "0";
            this.OffsetText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.OffsetText.TextChanged += new System.EventHandler(this.OffsetText_TextChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(68, 125);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(38, 13);
            this.label14.TabIndex = 39;
            this.label14.Text = "Offset:";
            // 
            // OffsetBox
            // 
            this.OffsetBox.FormattingEnabled = true;
            this.OffsetBox.Items.AddRange(new object[] {
            "Plus",
            "Minus"});
            this.OffsetBox.Location = new System.Drawing.Point(108, 121);
            this.OffsetBox.Name = "OffsetBox";
            this.OffsetBox.Size = new System.Drawing.Size(50, 21);
            this.OffsetBox.TabIndex = 40;
            this.OffsetBox.Text = "Plus";
            // 
            // toleranceMaxValue
            // 
            this.toleranceMaxValue.Location = new System.Drawing.Point(233, 176);
            this.toleranceMaxValue.Name = "toleranceMaxValue";
            this.toleranceMaxValue.Size = new System.Drawing.Size(34, 20);
            this.toleranceMaxValue.TabIndex = 42;
            this.toleranceMaxValue.Text = "1";
            this.toleranceMaxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toleranceMaxValue.TextChanged += new System.EventHandler(this.toleranceMaxValue_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(158, 153);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(66, 13);
            this.label16.TabIndex = 43;
            this.label16.Text = "milliseconds.";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(329, 99);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(66, 13);
            this.label13.TabIndex = 44;
            this.label13.Text = "milliseconds.";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(213, 125);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(66, 13);
            this.label15.TabIndex = 46;
            this.label15.Text = "milliseconds.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 207);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 47;
            this.label2.Text = "Time correction:";
            // 
            // correctionBox
            // 
            this.correctionBox.FormattingEnabled = true;
            this.correctionBox.Items.AddRange(new object[] {
            "Medium",
            "Slow",
            "Fast"});
            this.correctionBox.Location = new System.Drawing.Point(108, 203);
            this.correctionBox.Name = "correctionBox";
            this.correctionBox.Size = new System.Drawing.Size(64, 21);
            this.correctionBox.TabIndex = 48;
            this.correctionBox.Text = "Medium";
            // 
            // SynchProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 260);
            this.Controls.Add(this.correctionBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.toleranceMaxValue);
            this.Controls.Add(this.OffsetBox);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.OffsetText);
            this.Controls.Add(this.meanFilterField);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.meanField);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.MaxTollabel2);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.aboveToleranceMaxField);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.ErrorMSG);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.STDLabel);
            this.Controls.Add(this.timeRLabel);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toleranceField);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SynchProperties";
            this.Text = "Synchronization Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
