// Stand-in for the terminal's barcode reader (Scanner.InterfaceDevice), which can't be had off
// the device. One scan is one line on the program's standard input. It reaches the Done handlers
// on the UI thread of the form that created the reader, and only while the reader is registered
// and its bar enabled; a scan that comes while the bar is off is dropped, as on the device.
namespace Scanner.InterfaceDevice
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;

    public delegate void ActionReadScannerCodeHandler(object sender, ActionReadScannerCodeEventArgs e);

    public class ActionReadScannerCodeEventArgs : EventArgs
    {
        public ActionReadScannerCodeEventArgs(string scannerCode)
        {
            this.ScannerCode = scannerCode;
        }

        public string ScannerCode { get; private set; }
    }

    public interface IScanner
    {
        event ActionReadScannerCodeHandler Done;

        void RegisteredEventScanner();

        void UnRegisteredEventScanner();

        void EnableBar();

        void DisableBar();

        void ErrorBeep();
    }

    public static class Scanner
    {
        private static readonly List<StdinScanner> readers = new List<StdinScanner>();

        /// <summary>
        /// Call on the UI thread: the scans are handed to that thread.
        /// </summary>
        public static IScanner CreateScanner()
        {
            lock (readers)
            {
                if (readers.Count == 0)
                {
                    new Thread(ReadInput) { IsBackground = true, Name = "Scanner" }.Start();
                }
                StdinScanner reader = new StdinScanner();
                readers.Add(reader);
                return reader;
            }
        }

        private static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lock (readers)
                {
                    foreach (StdinScanner reader in readers)
                    {
                        reader.Deliver(line);
                    }
                }
            }
        }

        private class StdinScanner : IScanner
        {
            private readonly Control uiThread = new Control();
            private volatile bool registered;
            private volatile bool enabled;

            public StdinScanner()
            {
                this.uiThread.CreateControl();
            }

            public event ActionReadScannerCodeHandler Done;

            public void RegisteredEventScanner()
            {
                this.registered = true;
            }

            public void UnRegisteredEventScanner()
            {
                this.registered = false;
            }

            public void EnableBar()
            {
                this.enabled = true;
            }

            public void DisableBar()
            {
                this.enabled = false;
            }

            public void ErrorBeep()
            {
                Console.Beep();
            }

            public void Deliver(string code)
            {
                if (this.registered && this.enabled)
                {
                    this.uiThread.BeginInvoke((MethodInvoker)delegate
                    {
                        ActionReadScannerCodeHandler done = this.Done;
                        if (this.registered && this.enabled && done != null)
                        {
                            done(this, new ActionReadScannerCodeEventArgs(code));
                        }
                    });
                }
            }
        }
    }
}
