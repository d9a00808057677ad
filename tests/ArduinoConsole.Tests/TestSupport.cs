/*
 * Helpers shared by the tests: paths beside the test host, removal of the files the forms write,
 * reflection access to private controls, a message pump with a timeout, and starting a Python
 * script that answers as the board. Parallel runs are turned off because the tests share those
 * files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ArduinoConsole.Tests
{
    static class TestSupport
    {
        // The forms write their files beside the executable, here the SDK's test host.
        public static string Beside(string file)
        {
            return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), file);
        }

        public static void RemoveFiles()
        {
            // File.Delete raises no error for a file that is absent, so this also works before the
            // first test.
            foreach (string file in new[] { "calibration.txt", "calibrationRAW.txt", "synchonization.txt" })
                File.Delete(Beside(file));
        }

        public static T Field<T>(object owner, string name)
        {
            // GetField returns null for a wrong name or a public field, and GetValue then throws;
            // a wrong T throws at the cast.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        // Runs the message loop until done() or the timeout.
        public static void Pump(Func<bool> done, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                // DoEvents lets shown forms and their handlers run on this thread while waiting,
                // and the 2 ms sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(2);
            }
        }

        // Starts the board stand-in on a pseudo-terminal at port and waits until it serves.
        public static Process StartBoard(string port, string options)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the output directory until stubs/board.py is found; the trailing '/' is
            // trimmed so GetDirectoryName returns the parent, not the same directory.
            while (!File.Exists(Path.Combine(root, "stubs", "board.py")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            Process board = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs", "board.py") + " " + port + " " + options)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The script prints the port as its first line once ready; the read blocks until then,
            // and any other line fails the test.
            Assert.Equal(port, board.StandardOutput.ReadLine());
            return board;
        }
    }
}
