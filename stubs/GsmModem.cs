// STAND-IN for the GSM modem device, which is not on this machine: a plain GSM modem behind the
// serial port of stubs/SerialPort.cs. It keeps its own state (settings, SIM, clock, call, SMS
// storage) and answers AT commands from it on a thread of its own, in chunks, at its own rate
// (AT+IPR, or any rate while that is 0). The SIM is locked with the PIN in MODEM_SIM_PIN when that
// variable is set (PUK: MODEM_SIM_PUK, 12345678 by default); three wrong PINs lock it with the PUK.
// What the network does on its own comes from lines on standard input, and the same calls are
// open to the tests: "ring <number>", "hangup", "busy", "noanswer", "sms <number> <text>".
// Such a notice is sent only once no command has been answered for a moment, so that it never
// lands inside a reply. Sent messages are printed on standard output.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace QUAREMEX.Stubs
{
    internal class GsmModem
    {
        /// <summary>
        /// The device that the port opens onto; a test may put a new one in its place.
        /// </summary>
        public static GsmModem Device = new GsmModem(Environment.GetEnvironmentVariable("MODEM_SIM_PIN"));

        private const int Storage = 20;
        private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(600);
        private static readonly int[] Rates = { 0, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        private static readonly string[] CharacterSets = { "IRA", "GSM", "UCS2", "HEX", "PCCP", "PCDN", "8859-1" };
        private static readonly Dictionary<int, string> ErrorTexts = new Dictionary<int, string>
        {
            { 3, "operation not allowed" }, { 11, "SIM PIN required" }, { 12, "SIM PUK required" },
            { 16, "incorrect password" }, { 302, "operation not allowed" }, { 311, "SIM PIN required" },
            { 321, "invalid memory index" }, { 322, "memory full" }
        };
        private static bool _standardInputRead;

        private readonly object _lock = new object();
        private readonly Queue<KeyValuePair<string, int>> _input = new Queue<KeyValuePair<string, int>>();
        private readonly Queue<KeyValuePair<DateTime, Func<List<string>>>> _notices = new Queue<KeyValuePair<DateTime, Func<List<string>>>>();
        private readonly StringBuilder _line = new StringBuilder();
        private readonly Random _random = new Random();
        private SerialPort _port;
        private DateTime _lastActivity = DateTime.MinValue;
        private int _lastRate;

        // Settings
        private int _echo, _verbose, _cmee, _s0, _clip, _gsmbusy, _cmgf, _cscb, _cregMode;
        private int _ipr;
        private string _cscs;
        // SIM
        private string _pin;
        private readonly string _puk;
        private string _simState;
        private int _pinAttempts = 3;
        // Clock: the time set runs on from the moment it was set
        private TimeSpan _clockOffset = TimeSpan.Zero;
        private int _timeZone;
        // Call: null, "incoming", "outgoing" or "active"
        private string _call;
        private int _ussdRequest;
        // SMS storage "SM", slots 1..Storage
        private readonly string[] _smsNumber = new string[Storage];
        private readonly string[] _smsText = new string[Storage];
        private readonly string[] _smsDate = new string[Storage];
        private readonly bool[] _smsRead = new bool[Storage];
        private bool _smsPrompt;
        private string _smsTo;
        private readonly StringBuilder _smsBody = new StringBuilder();
        private int _messageReference;
        // Radio
        private int _rssi = 20;
        private int _millivolts = 4050;

        public GsmModem(string pin)
        {
            string _pukVariable = Environment.GetEnvironmentVariable("MODEM_SIM_PUK");
            _puk = string.IsNullOrEmpty(_pukVariable) ? "12345678" : _pukVariable;
            _pin = pin;
            _simState = string.IsNullOrEmpty(pin) ? "READY" : "SIM PIN";
            Defaults();
            Thread _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Start();
        }

        #region Сеть

        /// <summary>
        /// An incoming call: RING, then the caller's number as a chunk of its own when AT+CLIP is
        /// on. Refused while a call is up or AT+GSMBUSY=1.
        /// </summary>
        public bool Ring(string number)
        {
            lock (_lock)
            {
                if (_call != null || _gsmbusy == 1 || _simState != "READY")
                {
                    return false;
                }
                _call = "incoming";
                Notify(() =>
                {
                    List<string> _chunks = new List<string>();
                    // The stub sends RING only once per incoming call, where a real modem repeats
                    // RING every few seconds for as long as the caller waits.
                    _chunks.Add(_verbose == 1 ? "\r\nRING\r\n" : "\r\n2\r\r\n");
                    if (_clip == 1)
                    {
                        _chunks.Add(Info("+CLIP: \"" + number + "\"," + (number.StartsWith("+") ? "145" : "129") + ",\"\",0,\"\",0"));
                    }
                    return _chunks;
                });
                return true;
            }
        }

        /// <summary>
        /// The other side ends the call (or a caller gives up): NO CARRIER.
        /// </summary>
        public bool HangUp()
        {
            return EndCall(null, "NO CARRIER");
        }

        /// <summary>
        /// The number dialled is busy.
        /// </summary>
        public bool Busy()
        {
            return EndCall("outgoing", "BUSY");
        }

        /// <summary>
        /// The number dialled does not answer.
        /// </summary>
        public bool NoAnswer()
        {
            return EndCall("outgoing", "NO ANSWER");
        }

        /// <summary>
        /// A new message: stored in the first free slot, then +CMTI: "SM",slot. False when the
        /// storage is full.
        /// </summary>
        public bool ReceiveSms(string number, string text)
        {
            lock (_lock)
            {
                for (int i = 0; i < Storage; i++)
                {
                    if (_smsNumber[i] == null)
                    {
                        _smsNumber[i] = number;
                        _smsText[i] = text;
                        _smsDate[i] = Clock();
                        _smsRead[i] = false;
                        int _slot = i + 1;
                        Notify(() => new List<string> { Info("+CMTI: \"SM\"," + _slot) });
                        return true;
                    }
                }
                return false;
            }
        }

        private bool EndCall(string state, string result)
        {
            lock (_lock)
            {
                if (_call == null || (state != null && _call != state))
                {
                    return false;
                }
                _call = null;
                Notify(() => new List<string> { Result(result) });
                return true;
            }
        }

        /// <summary>
        /// Queues a notice of the network's, to be sent once the line is quiet and, for an answer
        /// that the network takes time over, not before the delay has passed.
        /// </summary>
        private void Notify(Func<List<string>> notice, int delayMilliseconds = 0)
        {
            _notices.Enqueue(new KeyValuePair<DateTime, Func<List<string>>>(DateTime.Now.AddMilliseconds(delayMilliseconds), notice));
            Monitor.PulseAll(_lock);
        }

        #endregion

        #region Порт

        internal void Attach(SerialPort port)
        {
            lock (_lock)
            {
                _port = port;
                _line.Length = 0;
                _smsPrompt = false;
            }
            StartStandardInput();
        }

        internal void Detach(SerialPort port)
        {
            lock (_lock)
            {
                if (_port == port)
                {
                    _port = null;
                }
            }
        }

        internal void Receive(string text, int baudRate)
        {
            lock (_lock)
            {
                _input.Enqueue(new KeyValuePair<string, int>(text, baudRate));
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// The modem's own thread: takes what the program wrote, answers it, and sends the network's
        /// notices while the line is quiet. Chunks are delivered outside the lock.
        /// </summary>
        private void Run()
        {
            while (true)
            {
                SerialPort _target;
                List<string> _chunks;
                int _rate;
                lock (_lock)
                {
                    while (true)
                    {
                        if (_input.Count > 0)
                        {
                            KeyValuePair<string, int> _item = _input.Dequeue();
                            // A fixed rate other than the port's garbles the line: nothing is understood.
                            if (_ipr != 0 && _ipr != _item.Value)
                            {
                                continue;
                            }
                            _rate = _ipr != 0 ? _ipr : _item.Value;
                            _lastRate = _rate;
                            _chunks = Process(_item.Key);
                            break;
                        }
                        if (_notices.Count > 0 && _line.Length == 0 && !_smsPrompt && DateTime.Now - _lastActivity >= Quiet &&
                            DateTime.Now >= _notices.Peek().Key)
                        {
                            _rate = _ipr != 0 ? _ipr : _lastRate;
                            _chunks = _notices.Dequeue().Value();
                            break;
                        }
                        Monitor.Wait(_lock, 50);
                    }
                    _target = _port;
                }
                // What goes out while no port is open is lost, and keeps the line no busier.
                if (_target != null)
                {
                    foreach (string _chunk in _chunks)
                    {
                        _target.Deliver(_chunk, _rate);
                    }
                    lock (_lock)
                    {
                        _lastActivity = DateTime.Now;
                    }
                }
            }
        }

        private List<string> Process(string text)
        {
            List<string> _out = new List<string>();
            foreach (char c in text)
            {
                if (_smsPrompt)
                {
                    if (c == (char)26)
                    {
                        _smsPrompt = false;
                        if (_echo == 1)
                        {
                            _out.Add(_smsBody.ToString());
                        }
                        _out.AddRange(SendSms());
                    }
                    else if (c == (char)27)
                    {
                        _smsPrompt = false;
                        _out.Add(Result("OK"));
                    }
                    else if (_smsBody.Length > 0 || (c != '\r' && c != '\n'))
                    {
                        _smsBody.Append(c);
                    }
                }
                else if (c == '\r')
                {
                    string _command = _line.ToString().Trim();
                    _line.Length = 0;
                    if (_command.Length > 0)
                    {
                        if (_echo == 1)
                        {
                            _out.Add(_command + "\r");
                        }
                        _out.AddRange(Execute(_command));
                    }
                }
                else if (c != '\n')
                {
                    _line.Append(c);
                }
            }
            return _out;
        }

        #endregion

        #region Команды

        private List<string> Execute(string command)
        {
            string u = command.ToUpperInvariant();
            Match m;

            if (u == "AT" || u == "AT+START")
            {
                return Ok();
            }
            if ((m = Regex.Match(u, "^ATE([01])$")).Success)
            {
                _echo = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if ((m = Regex.Match(u, "^ATV([01])$")).Success)
            {
                _verbose = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "ATZ" || u == "ATZ0" || u == "AT&F" || u == "AT&F0")
            {
                Defaults();
                return Ok();
            }
            if (u == "AT+GSN")
            {
                // The serial number is fixed in this stub, where a real modem reports its own
                // IMEI.
                return Ok("351756051523999");
            }
            if (u == "AT+GMM")
            {
                return Ok("GSM MODEM STUB");
            }
            if (u == "AT+GMR")
            {
                return Ok("Revision:STUB01M01");
            }
            if (u == "AT+IPR?")
            {
                return Ok("+IPR: " + _ipr);
            }
            if ((m = Regex.Match(u, "^AT\\+IPR=(\\d+)$")).Success && Array.IndexOf(Rates, int.Parse(m.Groups[1].Value)) >= 0)
            {
                // OK goes out at the old rate; the new one holds from the next command.
                _ipr = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+CMEE?")
            {
                return Ok("+CMEE: " + _cmee);
            }
            if ((m = Regex.Match(u, "^AT\\+CMEE=([0-2])$")).Success)
            {
                _cmee = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "ATS0?")
            {
                return Ok(_s0.ToString("000"));
            }
            if ((m = Regex.Match(u, "^ATS0=(\\d{1,3})$")).Success && int.Parse(m.Groups[1].Value) <= 255)
            {
                // The stub only stores and reports S0. Unlike a modem following V.250, where a
                // non-zero S0 answers an incoming call by itself after that many rings, here a
                // call stays "incoming" until ATA.
                _s0 = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+CLIP?")
            {
                return Ok("+CLIP: " + _clip + ",1");
            }
            if ((m = Regex.Match(u, "^AT\\+CLIP=([01])$")).Success)
            {
                _clip = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+GSMBUSY?")
            {
                return Ok("+GSMBUSY: " + _gsmbusy);
            }
            if ((m = Regex.Match(u, "^AT\\+GSMBUSY=([01])$")).Success)
            {
                _gsmbusy = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+CMGF?")
            {
                return Ok("+CMGF: " + _cmgf);
            }
            if ((m = Regex.Match(u, "^AT\\+CMGF=([01])$")).Success)
            {
                _cmgf = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+CSCS?")
            {
                return Ok("+CSCS: \"" + _cscs + "\"");
            }
            if ((m = Regex.Match(u, "^AT\\+CSCS=\"([^\"]*)\"$")).Success && Array.IndexOf(CharacterSets, m.Groups[1].Value) >= 0)
            {
                _cscs = m.Groups[1].Value;
                return Ok();
            }
            if (u == "AT+CSCB?")
            {
                return Ok("+CSCB: " + _cscb + ",\"\",\"\"");
            }
            if ((m = Regex.Match(u, "^AT\\+CSCB=([01])(,.*)?$")).Success)
            {
                _cscb = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+CREG?")
            {
                // Registration in this stub depends only on the SIM being unlocked: it shows
                // registered (stat 1) at once. On a real network, registration takes time and can
                // fail or roam.
                return Ok("+CREG: " + _cregMode + "," + (_simState == "READY" ? 1 : 0));
            }
            if ((m = Regex.Match(u, "^AT\\+CREG=([0-2])$")).Success)
            {
                _cregMode = int.Parse(m.Groups[1].Value);
                return Ok();
            }
            if (u == "AT+COPS?")
            {
                return Ok(_simState == "READY" ? "+COPS: 0,0,\"STUB GSM\"" : "+COPS: 0");
            }
            if (u == "AT+CCLK?")
            {
                return Ok("+CCLK: \"" + Clock() + "\"");
            }
            if ((m = Regex.Match(u, "^AT\\+CCLK=\"(\\d\\d)/(\\d\\d)/(\\d\\d),(\\d\\d):(\\d\\d):(\\d\\d)([+-]\\d\\d)\"$")).Success)
            {
                try
                {
                    DateTime _set = new DateTime(2000 + int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value),
                                                 int.Parse(m.Groups[4].Value), int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value));
                    _clockOffset = _set - DateTime.Now;
                    _timeZone = int.Parse(m.Groups[7].Value);
                    return Ok();
                }
                catch (ArgumentOutOfRangeException)
                {
                    return Error(3);
                }
            }
            if (u == "AT+CSQ")
            {
                // Signal quality here is a random walk, not a measurement: each query moves the
                // value by -2 to +2 and clamps it to 8..31. So from the starting 20, one query
                // gives something between 18 and 22, and the bit error rate always reads 0.
                _rssi = Math.Max(8, Math.Min(31, _rssi + _random.Next(-2, 3)));
                return Ok("+CSQ: " + _rssi + ",0");
            }
            if (u == "AT+CBC")
            {
                // The battery reading is also a random walk in this stub: up to 15 mV either way,
                // held within 3700..4200 mV. The percentage is (mV - 3400) / 8, capped at 100. For
                // example, the starting 4050 mV gives 650 / 8 = 81 percent, and 4200 mV gives 100.
                _millivolts = Math.Max(3700, Math.Min(4200, _millivolts + _random.Next(-15, 16)));
                return Ok("+CBC: 0," + Math.Min(100, (_millivolts - 3400) / 8) + "," + _millivolts);
            }
            if (u == "AT+CPIN?")
            {
                return Ok("+CPIN: " + _simState);
            }
            if ((m = Regex.Match(u, "^AT\\+CPIN=\"?(\\d+)\"?(,\"?(\\d+)\"?)?$")).Success)
            {
                return EnterCode(m.Groups[1].Value, m.Groups[3].Success ? m.Groups[3].Value : null);
            }
            if ((m = Regex.Match(u, "^ATD([0-9+*#]+);?$")).Success)
            {
                if (_simState != "READY")
                {
                    return Error(11);
                }
                if (_call != null)
                {
                    return Error(3);
                }
                // In this stub an outgoing call never becomes active, because no callee ever
                // answers. It stays "outgoing" until ATH, or until a "busy", "noanswer" or
                // "hangup" line ends it.
                _call = "outgoing";
                return Ok();
            }
            if (u == "ATA")
            {
                if (_call != "incoming")
                {
                    return Error(3);
                }
                _call = "active";
                return Ok();
            }
            if (u == "ATH" || u == "ATH0")
            {
                _call = null;
                return Ok();
            }
            if ((m = Regex.Match(command, "^AT\\+CUSD=1,\"([^\"]*)\"(,\\d+)?$", RegexOptions.IgnoreCase)).Success)
            {
                if (_simState != "READY")
                {
                    return Error(11);
                }
                int _request = ++_ussdRequest;
                // No network is asked: the stub builds its own reply text, encodes it as UCS2 with
                // data coding scheme 72, and queues it for two seconds later. A later AT+CUSD=1 or
                // AT+CUSD=2 bumps the request counter, so the older reply sends nothing.
                string _text = "Ответ на запрос " + m.Groups[1].Value;
                Notify(() => _request != _ussdRequest ? new List<string>() :
                             new List<string> { Info("+CUSD: 0,\"" + Ucs2(_text) + "\",72") }, 2000);
                return Ok();
            }
            if (u == "AT+CUSD=2")
            {
                _ussdRequest++;
                return Ok();
            }
            if ((m = Regex.Match(command, "^AT\\+CMGS=\"([^\"]+)\"$", RegexOptions.IgnoreCase)).Success)
            {
                if (_simState != "READY" || _cmgf != 1)
                {
                    return SmsError(_simState != "READY" ? 311 : 302);
                }
                _smsPrompt = true;
                _smsTo = m.Groups[1].Value;
                _smsBody.Length = 0;
                return new List<string> { "\r\n> " };
            }
            if ((m = Regex.Match(u, "^AT\\+CMGR=(\\d+)$")).Success)
            {
                int _slot = int.Parse(m.Groups[1].Value);
                if (_simState != "READY" || _cmgf != 1 || _slot < 1 || _slot > Storage)
                {
                    return SmsError(_simState != "READY" ? 311 : _cmgf != 1 ? 302 : 321);
                }
                int i = _slot - 1;
                if (_smsNumber[i] == null)
                {
                    return Ok();
                }
                string _header = "+CMGR: \"" + (_smsRead[i] ? "REC READ" : "REC UNREAD") + "\",\"" + _smsNumber[i] + "\",\"\",\"" + _smsDate[i] + "\"";
                _smsRead[i] = true;
                // Only UCS2 is converted for reading here. Every other accepted character set, HEX
                // and 8859-1 included, gives the text with '?' in place of each character above
                // 127, where a modem converts to the set chosen.
                return Ok(_header + "\r\n" + (_cscs == "UCS2" ? Ucs2(_smsText[i]) : Ascii(_smsText[i])));
            }
            if ((m = Regex.Match(u, "^AT\\+CMGD=(\\d+)(,[0-4])?$")).Success)
            {
                int _slot = int.Parse(m.Groups[1].Value);
                if (_simState != "READY" || _slot < 1 || _slot > Storage)
                {
                    return SmsError(_simState != "READY" ? 311 : 321);
                }
                // The stub ignores the optional deletion flag and clears only the given slot.
                // Under 3GPP 27.005, flags 1 to 4 delete read, sent, unsent or all messages in the
                // storage.
                _smsNumber[_slot - 1] = null;
                _smsText[_slot - 1] = null;
                return Ok();
            }
            return new List<string> { Result("ERROR") };
        }

        private List<string> EnterCode(string first, string second)
        {
            if (_simState == "SIM PIN" && second == null)
            {
                if (first == _pin)
                {
                    _simState = "READY";
                    _pinAttempts = 3;
                    return Ok();
                }
                if (--_pinAttempts == 0)
                {
                    _simState = "SIM PUK";
                }
                return Error(16);
            }
            if (_simState == "SIM PUK" && second != null)
            {
                if (first == _puk)
                {
                    _pin = second;
                    _simState = "READY";
                    _pinAttempts = 3;
                    return Ok();
                }
                return Error(16);
            }
            return Error(_simState == "SIM PUK" ? 12 : 3);
        }

        private List<string> SendSms()
        {
            string _text = _smsBody.ToString();
            if (_cscs == "UCS2")
            {
                string _decoded = FromUcs2(_text);
                if (_decoded != null)
                {
                    _text = _decoded;
                }
            }
            Console.WriteLine("СМС на " + _smsTo + ": " + _text);
            _messageReference = _messageReference % 255 + 1;
            return Ok("+CMGS: " + _messageReference);
        }

        private void Defaults()
        {
            _echo = 1;
            _verbose = 1;
            _cmee = 0;
            _s0 = 0;
            _clip = 1;
            _gsmbusy = 0;
            _cmgf = 1;
            _cscs = "IRA";
            _cscb = 0;
            _cregMode = 0;
        }

        #endregion

        #region Форматы ответов

        private List<string> Ok(string info = null)
        {
            List<string> _out = new List<string>();
            if (info != null)
            {
                _out.Add(Info(info));
            }
            _out.Add(Result("OK"));
            return _out;
        }

        private string Info(string text)
        {
            return _verbose == 1 ? "\r\n" + text + "\r\n" : text + "\r\n";
        }

        private string Result(string code)
        {
            if (_verbose == 1)
            {
                return "\r\n" + code + "\r\n";
            }
            string[] _codes = { "OK", "CONNECT", "RING", "NO CARRIER", "ERROR", "", "NO DIALTONE", "BUSY", "NO ANSWER" };
            return Array.IndexOf(_codes, code) + "\r";
        }

        /// <summary>
        /// An equipment error: ERROR while AT+CMEE is 0, else +CME ERROR with a code (1) or a text (2).
        /// </summary>
        private List<string> Error(int code)
        {
            if (_cmee == 0)
            {
                return new List<string> { Result("ERROR") };
            }
            return new List<string> { Info("+CME ERROR: " + (_cmee == 1 ? code.ToString() : ErrorTexts[code])) };
        }

        /// <summary>
        /// A message service error is always +CMS ERROR, with a text only while AT+CMEE is 2.
        /// </summary>
        private List<string> SmsError(int code)
        {
            return new List<string> { Info("+CMS ERROR: " + (_cmee == 2 ? ErrorTexts[code] : code.ToString())) };
        }

        private string Clock()
        {
            return (DateTime.Now + _clockOffset).ToString("yy/MM/dd,HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) +
                   (_timeZone < 0 ? "-" : "+") + Math.Abs(_timeZone).ToString("00");
        }

        private static string Ucs2(string text)
        {
            StringBuilder _hex = new StringBuilder();
            foreach (char c in text)
            {
                _hex.Append(((int)c).ToString("X4"));
            }
            return _hex.ToString();
        }

        private static string FromUcs2(string hex)
        {
            if (hex.Length == 0 || hex.Length % 4 != 0 || !Regex.IsMatch(hex, "^[0-9A-Fa-f]+$"))
            {
                return null;
            }
            StringBuilder _text = new StringBuilder();
            for (int i = 0; i < hex.Length; i += 4)
            {
                _text.Append((char)Convert.ToInt32(hex.Substring(i, 4), 16));
            }
            return _text.ToString();
        }

        private static string Ascii(string text)
        {
            StringBuilder _text = new StringBuilder();
            foreach (char c in text)
            {
                _text.Append(c > 127 ? '?' : c);
            }
            return _text.ToString();
        }

        #endregion

        #region Стандартный ввод

        /// <summary>
        /// Reads the network's events from standard input, from the first time a port opens.
        /// </summary>
        private static void StartStandardInput()
        {
            lock (typeof(GsmModem))
            {
                if (_standardInputRead)
                {
                    return;
                }
                _standardInputRead = true;
            }
            Thread _thread = new Thread(() =>
            {
                string _text;
                while ((_text = Console.In.ReadLine()) != null)
                {
                    string[] _words = _text.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    if (_words.Length == 0)
                    {
                        continue;
                    }
                    GsmModem _device = Device;
                    bool _done;
                    switch (_words[0].ToLowerInvariant())
                    {
                        case "ring":
                            _done = _words.Length == 2 && _device.Ring(_words[1]);
                            break;
                        case "hangup":
                            _done = _device.HangUp();
                            break;
                        case "busy":
                            _done = _device.Busy();
                            break;
                        case "noanswer":
                            _done = _device.NoAnswer();
                            break;
                        case "sms":
                            _done = _words.Length == 3 && _device.ReceiveSms(_words[1], _words[2]);
                            break;
                        default:
                            Console.Error.WriteLine("ring <номер> | hangup | busy | noanswer | sms <номер> <текст>");
                            continue;
                    }
                    if (!_done)
                    {
                        Console.Error.WriteLine("Не выполнено: " + _text);
                    }
                }
            });
            _thread.IsBackground = true;
            _thread.Start();
        }

        #endregion
    }
}
