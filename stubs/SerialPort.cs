// STAND-IN, not the real port: System.IO.Ports.SerialPort for machines without the GSM modem
// device. It lists one port, named by the MODEM_PORT environment variable (COM3 by default), and
// connects it to the plain GSM modem of stubs/GsmModem.cs. Only the members Form1 calls are here.
// The build compiles stubs/ into the program only where the OS is not Windows, and this type, being
// internal, wins over the one in System.dll inside the program alone.
using System.Collections.Generic;
using QUAREMEX.Stubs;

namespace System.IO.Ports
{
    internal class SerialPort
    {
        private readonly Queue<char> _input = new Queue<char>();
        private readonly object _lock = new object();
        private int _baudRate = 9600;
        private bool _isOpen;
        private GsmModem _modem;

        public static string[] GetPortNames()
        {
            return new[] { PortNameOfDevice };
        }

        /// <summary>
        /// The one port that the device is on.
        /// </summary>
        public static string PortNameOfDevice
        {
            get
            {
                string _name = Environment.GetEnvironmentVariable("MODEM_PORT");
                return string.IsNullOrEmpty(_name) ? "COM3" : _name;
            }
        }

        public string PortName { get; set; }

        public int BaudRate
        {
            get
            {
                return _baudRate;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("BaudRate", "Positive number required.");
                }
                _baudRate = value;
            }
        }

        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public int ReadBufferSize { get; set; }
        public int WriteBufferSize { get; set; }
        public Handshake Handshake { get; set; }

        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
        }

        public void Open()
        {
            if (_isOpen)
            {
                throw new InvalidOperationException("The port is already open.");
            }
            if (PortName != PortNameOfDevice)
            {
                throw new IOException("The port '" + PortName + "' does not exist.");
            }
            _modem = GsmModem.Device;
            _modem.Attach(this);
            _isOpen = true;
        }

        public void Close()
        {
            if (_isOpen)
            {
                _isOpen = false;
                _modem.Detach(this);
            }
        }

        public void DiscardInBuffer()
        {
            CheckOpen();
            lock (_lock)
            {
                _input.Clear();
            }
        }

        public void DiscardOutBuffer()
        {
            CheckOpen();
        }

        public int BytesToRead
        {
            get
            {
                CheckOpen();
                lock (_lock)
                {
                    return _input.Count;
                }
            }
        }

        public int ReadChar()
        {
            CheckOpen();
            lock (_lock)
            {
                if (_input.Count == 0)
                {
                    throw new TimeoutException("The operation has timed out.");
                }
                return _input.Dequeue();
            }
        }

        /// <summary>
        /// Hands the text to the modem as the line carries it: ASCII, at the port's rate, with the
        /// new-line character after it. The modem answers later, on its own thread.
        /// </summary>
        public void WriteLine(string text)
        {
            CheckOpen();
            char[] _line = (text + "\n").ToCharArray();
            for (int i = 0; i < _line.Length; i++)
            {
                if (_line[i] > 127)
                {
                    _line[i] = '?';
                }
            }
            _modem.Receive(new string(_line), _baudRate);
        }

        /// <summary>
        /// Called by the modem on its own thread: one chunk sent at the given rate arrives, and
        /// DataReceived is raised for it. A chunk sent at another rate than the port's is lost.
        /// </summary>
        internal void Deliver(string chunk, int baudRate)
        {
            if (!_isOpen || (baudRate != 0 && baudRate != _baudRate))
            {
                return;
            }
            lock (_lock)
            {
                foreach (char c in chunk)
                {
                    _input.Enqueue(c);
                }
            }
            SerialDataReceivedEventHandler _handler = DataReceived;
            if (_handler != null)
            {
                _handler(this, null);
            }
        }

        private void CheckOpen()
        {
            if (!_isOpen)
            {
                throw new InvalidOperationException("The port is closed.");
            }
        }
    }
}
