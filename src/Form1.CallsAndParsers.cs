/*
 * Runs the modem's incoming-call, outgoing-call and USSD sessions on worker threads, and parses
 * the modem's replies. Each session waits on shared ManualResetEvents (_threadExit, _newCallAnswer
 * and the call button flags), takes received text from _bufferRead under lockBufferRead, and sends
 * AT commands through send. Screen updates are posted to the UI thread with BeginInvoke, and the
 * worker waits at most TimeAsyncResult for each one. _pauseActive is set while a session runs, and
 * every exit branch resets it and then sets that session's close event. The helpers below sort the
 * port list, search strings, and pull the number, USSD text or SMS fields out of replies, decoding
 * hex text with convertMessage.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace QUAREMEX
    {
    public partial class Form1 : Form
        {
        #region ПОТОКИ УПРАВЛЕНИЯ ИНТЕРФЕЙСОМ
        /// <summary>
        /// Handles one incoming call from start to end. It loops until the far end hangs up, the
        /// user hangs up, answering fails, or _threadExit is set. Answering with the up button
        /// starts inCallTimeThread. The thread keeps looping after that, so a later hang-up can
        /// still be handled.
        /// </summary>
        private void inCallThread()
            {
            // The close event is reset first, so anything waiting on _inCallThreadClose blocks
            // until one of the exit branches below sets it again.
            _inCallThreadClose.Reset();
            IAsyncResult asyncResult;
            string[] buffer = new string[2];

            // Order matters here: when several events are set at once, WaitAny returns the lowest
            // index. _threadExit therefore wins over a pending reply or button press.
            ManualResetEvent[] _events = new ManualResetEvent[4];
            _events[0] = _threadExit;
            _events[1] = _newCallAnswer;
            _events[2] = _buttonCallUpFlag;
            _events[3] = _buttonCallDownFlag;
            int index;
            string _data;
            int _length;
            bool callPass;

            // These are ManualResetEvents, which stay set until reset. Without these resets, a
            // press left over from an earlier session would fire on the first WaitAny.
            _inCallTimeThreadExit.Reset();
            _buttonCallDownFlag.Reset();
            _buttonCallUpFlag.Reset();

            // _pauseActive stays set for the whole call, and each exit branch resets it. The
            // interface is switched with argument 1 here and with 0 when the call ends.
            _pauseActive.Set();
            asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 1);
            // The wait is bounded. If the UI thread has not run the delegate within
            // TimeAsyncResult, the worker carries on anyway.
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            while (true)
                {
                // On the 100 ms timeout WaitAny returns WaitHandle.WaitTimeout. That matches no
                // branch below, so the loop simply waits again.
                index = ManualResetEvent.WaitAny(_events, TimeSpan.FromMilliseconds(100));

                if (index == 0)
                    {
                    _pauseActive.Reset();
                    _inCallThreadClose.Set();
                    break;
                    }

                else if (index == 1)
                    {
                    // Monitor.Enter(object, ref bool) sets callPass only once the lock is held.
                    // The finally block therefore releases the lock only when this thread actually
                    // took it.
                    callPass = false;
                    try
                        {
                        Monitor.Enter(lockBufferRead, ref callPass);
                        // Reset before the buffer is taken, under the same lock: text that comes
                        // after it sets the event again and is read on the next pass.
                        _newCallAnswer.Reset();
                        // The text is taken and the shared buffer emptied in one step, so each
                        // received chunk is logged and checked exactly once.
                        _data = _bufferRead;
                        _bufferRead = string.Empty;
                        }
                    finally
                        {
                        if (callPass)
                            {
                            Monitor.Exit(lockBufferRead);
                            }
                        }

                    // Every chunk is logged to listBox1 before the end-of-call checks, including
                    // chunks that match nothing.
                    asyncResult = SelfRefForm1.BeginInvoke(new ListBoxText_Delegate(listBoxTextInterface), listBox1, _data);
                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    _length = _data.Length;
                    
                    if(_length >= 2)
                        {
                        // Catches a chunk ending in the numeric result code 3 plus CR, which is NO
                        // CARRIER when the modem sends numeric codes. For "3\r", length is 2,
                        // index 1 is '\r' and index 0 is '3'.
                        if (_data[_length - 1] == '\r' && _data[_length - 2] == '3')
                            {
                            // The timer thread is stopped first. The end-of-call text then stays
                            // on screen for three seconds before the interface is restored with 0.
                            _inCallTimeThreadExit.Set();
                            _pauseActive.Reset();
                            asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Завершение вызова");
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            Thread.Sleep(TimeSpan.FromSeconds(3));
                            asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            _inCallThreadClose.Set();
                            break;
                            }
                        }

                    // The same end sequence for the word form "NO CARRIER\r\n", which is 12
                    // characters. It is compared from the end, so it matches only when the chunk
                    // ends with it.
                    if(_length >= 12)
                        {
                        if (_data[_length - 1] == '\n' &&
                            _data[_length - 2] == '\r' &&
                            _data[_length - 3] == 'R' &&
                            _data[_length - 4] == 'E' &&
                            _data[_length - 5] == 'I' &&
                            _data[_length - 6] == 'R' &&
                            _data[_length - 7] == 'R' &&
                            _data[_length - 8] == 'A' &&
                            _data[_length - 9] == 'C' &&
                            _data[_length - 10] == ' ' &&
                            _data[_length - 11] == 'O' &&
                            _data[_length - 12] == 'N')
                           {
                           _inCallTimeThreadExit.Set();
                           _pauseActive.Reset();
                           asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Завершение вызова");
                           asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                           Thread.Sleep(TimeSpan.FromSeconds(3));
                           asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                           asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                           _inCallThreadClose.Set();
                           break;
                           }
                        }
                    }

                else if (index == 2)
                    {
                    // The flag is reset before the command goes out, so the same press is not
                    // handled again on the next WaitAny.
                    _buttonCallUpFlag.Reset();

                    // ATA answers the call. Success means the reply slot buffer[1] holds the word
                    // "OK" or the numeric code "0". The timer thread is a background thread, so it
                    // does not keep the process alive on exit.
                    if (send("ATA", 1, 20, 1, out buffer))
                        {
                        if (buffer[1] == "OK" || buffer[1] == "0")
                            {
                            Thread inCallTime = new Thread(new ThreadStart(inCallTimeThread));
                            inCallTime.IsBackground = true;
                            inCallTime.Start();
                            }
                        else
                            {
                            // When answering fails, no timer thread exists, so unlike the hang-up
                            // paths this branch does not set _inCallTimeThreadExit.
                            _pauseActive.Reset();
                            asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Ошибка");
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            Thread.Sleep(TimeSpan.FromSeconds(3));
                            asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            _inCallThreadClose.Set();
                            break;
                            }
                        }
                    else
                        {
                        _pauseActive.Reset();
                        asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Ошибка");
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        Thread.Sleep(TimeSpan.FromSeconds(3));
                        asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        _inCallThreadClose.Set();
                        break;
                        }
                    }

                else if (index == 3)
                    {
                    // ATH0 hangs up. On every outcome the timer thread is stopped and the session
                    // ends; only the text shown differs between success and failure.
                    _buttonCallDownFlag.Reset();

                    string[] call = new string[2];
                    
                    if (send("ATH0", 1, 20, 1, out call))
                        {
                        if (call[1] == "OK" || call[1] == "0")
                            {
                            _inCallTimeThreadExit.Set();
                            _pauseActive.Reset();
                            asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Завершение вызова");
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            Thread.Sleep(TimeSpan.FromSeconds(3));
                            asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            _inCallThreadClose.Set();
                            break;
                            }
                        else
                            {
                            _inCallTimeThreadExit.Set();
                            _pauseActive.Reset();
                            asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Ошибка");
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            Thread.Sleep(TimeSpan.FromSeconds(3));
                            asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            _inCallThreadClose.Set();
                            break;
                            }
                        }
                    else
                        {
                        _inCallTimeThreadExit.Set();
                        _pauseActive.Reset();
                        asyncResult = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "Ошибка");
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        Thread.Sleep(TimeSpan.FromSeconds(3));
                        asyncResult = SelfRefForm1.BeginInvoke(new InCallInterface_Delegate(inCallInterface), 0);
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        _inCallThreadClose.Set();
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Places an outgoing voice call to the number passed as _obj, which must be a String. It
        /// then waits for a final result from the modem, a hang-up press, or _threadExit. Every
        /// path inside the loop returns; only a failed or rejected dial command reaches the error
        /// tail at the end.
        /// </summary>
        private void outCallThread(Object _obj)
            {
            _outCallThreadClose.Reset();
            IAsyncResult asyncResult;
            string[] buffer = new string[2];

            // Unlike inCallThread, this list has no answer button. Index 0 (_threadExit) still
            // takes priority when several events are set.
            ManualResetEvent[] _events = new ManualResetEvent[3];
            _events[0] = _threadExit;
            _events[1] = _newCallAnswer;
            _events[2] = _buttonCallDownFlag;
						
            int index;
            _buttonCallDownFlag.Reset();
            _pauseActive.Set();
            // The outgoing-call interface is shown with empty text and 0 here. Each outcome later
            // calls it again with status text and 1.
            asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), String.Empty, 0);
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // The trailing semicolon makes ATD place a voice call rather than a data call. For
            // example, _obj "123" gives "ATD123;".
            if (send("ATD" + (String)_obj + ";", 1, 20, 1, out buffer))
                    {
                    if (buffer[1] == "OK" || buffer[1] == "0")
                        {
                        asyncResult = SelfRefForm1.BeginInvoke(new LabelText_Delegate(labelTextInterface), label26, "Статус: набор номера");

                        {
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        while (true)
                            {
                            // Unlike the 100 ms used elsewhere, this wait times out every 5 s. The
                            // timeout matches no branch, so a call that is still ringing just
                            // keeps the loop waiting.
                            index = ManualResetEvent.WaitAny(_events, TimeSpan.FromSeconds(5));

                            if (index == 0)
                                {
                                _pauseActive.Reset();
                                _outCallThreadClose.Set();
                                return;
                                }
                            else if (index == 1)
                                {
                                bool callPass = false;
                                try
                                    {
                                    Monitor.Enter(lockBufferRead, ref callPass);
                                    // Reset before the buffer is taken, as in inCallThread.
                                    _newCallAnswer.Reset();
                                    // Slot 0 of buffer is reused to hold the received chunk. Slot
                                    // 1 still holds the dial reply.
                                    buffer[0] = _bufferRead;
                                    _bufferRead = string.Empty;
                                    }
                                finally
                                    {
                                    if (callPass)
                                        {
                                        Monitor.Exit(lockBufferRead);
                                        }
                                    }
                                
                                // обработать
                                asyncResult = SelfRefForm1.BeginInvoke(new ListBoxText_Delegate(listBoxTextInterface), listBox1, buffer[0]);
                                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

                                Int32 length = buffer[0].Length;

                                // проверка на цифровые коды ответа 3, 7, 8
                                if (length >= 2)
                                    {
                                    if (buffer[0][length - 2] == '3')
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "вызов отменен", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();	
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    else if (buffer[0][length - 2] == '7')
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "занято", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();	
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    else if (buffer[0][length - 2] == '8')
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "нет ответа", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    }
                                 // проверка на BUSY
                                if (length >= 6)
                                    {
                                    // "BUSY\r\n" is six characters. The checks start three from
                                    // the end, which skips the CR LF without comparing it.
                                    if (buffer[0][length - 3] == 'Y' &&
                                        buffer[0][length - 4] == 'S' &&
                                        buffer[0][length - 5] == 'U' &&
                                        buffer[0][length - 6] == 'B')
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "занято", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();	
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    }
                                 // проверка на NO ANSWER
                                if (length >= 11)
                                    {
                                    // Word form of NO ANSWER, 11 characters including the CR LF,
                                    // compared from the end of the chunk.
                                    if (buffer[0][length - 1] == '\n' &&
                                        buffer[0][length - 2] == '\r' &&
                                        buffer[0][length - 3] == 'R' &&
                                        buffer[0][length - 4] == 'E' &&
                                        buffer[0][length - 5] == 'W' &&
                                        buffer[0][length - 6] == 'S' &&
                                        buffer[0][length - 7] == 'N' &&
                                        buffer[0][length - 8] == 'A' &&
                                        buffer[0][length - 9] == ' ' &&
                                        buffer[0][length - 10] == 'O' &&
                                        buffer[0][length - 11] == 'N')
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "нет ответа", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();	
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    }
                                // проверка на NO CARRIER
                                if (length >= 12)
                                    {
                                    // Word form of NO CARRIER. Like numeric code 3, it is shown as
                                    // cancelled.
                                    if (buffer[0][length - 1] == '\n' &&
                                        buffer[0][length - 2] == '\r' &&
                                        buffer[0][length - 3] == 'R' &&
                                        buffer[0][length - 4] == 'E' &&
                                        buffer[0][length - 5] == 'I' &&
                                        buffer[0][length - 6] == 'R' &&
                                        buffer[0][length - 7] == 'R' &&
                                        buffer[0][length - 8] == 'A' &&
                                        buffer[0][length - 9] == 'C' &&
                                        buffer[0][length - 10] == ' ' &&
                                        buffer[0][length - 11] == 'O' &&
                                        buffer[0][length - 12] == 'N')
                                        {
                                   	asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "вызов отменен", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();	
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    }
                                }
                            
                            else if (index == 2)
                                {
                                // A hang-up press sends ATH0. Every outcome, success or failure,
                                // ends the session; only the text shown differs.
                                _buttonCallDownFlag.Reset();

                                string[] call = new string[2];
                                if (send("ATH0", 1, 20, 1, out call))
                                    {
                                    if (call[1] == "OK" || call[1] == "0")
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "вызов отменен", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                        _pauseActive.Reset();		
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    
                                    else
                                        {
                                        asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "ошибка", 1);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);	
                                        _pauseActive.Reset();
                                        _outCallThreadClose.Set();
                                        return;
                                        }
                                    }
                                else
                                    {
                                    asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "ошибка", 1);
                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    _pauseActive.Reset();	
                                    _outCallThreadClose.Set();
                                    return;
                                    }
                                }
                            }// конец while
                        }// конец скобок
                        }// конец if OK
                     }

            // This is reached only when the ATD command fails or its reply is neither "OK" nor
            // "0".
            asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "ошибка", 1);
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _pauseActive.Reset();
            _outCallThreadClose.Set();
            }

        /// <summary>
        /// Sends the USSD request passed as _obj and waits for a +CUSD: reply, a cancel press, or
        /// _threadExit. The reply text is shown in a message box.
        /// </summary>
        private void ussdThread(Object _obj)
            {
            _ussdThreadClose.Reset();
            IAsyncResult asyncResult;
            string[] buffer = new string[2];

            // _newCallAnswer is not in this list. The reply is found by polling _bufferRead
            // whenever the wait times out.
            ManualResetEvent[] _events = new ManualResetEvent[2];
            _events[0] = _threadExit;
            _events[1] = _buttonCallDownFlag;

            int index;
            _buttonCallDownFlag.Reset();
            _pauseActive.Set();
            asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), String.Empty, 0);
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // In AT+CUSD=1,"code",15, the 1 asks the modem to present the network's result and 15
            // is the data coding scheme. For example, "*100#" gives AT+CUSD=1,"*100#",15.
            if (send("AT+CUSD=1,\"" + (String)_obj + "\",15", 1, 20, 1, out buffer))
                {
                if (buffer[1] == "OK" || buffer[1] == "0")
                    {
                    asyncResult = SelfRefForm1.BeginInvoke(new LabelText_Delegate(labelTextInterface), label26, "Статус: ожидание");
                    
                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    while (true)
                        {
                        // A timeout returns WaitHandle.WaitTimeout and falls into the final else
                        // branch, so the buffer is checked about every 100 ms.
                        index = ManualResetEvent.WaitAny(_events, TimeSpan.FromMilliseconds(100));

                        if (index == 0)
                            {
                            _pauseActive.Reset();
                            _ussdThreadClose.Set();
                            break;
                            }
                        else if (index == 1)
                            {
                            _buttonCallDownFlag.Reset();

                            // AT+CUSD=2 cancels the open USSD session.
                            if (send("AT+CUSD=2", 1, 20, 1, out buffer))
                                {
                                if (buffer[1] == "OK" || buffer[1] == "0")
                                    {
                                    asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "запрос отменен", 1);
                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    _pauseActive.Reset();
                                    _ussdThreadClose.Set();
                                    break;
                                    }
                                else
                                    {
                                    asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "ошибка", 1);
                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    _pauseActive.Reset();
                                    _ussdThreadClose.Set();
                                    break;
                                    }
                                }
                            else
                                {
                                asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "ошибка", 1);
                                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                _pauseActive.Reset();
                                _ussdThreadClose.Set();
                                break;
                                }
                            }
                        else
                            {
                            // The buffer is copied here but not emptied, so received text keeps
                            // building up across polls until a complete +CUSD: reply parses.
                            // Parsing happens outside the lock.
                            bool callPass = false;
                            try
                                {
                                Monitor.Enter(lockBufferRead, ref callPass);
                                buffer[0] = _bufferRead;
                                }
                            finally
                                {
                                if (callPass)
                                    {
                                    Monitor.Exit(lockBufferRead);
                                    }
                                }

                            // обработка сообщения

                            if (findInString(buffer[0], "+CUSD:"))
                                {
                                // The parse fails while the closing quote has not arrived yet. The
                                // loop then just polls again on the next timeout.
                                if (parseUSSDMessage(buffer[0], out buffer[1]))
                                    {
                                    callPass = false;
                                    try
                                        {
                                        Monitor.Enter(lockBufferRead, ref callPass);
                                        // The buffer is emptied only after a reply is decoded, so
                                        // the next session does not see this reply.
                                        _bufferRead = string.Empty;
                                        }
                                    finally
                                        {
                                        if (callPass)
                                            {
                                            Monitor.Exit(lockBufferRead);
                                            }
                                        }

                                    asyncResult = SelfRefForm1.BeginInvoke(new ListBoxText_Delegate(listBoxTextInterface), listBox1, buffer[0]);
                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "запрос выполнен", 1);
                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    // MessageBox.Show is modal on this worker thread. The close
                                    // event is set only after the user dismisses the box.
                                    MessageBox.Show(buffer[1]);
                                    _pauseActive.Reset();
                                    _ussdThreadClose.Set();
                                    break;
                                    }
                                }
                            }
                        }// конец while
                            // Returning here skips the error tail. Every way out of the loop has
                            // already reported its outcome.
                            return;
                    }// конец if OK
                }

            // This is reached only when the request command fails or its reply is neither "OK" nor
            // "0".
            asyncResult = SelfRefForm1.BeginInvoke(new OutCallInterface_Delegate(outCallallInterface), "ошибка", 1);
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _pauseActive.Reset();
            _ussdThreadClose.Set();
            }
        #endregion

        #region СТАНДАРТНЫЕ ФУНКЦИИ
        /// <summary>
        /// Fills _comboBox with the serial ports, sorted by the number after the last 'M' in each
        /// name, because GetPortNames returns them in no guaranteed order.
        /// </summary>
        private void refreshPortList(ComboBox _comboBox)
            {
            _comboBox.Items.Clear();

            string[] ports = SerialPort.GetPortNames();

            int[] result = new int[ports.Length];

            Int32 count = 0;

            for (Int32 i = 0; i < ports.Length; i++)
                {
                // The scan runs from the end to find the last 'M', and the characters after it are
                // parsed. For "COM12", 'M' is at index 2, so _value has 5 - 2 - 1 = 2 characters,
                // giving "12". A name with no 'M' keeps the number 0.
                for (Int32 j = ports[i].Length - 1; j >= 0; j--)
                    {
                    if (ports[i][j] == 'M')
                        {
                        char[] _value = new char[ports[i].Length - j - 1];
                        for (Int32 k = 0; k < _value.Length; k++)
                            {
                            _value[k] = ports[i][j + k + 1];
                            }
                        try
                            {
                            result[i] = Int32.Parse(new string(_value));
                            }
                        catch
                            {
                            // If any suffix fails to parse, for example a name ending in 'M' gives
                            // an empty string, every port is listed in GetPortNames order and the
                            // sort is skipped.
                            for (Int32 l = 0; l < ports.Length; l++)
                                {
                                _comboBox.Items.Add(ports[l]);
                                }
                            return;
                            }
                        break;
                        }
                    }
                }
            
            // Numbers 0 to 255 are tried in ascending order, adding the first port whose number
            // matches. The loop stops once every port is placed. For COM10 and COM3, result is
            // {10, 3}: i = 3 adds COM3, i = 10 adds COM10, count reaches 2 and the loop stops.
            for (Int32 i = 0; i < 256; i++)
                {
                
                for (Int32 j = 0; j < ports.Length; j++)
                    {
                    if (result[j] == i)
                        {
                        _comboBox.Items.Add(ports[j]);
                        count++;
                        break;
                        }
                    }

                if (count == ports.Length)
                    {
                    break;
                    }
                }
            }

        /// <summary>
        /// Returns true when _find occurs in _source, comparing char by char with case mattering. A
        /// shorter source gives false. An empty _find also gives false, because the inner loop
        /// never reaches its success check.
        /// </summary>
        private Boolean findInString(String _source, String _find)
            {
            int sourceLength = _source.Length;
            int findLength = _find.Length;

            if (sourceLength > findLength)
                {
                // Each start position from 0 to sourceLength - findLength inclusive is tried. For
                // "AB+CUSD:" and "+CUSD:" that means starts 0 to 2.
                for (int i = 0; i < (sourceLength - findLength + 1); i++)
                    {
                        for (int j = 0; j < findLength; j++)
                        {
                        if (_find[j] != _source[j + i])
                            {
                            break;
                            }
                        // The last character of _find is reached only when every earlier
                        // comparison matched, so reaching it means a full match at start i.
                        if (j == (findLength - 1))
                            {
                            return true;
                            }
                        }
                    }
                }
            else if (sourceLength == findLength)
                {
                // With equal lengths only start 0 is possible, so this is a plain whole-string
                // comparison.
                for (int i = 0; i < sourceLength; i++)
                    {
                    if (_find[i] != _source[i])
                        {
                        break;
                        }
                    if (i == (sourceLength - 1))
                        {
                        return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Takes a +CLIP line and returns the caller number. The number starts three characters
        /// after the last ':', past the space and the opening quote, and ends at the next quote.
        /// For +CLIP: "123",129 it returns "123". Null input returns false with an empty number.
        /// </summary>
        private Boolean parseCLIP(String _data, out String _phoneNumber)
            {
            _phoneNumber = String.Empty;

            if (_data != null)
                {
                int _length = _data.Length;

                for (int i = _length - 1; i >= 0; i--)
                    {
                    if (_data[i] == ':')
                        {
                        for (int j = i + 3; j < _length; j++)
                            {
                            if (_data[j] != '"')
                                {
                                _phoneNumber += _data[j];
                                }
                            else
                                {
                                return true;
                                }
                            }
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Returns the last quoted text in a +CUSD: reply, decoded from hex when possible. For
        /// +CUSD: 0,"00410042",72, the quotes enclose "00410042", which decodes to "AB". Text that
        /// is not hex is returned as it stands. Because the loops stop above index 0, a quote at
        /// index 0 is never used.
        /// </summary>
        private Boolean parseUSSDMessage(String _data, out String _message)
            {
            _message = String.Empty;

            if (_data != null)
                {
                int _length = _data.Length;

                for (int i = _length - 1; i > 0; i--)
                    {
                    if (_data[i] == '\"')
                        {
                        for (int j = i - 1; j > 0; j--)
                            {
                            if (_data[j] == '\"')
                                {
                                // The text between the quotes is copied out. For adjacent quotes
                                // this is empty; convertMessage then fails, and the result is an
                                // empty message with true returned.
                                char[] _value = new char[i - j - 1];

                                for (Int32 k = 0; k < _value.Length; k++)
                                    {
                                    _value[k] = _data[k + j + 1];
                                    }

                                if (!convertMessage(new string(_value), out _message))
                                    {
                                    _message = new string(_value);
                                    }

                                return true;
                                }
                            }
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Splits an SMS read reply into message[0] body, message[1] sender and message[2]
        /// timestamp. Header fields are quoted and separated by commas, and the body follows after
        /// CR LF.
        /// </summary>
        private Boolean parseSMS(String _data, out String[] message)
            {
            message = new String[3];

            message[0] = String.Empty;
            message[1] = String.Empty;
            message[2] = String.Empty;

            String temp = String.Empty;
            Int32 state = 0;
            Int32 length = _data.Length;

            // The last ':' in the string is tried first; each ':' is a fresh attempt, and a comma
            // in the body (state 4) is text, not a field separator.
            for (int i = length - 1; i >= 0; i--)
                {
                if (_data[i] == ':')
                    {
                    // Example: for +CMGR: "REC READ","+123","","t"\r\nHI\r\n, the first comma sets
                    // state 1 and reads +123. The comma after "" sets state 3 and reads t. State 4
                    // then collects "HI" up to the CR.
                    state = 0;
                    for (int j = i + 1; j < length; j++)
                        {
                        if (state < 4 && _data[j] == ',')
                            {
                            state += 1;
                            if (state == 1 || state == 3)
                                {
                                temp = String.Empty;

                                // Starting at j + 2 skips the comma and the opening quote, so only
                                // the field's own characters go into temp.
                                for (int k = j + 2; k < length; k++)
                                    {
                                    if (_data[k] != '"')
                                        {
                                        temp += _data[k];
                                        }
                                    else
                                        {
                                        switch (state)
                                            {
                                            case 1:
                                                message[1] = temp;
                                                state += 1;
                                                break;
                                            case 3:
                                                message[2] = temp;
                                                temp = String.Empty;
                                                state = 4;
                                                break;
                                            }
                                         // j jumps three past the closing quote. After field 1
                                         // this, plus the loop's j++, steps over the following ,""
                                         // without counting its comma. After field 3 it skips CR
                                         // LF and lands on the first body character, which the
                                         // state-4 check reads before j++; past the end of a
                                         // reply that stops at the header, no body is read.
                                         j = k + 3;
                                         break;
                                        }
                                    }
                                }
                            }
                        // In state 4 the body is gathered up to the first CR or LF. A body that
                        // reaches the end of the string without one leaves the attempt unfinished.
                        if (state == 4 && j < length)
                            {
                            if (_data[j] != '\n' && _data[j] != '\r')
                                {
                                temp += _data[j];
                                }
                            else
                                {
                                // A body made of 4-digit hex groups is decoded. Otherwise the raw
                                // text is kept, which also replaces any partial output
                                // convertMessage left behind.
                                if (!convertMessage(temp, out message[0]))
                                    {
                                    message[0] = temp;
                                    }
                                return true;
                                }
                            }
                        }
                    }
                }

            // False means no ':' in the string led to a body ended by CR or LF. The fields may
            // then hold partly filled values.
            return false;
            }

        /// <summary>
        /// Decodes text written as 4-digit hex groups, one UTF-16 character per group, which is the
        /// hex form AT commands use for UCS2 text. "00410042" gives "AB". Input that is null or
        /// shorter than 4 characters gives false with an empty message.
        /// </summary>
        private Boolean convertMessage(String _data, out String _message)
            {
            _message = String.Empty;
            if (_data != null)
                {
                Int32 _length = _data.Length;

                if (_length >= 4)
                    {
                    // The bound i < _length - 3 keeps i + 3 in range. Leftover characters beyond a
                    // multiple of four are ignored: for length 6, only i = 0 runs, so the last two
                    // digits are dropped.
                    for (Int32 i = 0; i < _length - 3; i += 4)
                        {
                        Int32 _code = 0;
                        char[] _value = new char[] { _data[i], _data[i + 1], _data[i + 2], _data[i + 3] };

                        try
                            {
                            _code = Convert.ToInt32(new string(_value), 16);
                            }
                        catch
                            {
                            // On a group that is not hex, false is returned while _message may
                            // already hold earlier characters. Both callers replace it with the
                            // raw text.
                            return false;
                            }

                        // Four hex digits are at most 0xFFFF, so the cast to char cannot overflow.
                        _message += (char)_code;
                        }
                    return true;
                    }
                }

            return false;
            }
        #endregion
        }
    }
