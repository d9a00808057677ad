using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace ArduinoConsole
{
    /// <summary>
    /// Serial link to the Arduino timing board. Commands go out as "number#"; the board answers
    /// one line each, with ',' between the fields, and the first field names the message.
    /// </summary>
    public class ArduinoManager
    {
        CalibrationForm calibrationWindow;
        SerialPort arduinoPort;
        Thread serialReadThread;
        DateTime PPSreceivedTime;
        TimeSpan differenceDelaywithPPS;
        int[] serialLatency;

        /// <summary>
        /// The form gets refreshInterphaseValues calls from the reading thread.
        /// </summary>
        public ArduinoManager(CalibrationForm form)
        {
            calibrationWindow = form;
        }

        public bool OpenArduinoConnection(string port)
        {
            try
            {
                arduinoPort = new SerialPort(port, 115200, Parity.None, 8, StopBits.One);
                arduinoPort.NewLine = "\n";
                // The read gives up now and then, so the reading thread sees the port closed.
                arduinoPort.ReadTimeout = 500;
                arduinoPort.Open();
            }
            catch (Exception)
            {
                return false;
            }
            //DataReceived is never raised under Mono, the lines are read in a thread of our own
            serialReadThread = new Thread(new ThreadStart(readArduinoAnswers));
            // Background, so this thread does not keep the process alive after the windows close.
            serialReadThread.IsBackground = true;
            serialReadThread.Start();
            return true;
        }

        public bool SendCommandDataToArduinoBoard(string command)
        {
            try
            {
                // Returns false on any failure, including a port that is closed or was never
                // created.
                arduinoPort.Write(command);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void CloseArduinoConnection()
        {
            //No port was made when its name was refused
            if (arduinoPort != null)
                arduinoPort.Close();
        }

        private void readArduinoAnswers()
        {
            // The port state is checked again after every line or read timeout.
            while (arduinoPort.IsOpen)
            {
                string answer;
                try
                {
                    answer = arduinoPort.ReadLine();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    return; //The port was closed
                }
                // The arrival time is taken as soon as ReadLine returns, before any parsing, so
                // parsing time does not count in the delay.
                DateTime receivedTime = DateTime.Now;
                string[] dataArray = answer.TrimEnd('\r').Split(',');

                if (dataArray[0] == "Ping") //The board times the serial round trip
                {
                    // This is answered at once, because any time spent here is measured by the
                    // board as serial latency.
                    SendCommandDataToArduinoBoard("1#");
                }
                else if (dataArray[0] == "Serial") //30 round trip times in microseconds
                {
                    // The array has one slot per field after the name, so its length follows the
                    // line. A bare "Serial" gives an empty array.
                    serialLatency = new int[dataArray.Length - 1];
                    for (int i = 1; i < dataArray.Length; i++)
                    {
                        serialLatency[i - 1] = Convert.ToInt32(dataArray[i], CultureInfo.InvariantCulture);
                    }
                    // This runs on the reading thread, not the UI thread. The whole split line is
                    // passed, name field included.
                    calibrationWindow.refreshInterphaseValues(dataArray);
                }
                else if (dataArray[0] == "Time") //GPS time of the pulse in Unix seconds
                {
                    double GPSseconds = Convert.ToDouble(dataArray[1], CultureInfo.InvariantCulture);
                    PPSreceivedTime = receivedTime;
                    // The delay is the PC arrival time less the pulse's GPS time, counted from
                    // 1970-01-01. For example, GPSseconds 100.25 becomes 1,002,500,000 ticks past
                    // that start.
                    differenceDelaywithPPS = receivedTime - new DateTime(1970, 1, 1).AddTicks((long)(GPSseconds * TimeSpan.TicksPerSecond));
                    calibrationWindow.refreshInterphaseValues(dataArray);
                }
            }
        }

        public DateTime getPPSreceivedTime()
        {
            return PPSreceivedTime;
        }

        public TimeSpan getdifferenceDelaywithPPS()
        {
            return differenceDelaywithPPS;
        }

        public int[] getSerialLatency()
        {
            return serialLatency;
        }

        public double UnixTimeStampFromDateTime(DateTime time)
        {
            // Seconds since 1970-01-01, whatever the Kind of time is. For example, 90 seconds past
            // that start gives 90.0.
            return (time - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
