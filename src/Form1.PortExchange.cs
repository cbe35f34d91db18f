/*
 * Drives a serial link to a device that speaks AT-style commands: it opens and closes the port,
 * collects incoming characters, sends command lines and waits for their replies, and reloads
 * cached device settings. `_comPort_DataReceived` appends each batch of incoming characters to the
 * shared `_bufferRead` under `lockBufferRead`. While `_sendProgram` is false, it also matches
 * unsolicited tails, signals `_newCallAnswer` or starts worker threads. The five-argument `send`
 * sets `_sendProgram`, clears the buffer, writes and then polls that same buffer for a terminator.
 * `connect` must succeed before any send, and `refreshSettings` runs a chain of queries that each
 * go through this exchange.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Opens the port with 8 data bits, no parity, two stop bits and no flow control. The
        /// DataReceived handler is attached before Open, so no early data is missed, and only
        /// once, however often the port is connected again. Any exception gives false with no
        /// detail, and settings assigned before the failure stay on _comPort.
        /// </summary>
        private bool connect(string _portName, int _baudRate)
        {
            try
            {
                this._comPort.PortName = _portName;
                this._comPort.BaudRate = _baudRate;
                this._comPort.StopBits = StopBits.Two;
                this._comPort.Parity = Parity.None;
                this._comPort.DataBits = 8;
                this._comPort.ReadBufferSize = 4096;
                this._comPort.WriteBufferSize = 2048;
                this._comPort.Handshake = Handshake.None;
                this._comPort.DataReceived -= new SerialDataReceivedEventHandler(_comPort_DataReceived);
                this._comPort.DataReceived += new SerialDataReceivedEventHandler(_comPort_DataReceived);
                this._comPort.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Discards pending input and unsent output before `Close`, so nothing left over is read or
        /// transmitted afterwards. It returns true when the port was already closed, and false only
        /// if one of the three calls throws.
        /// </summary>
        private bool disconnect()
        {
            if (this._comPort.IsOpen)
            {
                try
                {
                    this._comPort.DiscardInBuffer();
                    this._comPort.DiscardOutBuffer();
                    this._comPort.Close();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        
        /// <summary>
        /// Runs on the thread that `SerialPort` raises `DataReceived` on, not the UI thread, so
        /// every control update below goes through `BeginInvoke`. It reads as many characters as
        /// `BytesToRead` reported at entry. Characters that arrive later come with a later event,
        /// so one reply can be split across several calls, and every tail check below works on the
        /// accumulated buffer.
        /// </summary>
        private void _comPort_DataReceived(object myObject, SerialDataReceivedEventArgs e)
        {
            int _countBytesToRead;
            char[] _bufferToRead;
            try
            {
                // Any read failure drops this whole batch. Nothing is appended and no matching is
                // done for this event.
                _countBytesToRead = _comPort.BytesToRead;
                _bufferToRead = new char[_countBytesToRead];
                for (int i = 0; i < _countBytesToRead; i++)
                {
                    _bufferToRead[i] = (char)_comPort.ReadChar();
                }
            }
            catch
            {
                return;
            }

            // Appending under `lockBufferRead` keeps this thread consistent with `send`, which
            // reads and clears the same field under the same lock while it polls.
            lock (lockBufferRead)
            {
                _bufferRead = _bufferRead + new string(_bufferToRead);
            }

            string _page;
            // The page name is copied under `_lockPage` once, so every decision below uses one
            // value even if the UI changes page meanwhile.
            lock (_lockPage)
            {
                _page = _mainParametrStruct.CurrentPage;
            }

            // While `send` is waiting for a reply, this handler only accumulates. `send` inspects
            // and clears the buffer itself, so no unsolicited matching or clearing happens here,
            // and the reply is not consumed twice.
            if (!_sendProgram)
            {
                // On the terminal page the buffer is shown only once it ends in CR or LF, and then
                // it is cleared. Example: "OK" arrives first and is kept; "\r\n" arrives next, and
                // the second event shows "OK\r\n" as one entry.
                if (_page == "TERMINAL")
                {
                    string _bufferRead_ListBox_Terminal;
                    lock (lockBufferRead)
                    {
                        _bufferRead_ListBox_Terminal = this._bufferRead;
                    }

                    int _chars_bufferRead_ListBox_Terminal = _bufferRead_ListBox_Terminal.Length;
                    if (_chars_bufferRead_ListBox_Terminal != 0 && (_bufferRead_ListBox_Terminal[_chars_bufferRead_ListBox_Terminal - 1] == '\r' || _bufferRead_ListBox_Terminal[_chars_bufferRead_ListBox_Terminal - 1] == '\n'))
                    {
                        // `BeginInvoke` marshals the list update to the UI thread. The wait is
                        // bounded by `TimeAsyncResult`, so this thread never blocks longer than
                        // that, and the buffer is cleared whether or not the update finished in
                        // time.
                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, _bufferRead_ListBox_Terminal);
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                        lock (lockBufferRead)
                        {
                            this._bufferRead = string.Empty;
                        }
                    }

                    // On the terminal page nothing else is matched, so rings, message notices and
                    // result codes are only displayed, never acted on.
                    return;
                }

                // This local shadows the field, so every index check below works on one snapshot
                // even while more data is appended.
                string _bufferRead;
                lock (lockBufferRead)
                {
                    _bufferRead = this._bufferRead;
                }

                int _chars_bufferRead = _bufferRead.Length;

                // At least two characters are needed before any tail can be tested. Shorter data
                // waits for the next event.
                if (_chars_bufferRead < 2)
                {
                    return;
                }

                // Only the last two characters are compared, so "\r\n3\r" and "13\r" both match.
                // The same holds for the '7' and '8' checks below. These branches only signal
                // `_newCallAnswer` and leave the buffer as it is for the code that waits on that
                // signal.
                if (_bufferRead[_chars_bufferRead - 1] == '\r' && _bufferRead[_chars_bufferRead - 2] == '3')
                {
                    _newCallAnswer.Set();
                    return;
                }

                if (_bufferRead[_chars_bufferRead - 1] == '\r' && _bufferRead[_chars_bufferRead - 2] == '7')
                {
                    _newCallAnswer.Set();
                    return;
                }

                if (_bufferRead[_chars_bufferRead - 1] == '\r' && _bufferRead[_chars_bufferRead - 2] == '8')
                {
                    _newCallAnswer.Set();
                    return;
                }

                // Six characters cover both this "BUSY\r\n" tail and the six-character
                // "\r\n2\r\r\n" tail tested next.
                if (_chars_bufferRead >= 6)
                {
                    if (_bufferRead[_chars_bufferRead - 1] == '\n' && _bufferRead[_chars_bufferRead - 2] == '\r' && _bufferRead[_chars_bufferRead - 3] == 'Y' && _bufferRead[_chars_bufferRead - 4] == 'S'
                        && _bufferRead[_chars_bufferRead - 5] == 'U' && _bufferRead[_chars_bufferRead - 6] == 'B')
                    {
                        _newCallAnswer.Set();
                        return;
                    }

                    // `_inCallThreadClose` is tested with a zero timeout, so the handler never
                    // blocks on it. Because `&&` short-circuits, the handle is tested before the
                    // characters. The tail checked is "\r\n2\r\r\n".
                    if (this._inCallThreadClose.WaitOne(TimeSpan.Zero) && _bufferRead[_chars_bufferRead - 1] == '\n' && _bufferRead[_chars_bufferRead - 2] == '\r' && _bufferRead[_chars_bufferRead - 3] == '\r' && _bufferRead[_chars_bufferRead - 4] == '2' && _bufferRead[_chars_bufferRead - 5] == '\n' && _bufferRead[_chars_bufferRead - 6] == '\r')
                    {
                        IAsyncResult _asyncResult;

                        // `CLIP` is read under `lockSettingsDevice`, the lock `refreshSettings`
                        // holds while resetting it to -4. Until a later query stores 1, the number
                        // thread below is never started.
                        int clip;
                        lock (lockSettingsDevice)
                        {
                            clip = _deviceParametrStruct.CLIP;
                        }

                        _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, _bufferRead);
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                        // The number thread starts only when `CLIP` is 1 and
                        // `_getPhoneNumberThreadClose` is set. Otherwise the fixed text is shown
                        // in `textBox11` and `inCallThread` starts, provided `_inCallThreadClose`
                        // is still set when tested again.
                        if ((clip == 1 && this._getPhoneNumberThreadClose.WaitOne(TimeSpan.Zero)))
                        {
                            Thread _getPhoneNumberThread = new Thread(getPhoneNumberThread);
                            _getPhoneNumberThread.IsBackground = true;
                            _getPhoneNumberThread.Start();
                        }
                        else
                        {
                            if (_inCallThreadClose.WaitOne(TimeSpan.Zero))
                            {
                                _asyncResult = SelfRefForm1.BeginInvoke((TextBoxText_Delegate)textBoxTextInterface, this.textBox11, "АОН отключен");
                                _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                Thread _inCallThread = new Thread(inCallThread);
                                _inCallThread.IsBackground = true;
                                _inCallThread.Start();
                            }
                        }

                        
                        // The buffer is cleared after call handling so the same tail is not
                        // matched again when the next batch of characters triggers another event.
                        lock (lockBufferRead)
                        {
                            this._bufferRead = string.Empty;
                        }

                        return;
                    }
                }

                // Eight characters are needed for "\r\nRING\r\n". It gets exactly the same
                // handling as the "\r\n2\r\r\n" tail above: the buffer is displayed, one of the
                // two threads may start, and the buffer is cleared.
                if (_chars_bufferRead >= 8 && _bufferRead[_chars_bufferRead - 1] == '\n' && _bufferRead[_chars_bufferRead - 2] == '\r' && _bufferRead[_chars_bufferRead - 3] == 'G' && _bufferRead[_chars_bufferRead - 4] == 'N'
                    && _bufferRead[_chars_bufferRead - 5] == 'I' && _bufferRead[_chars_bufferRead - 6] == 'R' && _bufferRead[_chars_bufferRead - 7] == '\n' && _bufferRead[_chars_bufferRead - 8] == '\r')
                {
                    IAsyncResult _asyncResult;
                    int clip;
                    lock (lockSettingsDevice)
                    {
                        clip = _deviceParametrStruct.CLIP;
                    }

                    _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, _bufferRead);
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                    if ((clip == 1 && this._getPhoneNumberThreadClose.WaitOne(TimeSpan.Zero)))
                    {
                        Thread _getPhoneNumberThread = new Thread(getPhoneNumberThread);
                        _getPhoneNumberThread.IsBackground = true;
                        _getPhoneNumberThread.Start();
                    }
                    else
                    {
                        if (_inCallThreadClose.WaitOne(TimeSpan.Zero))
                        {
                            _asyncResult = SelfRefForm1.BeginInvoke((TextBoxText_Delegate)textBoxTextInterface, this.textBox11, "АОН отключен");
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                            Thread _inCallThread = new Thread(inCallThread);
                            _inCallThread.IsBackground = true;
                            _inCallThread.Start();
                        }
                    }


                    lock (lockBufferRead)
                    {
                        this._bufferRead = string.Empty;
                    }

                    return;
                }

                // This is the tail of a new-message notice: "SM",<index>\r\n. A one-digit index
                // is 1 to 9; a two-digit one starts with 1 to 9 and ends with any digit, so 10,
                // 12 and 20 match. The two-digit form needs nine characters.
                if (_chars_bufferRead >= 9 && _bufferRead[_chars_bufferRead - 1] == '\n' && _bufferRead[_chars_bufferRead - 2] == '\r')
                {
                    if ((_bufferRead[_chars_bufferRead - 3] >= '1' && _bufferRead[_chars_bufferRead - 3] <= '9' && 
                         _bufferRead[_chars_bufferRead - 4] == ',' && 
                        _bufferRead[_chars_bufferRead - 5] == '"' && _bufferRead[_chars_bufferRead - 6] == 'M' && _bufferRead[_chars_bufferRead - 7] == 'S' && _bufferRead[_chars_bufferRead - 8] == '"') ||
                        (_bufferRead[_chars_bufferRead - 3] >= '0' && _bufferRead[_chars_bufferRead - 3] <= '9' &&
                         _bufferRead[_chars_bufferRead - 4] >= '1' && _bufferRead[_chars_bufferRead - 4] <= '9' && 
                         _bufferRead[_chars_bufferRead - 5] == ',' &&
                        _bufferRead[_chars_bufferRead - 6] == '"' && _bufferRead[_chars_bufferRead - 7] == 'M' && _bufferRead[_chars_bufferRead - 8] == 'S' && _bufferRead[_chars_bufferRead - 9] == '"'))
                    {
                        // The index is taken from the digits before CR LF. Example: a buffer
                        // ending "\"SM\",12\r\n" has '1' at -4 and '2' at -3, so the two-digit
                        // branch gives "12". A buffer ending "\"SM\",5\r\n" has ',' at -4, so the
                        // one-digit branch gives "5".
                        char[] sms_Number;
                        if (_bufferRead[_chars_bufferRead - 3] >= '0' && _bufferRead[_chars_bufferRead - 3] <= '9' &&
                           _bufferRead[_chars_bufferRead - 4] >= '1' && _bufferRead[_chars_bufferRead - 4] <= '9')
                        {
                            sms_Number = new char[2];
                            sms_Number[0] = _bufferRead[_chars_bufferRead - 4];
                            sms_Number[1] = _bufferRead[_chars_bufferRead - 3];
                        }
                        else
                        {
                            sms_Number = new char[1];
                            sms_Number[0] = _bufferRead[_chars_bufferRead - 3];
                        }
                        
                        // Only one or two digits reach the parse, so `_index` is between 1 and 99.
                        // Any exception here is swallowed, and the buffer is still cleared below,
                        // so the notice is not handled again.
                        try
                        {
                            int _index = int.Parse(new string(sms_Number));
                            Thread _newSMSThread = new Thread(newSMSThread);
                            _newSMSThread.IsBackground = true;
                            // The index is passed boxed through `Thread.Start(object)`, so
                            // `newSMSThread` receives it as its object parameter.
                            _newSMSThread.Start(_index);
                        }
                        catch
                        {
                        }

                        lock (lockBufferRead)
                        {
                            this._bufferRead = string.Empty;
                        }

                        return;
                        
                    }
                }

                // Eleven characters are needed for "NO ANSWER\r\n". Like the numeric codes, this
                // tail only signals `_newCallAnswer` and leaves the buffer as it is.
                if (_chars_bufferRead >= 11 && _bufferRead[_chars_bufferRead - 1] == '\n' && _bufferRead[_chars_bufferRead - 2] == '\r' && _bufferRead[_chars_bufferRead - 3] == 'R' && _bufferRead[_chars_bufferRead - 4] == 'E'
                    && _bufferRead[_chars_bufferRead - 5] == 'W' && _bufferRead[_chars_bufferRead - 6] == 'S' && _bufferRead[_chars_bufferRead - 7] == 'N' && _bufferRead[_chars_bufferRead - 8] == 'A'
                    && _bufferRead[_chars_bufferRead - 9] == ' ' && _bufferRead[_chars_bufferRead - 10] == 'O' && _bufferRead[_chars_bufferRead - 11] == 'N')
                {
                    _newCallAnswer.Set();
                    return;
                }

                // Twelve characters are needed for "NO CARRIER\r\n", handled the same way as "NO
                // ANSWER".
                if (_chars_bufferRead >= 12 && _bufferRead[_chars_bufferRead - 1] == '\n' && _bufferRead[_chars_bufferRead - 2] == '\r' && _bufferRead[_chars_bufferRead - 3] == 'R' && _bufferRead[_chars_bufferRead - 4] == 'E'
                    && _bufferRead[_chars_bufferRead - 5] == 'I' && _bufferRead[_chars_bufferRead - 6] == 'R' && _bufferRead[_chars_bufferRead - 7] == 'R' && _bufferRead[_chars_bufferRead - 8] == 'A'
                    && _bufferRead[_chars_bufferRead - 9] == 'C' && _bufferRead[_chars_bufferRead - 10] == ' ' && _bufferRead[_chars_bufferRead - 11] == 'O' && _bufferRead[_chars_bufferRead - 12] == 'N')
                {
                    _newCallAnswer.Set();
                    return;
                }
            }
        }
        
        /// <summary>
        /// Sends one command line and waits for a recognized reply. _attempts is the number of
        /// write attempts, _polls the number of 100 ms polls per attempt, and _rule picks the
        /// matching rule. Example: _attempts = 2 and _polls = 30 give up to two writes and about
        /// 6 s of waiting before "device not responding" is shown and the connection is closed.
        /// dataOut[0] gets the raw reply and dataOut[1] its classification; dataOut[1] stays null
        /// unless a reply is recognized.
        /// </summary>
        private bool send(string _dataIn, int _attempts, int _polls, int _rule, out string[] dataOut)
        {
            // Both `send` overloads take `lockSend`, so only one command is on the wire at a time,
            // and a second caller waits until the first has its reply or has given up.
            lock (lockSend)
            {
                dataOut = new string[2];

                // Setting this flag switches `_comPort_DataReceived` to accumulate-only, so the
                // reply stays in `_bufferRead` for the polling loop below.
                _sendProgram = true;

                int _textLength;

                if (this._comPort.IsOpen && _dataIn.Length > 0)
                {
                    // CR LF is appended here, and `WriteLine` then adds the port's `NewLine` value
                    // after it.
                    _dataIn = _dataIn + '\r';
                    _dataIn = _dataIn + '\n';

                    for (int i = 0; i < _attempts; i++)
                    {
                        try
                        {
                            // The buffer is cleared before every write attempt, so each polling
                            // pass examines only what arrived after that attempt's write.
                            lock (lockBufferRead)
                            {
                                _bufferRead = string.Empty;
                            }

                            _comPort.WriteLine(_dataIn);

                            // Each outgoing line, including every retry, is echoed to `listBox1`
                            // with the same bounded wait used for replies.
                            IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, _dataIn);
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        }
                        catch
                        {
                            // A write failure ends the call at once, with no further attempts. It
                            // clears the flag, shows an error, starts `closeConnectionThread` in
                            // the background and returns false.
                            this._sendProgram = false;

                            IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((MessageBox_Delegate)messageBoxInterface, "Ошибка записи данных в COM-порт", "Ошибка", MessageBoxButtons.OK);
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                            Thread _closeConnectionThread = new Thread(closeConnectionThread);
                            _closeConnectionThread.IsBackground = true;
                            _closeConnectionThread.Start();
                            return false;
                        }

                        // With _polls = 0 nothing is awaited. The call returns true right after the
                        // first write, so _attempts has no further effect.
                        if (_polls == 0)
                        {
                            this._sendProgram = false;
                            return true;
                        }

                        
                        for (int j = 0; j < _polls; j++)
                        {
                            // This wait is the 100 ms poll delay. If `_threadExit` becomes set,
                            // the method returns false immediately instead of finishing the poll.
                            if (_threadExit.WaitOne(TimeSpan.FromMilliseconds(100)))//при закрытии формы- Timeout
                            {
                                return false;
                            }

                            lock (lockBufferRead)
                            {
                                // The buffer is copied under the lock into `dataOut[0]`, so a
                                // caller that sees a failure still has the last text received.
                                dataOut[0] = this._bufferRead;
                            }

                           _textLength = dataOut[0].Length;

                            // Extended error replies are checked before the rule-specific tails,
                            // so they are classified "ERROR" under either value of `_rule`.
                            if (findInString(dataOut[0], "+CME ERROR:") || findInString(dataOut[0], "+CMS ERROR:"))
                            {
                                dataOut[1]= "ERROR";

                                lock (lockBufferRead)
                                {
                                    this._bufferRead = string.Empty;
                                }

                                IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                this._sendProgram = false;
                                return true;
                            }  
                            
                            // With _rule = 1 a reply counts as soon as the buffer ends with it;
                            // otherwise the character before it must be CR or LF. Example:
                            // "AT+X=10\r" ends in "0\r", but it is preceded by '1', so only the
                            // first rule accepts it, while "\r\n0\r" passes both.
                            if (_rule == 1)
                            {
                                // The numeric codes and the "> " prompt need at least two
                                // characters. With two or more, each comparison reads only indexes
                                // -1 and -2.
                                if (_textLength > 1)
                                {
                                    if (dataOut[0][_textLength - 1] == '\r' && dataOut[0][_textLength - 2] == '0')
                                    {
                                        dataOut[1] = "0";

                                        lock (lockBufferRead)
                                        {
                                            this._bufferRead = string.Empty;
                                        }

                                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                        this._sendProgram = false;
                                        return true;
                                    }

                                    if (dataOut[0][_textLength - 1] == '\r' && dataOut[0][_textLength - 2] == '4')
                                    {
                                        dataOut[1] = "4";

                                        lock (lockBufferRead)
                                        {
                                            this._bufferRead = string.Empty;
                                        }

                                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                        this._sendProgram = false;
                                        return true;
                                    }

                                    // A "> " tail is classified ">", so a command that answers
                                    // with an input prompt is treated as answered and the caller
                                    // can send its follow-up text.
                                    if (dataOut[0][_textLength - 1] == ' ' && dataOut[0][_textLength - 2] == '>')
                                    {
                                        dataOut[1] = ">";

                                        lock (lockBufferRead)
                                        {
                                            this._bufferRead = string.Empty;
                                        }

                                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                        this._sendProgram = false;
                                        return true;
                                    }
                                }
                                
                                // Needs at least four characters for "OK\r\n". Under rule 1
                                // anything before the "OK" is ignored, so "+CSQ: 9,0\r\nOK\r\n" is
                                // accepted as "OK".
                                if (_textLength > 3 && dataOut[0][_textLength - 1] == '\n' && dataOut[0][_textLength - 2] == '\r' && dataOut[0][_textLength - 3] == 'K' && dataOut[0][_textLength - 4] == 'O')
                                {
                                    dataOut[1] = "OK";

                                    lock (lockBufferRead)
                                    {
                                        this._bufferRead = string.Empty;
                                    }

                                    IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                    this._sendProgram = false;
                                    return true;
                                }

                                // Needs at least seven characters for "ERROR\r\n", checked last
                                // from 'E' at -7 down to '\n' at -1.
                                if (_textLength > 6 && dataOut[0][_textLength - 1] == '\n' && dataOut[0][_textLength - 2] == '\r' && dataOut[0][_textLength - 3] == 'R' && dataOut[0][_textLength - 4] == 'O'
                                    && dataOut[0][_textLength - 5] == 'R' && dataOut[0][_textLength - 6] == 'R' && dataOut[0][_textLength - 7] == 'E')
                                {
                                    dataOut[1] = "ERROR";

                                    lock (lockBufferRead)
                                    {
                                        this._bufferRead = string.Empty;
                                    }

                                    IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                    this._sendProgram = false;
                                    return true;
                                }
                            }
                            else
                            {
                                // Three characters are required here because, besides the code and
                                // its CR, the character at -3 must be CR or LF.
                                if (_textLength > 2)
                                {
                                    if (dataOut[0][_textLength - 1] == '\r' && dataOut[0][_textLength - 2] == '0')
                                    {
                                        if (dataOut[0][_textLength - 3] == '\n' || dataOut[0][_textLength - 3] == '\r')
                                        {
                                            dataOut[1] = "0";

                                            lock (lockBufferRead)
                                            {
                                                this._bufferRead = string.Empty;
                                            }

                                            IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                            this._sendProgram = false;
                                            return true;
                                        }
                                    }

                                    if (dataOut[0][_textLength - 1] == '\r' && dataOut[0][_textLength - 2] == '4')
                                    {
                                        if (dataOut[0][_textLength - 3] == '\n' || dataOut[0][_textLength - 3] == '\r')
                                        {
                                            dataOut[1] = "4";

                                            lock (lockBufferRead)
                                            {
                                                this._bufferRead = string.Empty;
                                            }

                                            IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                            this._sendProgram = false;
                                            return true;
                                        }
                                    }
                                }
                                // Requires five characters: "OK\r\n" plus a CR or LF at -5.
                                // Example: "\r\nOK\r\n" is accepted, while "xOK\r\n" keeps
                                // polling.
                                if (_textLength > 4 && dataOut[0][_textLength - 1] == '\n' && dataOut[0][_textLength - 2] == '\r' && dataOut[0][_textLength - 3] == 'K' && dataOut[0][_textLength - 4] == 'O')
                                {
                                    if (dataOut[0][_textLength - 5] == '\n' || dataOut[0][_textLength - 5] == '\r')
                                    {
                                        dataOut[1] = "OK";

                                        lock (lockBufferRead)
                                        {
                                            this._bufferRead = string.Empty;
                                        }

                                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                        this._sendProgram = false;
                                        return true;
                                    }
                                }
                                // Requires eight characters: "ERROR\r\n" plus a CR or LF at -8
                                // before it.
                                if (_textLength > 7 && dataOut[0][_textLength - 1] == '\n' && dataOut[0][_textLength - 2] == '\r' && dataOut[0][_textLength - 3] == 'R' && dataOut[0][_textLength - 4] == 'O'
                                    && dataOut[0][_textLength - 5] == 'R' && dataOut[0][_textLength - 6] == 'R' && dataOut[0][_textLength - 7] == 'E')
                                {
                                    if (dataOut[0][_textLength - 8] == '\n' || dataOut[0][_textLength - 8] == '\r')
                                    {
                                        dataOut[1] = "ERROR";

                                        lock (lockBufferRead)
                                        {
                                            this._bufferRead = string.Empty;
                                        }

                                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, dataOut[0]);
                                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                        this._sendProgram = false;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    //Неожиданный ответ
                    IAsyncResult _asyncResult1 = SelfRefForm1.BeginInvoke((MessageBox_Delegate)messageBoxInterface, "Устройство не отвечает", "Ошибка", MessageBoxButtons.OK);
                    // Reached when every attempt has used up its polls without a recognized reply.
                    // After the message, control falls through to closing the connection and
                    // returning false.
                    _asyncResult1.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }
                else //В случае обращения к закрытому COM-порту
                {
                    // Covers both a closed port and an empty `_dataIn`, since either one skips the
                    // write block above.
                    IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((MessageBox_Delegate)messageBoxInterface, "Попытка записи в закрытый COM-порт", "Ошибка", MessageBoxButtons.OK);
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }

                // The close runs on its own background thread, so this method can release
                // `lockSend` and return without waiting for the connection to close.
                Thread _closeConnectionThread1 = new Thread(closeConnectionThread);
                _closeConnectionThread1.IsBackground = true;
                _closeConnectionThread1.Start();
                // The flag is cleared before returning, so the receive handler resumes matching
                // unsolicited tails.
                this._sendProgram = false;
                return false;
            }
        }

        /// <summary>
        /// Writes one line without waiting for any reply and without setting `_sendProgram`, so the
        /// receive handler keeps matching unsolicited tails in whatever arrives next. Unlike the
        /// five-argument overload, it also writes an empty `_data`. It returns true once the line
        /// is written and logged; on failure it shows a message, starts `closeConnectionThread` and
        /// returns false.
        /// </summary>
        private bool send(string _data)
        {
            lock (lockSend)
            {
                if (this._comPort.IsOpen)
                {
                    _data = _data + '\r';
                    _data = _data + '\n';

                    try
                    {
                        // Clearing before the write drops any partial text collected earlier, so
                        // later matching starts from the reply to this line.
                        lock (lockBufferRead)
                        {
                            this._bufferRead = string.Empty;
                        }

                        _comPort.WriteLine(_data);

                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((ListBoxText_Delegate)listBoxTextInterface, this.listBox1, _data);
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        return true;
                    }
                    catch
                    {
                        // After the message, control leaves the catch and falls through to the
                        // same close-and-return-false path used for a closed port.
                        IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((MessageBox_Delegate)messageBoxInterface, "Ошибка записи данных в COM-порт", "Ошибка", MessageBoxButtons.OK);
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                else //В случае обращения к закрытому COM-порту
                {
                    IAsyncResult _asyncResult = SelfRefForm1.BeginInvoke((MessageBox_Delegate)messageBoxInterface, "Попытка записи в закрытый COM-порт", "Ошибка", MessageBoxButtons.OK);
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }

                Thread _closeConnectionThread = new Thread(closeConnectionThread);
                _closeConnectionThread.IsBackground = true;
                _closeConnectionThread.Start();

                return false;
            }
        }

        /// <summary>
        /// First resets every cached setting to -4 or an empty string under `lockSettingsDevice`,
        /// so a value a query has not refilled cannot be mistaken for a real reading. The lock
        /// covers only this reset and is released before the queries, so the receive handler can
        /// read `CLIP` in the meantime. While `CLIP` is -4, incoming calls take the non-number
        /// branch.
        /// </summary>
        private bool refreshSettings()
        {
            int _dataOut;
            lock(lockSettingsDevice)
            {
                //ATE
                _deviceParametrStruct.ATE = -4;
                //ATV
                _deviceParametrStruct.ATV = -4;
                //IMEI
                _deviceParametrStruct.IMEI = string.Empty;
                _deviceParametrStruct.IdModule = string.Empty;
                //Revision
                _deviceParametrStruct.Revision = string.Empty;
                //IPR
                _deviceParametrStruct.IPR = -4;
                //CMEE
                _deviceParametrStruct.CMEE = -4;
                //COPS
                _deviceParametrStruct.COPS = string.Empty;
                //CCLK
                _deviceParametrStruct.CCLKDay = -4;
                _deviceParametrStruct.CCLKHour = -4;
                _deviceParametrStruct.CCLKMinute = -4;
                _deviceParametrStruct.CCLKMonts = -4;
                _deviceParametrStruct.CCLKSecond = -4;
                _deviceParametrStruct.CCLKTimeZone = -4;
                _deviceParametrStruct.CCLKYear = -4;
                //ATS0
                _deviceParametrStruct.ATS0 = -4;
                //AT+CLIP
                _deviceParametrStruct.CLIP = -4;
                //GSMBUSY
                _deviceParametrStruct.GSMBUSY = -4;
                //CMGF
                _deviceParametrStruct.CMGF = -4;
                //CSCS
                _deviceParametrStruct.CSCS = string.Empty;
                //CSCB
                _deviceParametrStruct.CSCB = -4;
                //CREG
                _deviceParametrStruct.CREGMode = -4;
                _deviceParametrStruct.CREGStat = -4;
            }

            // The `&&` chain runs the fifteen queries in order and stops at the first one that
            // returns false. Example: if `getCOPS` fails, `getCCLK` through `getCREG` are never
            // called. The method returns true only when all fifteen succeed. The value returned
            // through `_dataOut` is not used here.
            if (AT() && getGSN() && getGMM() && getGMR() && getIPR() && getCMEE() && getCOPS() && getCCLK() && getATS0() && getCLIP() && getGSMBUSY() && getCMGF() && getCSCS() && getCSCB() && getCREG(out _dataOut))
            {
                return true;
            }

            return false;
        }
    }
}
