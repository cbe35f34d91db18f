/*
 * Reads the modem's clock and applies single modem settings by sending AT commands through send
 * and checking the result line it returns. Each setter has the object-parameter signature of a
 * thread start routine and holds lockSettingsDevice for its whole exchange, so only one exchange
 * runs at a time. The fixed order is: send the command, accept "OK" or "0", copy the value into
 * _deviceParametrStruct, then refresh the form on its UI thread. _setSettingsThreadClose is reset
 * on entry and set again on the normal way out. The clock, auto-answer and baud-rate setters do
 * extra work: colour feedback, and for the baud rate a port change and a follow-up check.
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
        #region --Комманды получения настроек из модема

        #region Получение команды АТ+CCLK
        /// <summary>
        /// Queries the modem clock and parses the quoted reply into the CCLK fields of
        /// _deviceParametrStruct. Returns true only when all seven parts were parsed.
        /// </summary>
        private bool getCCLK()
        {
            string[] response;
            // The last argument to send is 0 here, while every setter below passes 1. response[0]
            // is read as the data line and response[1] as the result code.
            if (send("AT+CCLK?", 3, 10, 0, out response))
            {
                // "0" is the numeric form of OK that a modem sends after ATV0, so both result
                // styles are accepted.
                if (response[1] == "OK" || response[1] == "0")
                {
                    if (findInString(response[0], "+CCLK:"))
                    {
                        // Scans backward from the end for 'K' (0x4B), which finds the last 'K' on
                        // the line, normally the one that ends the "+CCLK" tag.
                        for (int i = response[0].Length - 1; i >= 0; i--)
                        {
                            if (response[0][i] == 0x4B)
                            {
                                // From that 'K', walks forward to the first double quote (0x22),
                                // which opens the time value. If no quote follows, the outer loop
                                // goes on looking for an earlier 'K'.
                                for (int j = i+1; j < response[0].Length; j++)
                                {
                                    if (response[0][j] == 0x22)
                                    {
                                        // Only the field writes are taken under the lock. The
                                        // modem exchange above runs without it.
                                        lock (lockSettingsDevice)
                                        {
                                            try
                                            {
                                                // The value is read at fixed offsets from the
                                                // opening quote, in the layout YY/MM/DD,hh:mm:ss
                                                // followed by a signed zone. Offsets j+1 and j+2
                                                // hold the year, j+4 and j+5 the month, and so on,
                                                // skipping each separator.
                                                char[] datatext = new char[2];
                                                datatext[0] = response[0][j+1];
                                                datatext[1] = response[0][j+2];
                                                // Each part is two characters passed to int.Parse,
                                                // so "07" becomes 7.
                                                _deviceParametrStruct.CCLKYear = 
                                                    int.Parse(new string(datatext));
                                                
                                                datatext[0] = response[0][j+4];
                                                datatext[1] = response[0][j+5];
                                                _deviceParametrStruct.CCLKMonts =
                                                    int.Parse(new string(datatext));
                                                
                                                datatext[0] = response[0][j+7];
                                                datatext[1] = response[0][j+8];
                                                _deviceParametrStruct.CCLKDay =
                                                    int.Parse(new string(datatext));
                                                
                                                datatext[0] = response[0][j+10];
                                                datatext[1] = response[0][j+11];
                                                _deviceParametrStruct.CCLKHour =
                                                    int.Parse(new string(datatext));
                                                
                                                datatext[0] = response[0][j+13];
                                                datatext[1] = response[0][j+14];
                                                _deviceParametrStruct.CCLKMinute =
                                                    int.Parse(new string(datatext));

                                                datatext[0] = response[0][j+16];
                                                datatext[1] = response[0][j+17];
                                                _deviceParametrStruct.CCLKSecond =
                                                    int.Parse(new string(datatext));

                                                // The zone is three characters, sign included: "+03"
                                                // parses to 3 and "-04" to -4. It starts right after
                                                // the seconds, at j+18, with no separator.
                                                char[] datatext3 = new char[3];
                                                datatext3[0] = response[0][j + 18];
                                                datatext3[1] = response[0][j + 19];
                                                datatext3[2] = response[0][j + 20];
                                                _deviceParametrStruct.CCLKTimeZone =
                                                    int.Parse(new string(datatext3));
                                                return true;
                                            }
                                            catch
                                            {
                                                // A line too short for these offsets throws
                                                // IndexOutOfRangeException, and a non-digit throws
                                                // FormatException. Either gives false, but fields
                                                // already assigned before the failing part keep
                                                // their new values.
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when send fails, the result is not OK, the tag is missing, or no 'K' is
            // followed by a quote.
            return false;
        }
        #endregion
        #endregion
        #region --Методы установки команд
        #region --Бекграунд методы команд без входного контроля
        #region --Методы установки команд без входного контроля
        #region метод "ATE1"
        /// <summary>
        /// Sets command echo with ATE plus the given number. The remaining setters repeat this
        /// shape with a different command and a different target field.
        /// </summary>
        private void setATEThread(object _obj)
        {
            // Holding the lock across send, the field write and the UI wait keeps a second setter
            // from interleaving its command with this one on the port.
            lock (lockSettingsDevice)
            {
                // Reset before any work and Set at the end, so the event stays unsignalled for the
                // whole exchange.
                _setSettingsThreadClose.Reset();
                // Unboxing needs a boxed int. Any other argument throws InvalidCastException
                // before anything is sent.
                int ateValue = (int)_obj;
                string[] response;
                // For example, 1 sends "ATE1".
                if (send("ATE" + ateValue.ToString(), 3, 10, 1, out response))
                {
                    // The field is updated only after the modem confirms, so _deviceParametrStruct
                    // reflects what the modem accepted.
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.ATE = ateValue;
                    
                        // The refresh is marshalled to the form's UI thread. The worker waits up
                        // to TimeAsyncResult for it, then continues either way, still holding the
                        // lock.
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }else
                    {
                        // An error answer shows a message box. When send itself returns false,
                        // nothing is shown and the method only signals the event.
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "ATV1"
        /// <summary>
        /// Sets the result-code format with ATV. After ATV0 the modem answers with digits, which
        /// the "0" comparison in every method covers.
        /// </summary>
        private void setATVThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int atvValue = (int)_obj;
                string[] response;
                if (send("ATV" + atvValue.ToString(), 3, 10, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.ATV = atvValue;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CMEE=1"
        /// <summary>
        /// Sends AT+CMEE with the number given and stores it in CMEE on success, in the same order
        /// as the echo setter.
        /// </summary>
        private void setCMEEThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int cmee = (int)_obj;
                string[] response;
                if (send("AT+CMEE=" + cmee.ToString(), 3, 10, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.CMEE = cmee;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CREG=1"
        /// <summary>
        /// Sends AT+CREG with the number given and stores it in CREGMode on success.
        /// </summary>
        private void setCREGThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int cregValue = (int)_obj;
                string[] response;
                if (send("AT+CREG=" + cregValue.ToString(), 3, 10, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.CREGMode = cregValue;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CLIP=1"
        /// <summary>
        /// Sends AT+CLIP with the number given. It passes 5 and 50 to send, where the other setters
        /// pass 3 and 10 or 20.
        /// </summary>
        private void setCLIPThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int clip = (int)_obj;
                string[] response;
                if (send("AT+CLIP=" + clip.ToString(), 5, 50, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.CLIP = clip;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+GSMBUSY=0"
        /// <summary>
        /// Sends AT+GSMBUSY with the number given and stores it in GSMBUSY on success. It passes 20
        /// rather than 10 to send.
        /// </summary>
        private void setGSMBUSYThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int gsmbusy = (int)_obj;
                string[] response;
                if (send("AT+GSMBUSY=" + gsmbusy.ToString(), 3, 20, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.GSMBUSY = gsmbusy;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CSCB=0"
        /// <summary>
        /// Sends AT+CSCB with the number given and stores it in CSCB on success. It passes 20
        /// rather than 10 to send.
        /// </summary>
        private void setCSCBThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int cscb = (int)_obj;
                string[] response;
                if (send("AT+CSCB=" + cscb.ToString(), 3, 20, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.CSCB = cscb;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CMGF=0"
        /// <summary>
        /// Sends AT+CMGF, the message format, where 1 selects text mode and 0 PDU mode. On success
        /// it also changes label33 besides refreshing the form.
        /// </summary>
        private void setCMGFThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int cmgf = (int)_obj;
                string[] response;
                if (send("AT+CMGF=" + cmgf.ToString(), 3, 10, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.CMGF = cmgf;
                        IAsyncResult ar;
                        // Only 1 passes 1 to labelEnabledInterface. Any other accepted value, not
                        // just 0, passes 0.
                        if(cmgf == 1) ar = SelfRefForm1.BeginInvoke(new LabelEnabled_Delegate(labelEnabledInterface), label33, 1);
                        else ar = SelfRefForm1.BeginInvoke(new LabelEnabled_Delegate(labelEnabledInterface), label33, 0);
                        // The label update is awaited before the refresh is queued, so the two UI
                        // calls run one after the other.
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CSCS"
        /// <summary>
        /// Sets the character set. Unlike the other setters, the argument is a string.
        /// </summary>
        private void setCSCSThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                string cscs = (string)_obj;
                string[] response;
                // The name is wrapped in double quotes, so "GSM" sends AT+CSCS="GSM".
                if (send("AT+CSCS=\"" + cscs + "\"", 3, 10, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.CSCS = cscs;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+CCLK"

        /// <summary>
        /// Sets the modem clock from the value passed in, then starts a short colour indication of
        /// the outcome.
        /// </summary>
        private void setCCLKThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();

                // The colour thread is created up front but started on exactly one path, success
                // or error. Being a background thread, it does not keep the process alive.
                Thread backcolorThread = new Thread(new ParameterizedThreadStart(setCCLKBackColorThread));
                backcolorThread.IsBackground = true;
                SetCCLKBackColorStruct backcolorStruct = new SetCCLKBackColorStruct();
                backcolorStruct.DefaultColor = _interfaceParametrStruct.DefaultColor;
                // The new colour is passed together with the default colour and an 800 ms span to
                // setCCLKBackColorThread.
                backcolorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);

                // The argument must be a SetCCLKStruct, or the cast throws before the command is
                // built.
                SetCCLKStruct cclk = (SetCCLKStruct)_obj;
                string str = string.Empty;
                // Each part is formatted with "00", so parts from 0 to 99 give two digits, for
                // example Month 7 → "07". A four-digit year would print all four digits and break
                // the fixed layout that getCCLK reads back. The zone carries its sign: 3 → "+03",
                // -4 → "-04".
                str = "AT+CCLK=\"" + cclk.Year.ToString("00") + @"/" + cclk.Month.ToString("00") + "/" + cclk.Day.ToString("00")
                    + @"," + cclk.Hour.ToString("00") + ":" + cclk.Minute.ToString("00") + ":" + cclk.Second.ToString("00")
                    + cclk.TimeZone.ToString("+00;-00") + "\"";
                string[] response;
                if (send(str, 3, 10, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        // The stored fields take the values that were sent, not values read back
                        // from the modem.
                        _deviceParametrStruct.CCLKDay = cclk.Day;
                        _deviceParametrStruct.CCLKMonts = cclk.Month;
                        _deviceParametrStruct.CCLKYear = cclk.Year;
                        _deviceParametrStruct.CCLKHour = cclk.Hour;
                        _deviceParametrStruct.CCLKMinute = cclk.Minute;
                        _deviceParametrStruct.CCLKSecond = cclk.Second;
                        _deviceParametrStruct.CCLKTimeZone = cclk.TimeZone;
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        backcolorStruct.NewColor = _interfaceParametrStruct.SuccessColor;
                        // The early return skips the error colour below. The event is set before
                        // returning because the shared exit is bypassed.
                        backcolorThread.Start(backcolorStruct);
                        _setSettingsThreadClose.Set();
                        return;
                    }
                    else
                    {
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                // Reached both when send fails and after an error answer, so either way the error
                // colour is shown.
                backcolorStruct.NewColor = _interfaceParametrStruct.ErrorColor;
                backcolorThread.Start(backcolorStruct);
                _setSettingsThreadClose.Set();
            }

        }
        #endregion
        #endregion
        #region --Методы установки команд с входным контролем
        #region метод "ATS0=0"
        /// <summary>
        /// Sets ATS0, the number of rings before the modem answers automatically, and flashes
        /// textBox9 with the result.
        /// </summary>
        private void setATS0Thread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                Thread backcolorThread = new Thread(new ParameterizedThreadStart(textBoxBackColorThread));
                backcolorThread.IsBackground = true;
                TextBoxBackColorStruct backcolorStruct = new TextBoxBackColorStruct();
                // The field that gets the colour is fixed to textBox9, not passed in.
                backcolorStruct.TextBox = textBox9;
                backcolorStruct.DefaultColor = _interfaceParametrStruct.DefaultColor;
                backcolorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);
                // Unboxing needs a boxed int, as in the setters above.
                int ats0Value = (int)_obj;
                string[] response;
                if (send("ATS0=" + ats0Value.ToString(), 3, 10, 1, out response))
                {
                    IAsyncResult ar = null;
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.ATS0 = ats0Value;
                        ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        // Success colour, then an early return that skips the error colour at the
                        // end.
                        backcolorStruct.NewColor = _interfaceParametrStruct.SuccessColor;
                        backcolorThread.Start(backcolorStruct);
                        _setSettingsThreadClose.Set();
                        return;
                    }
                    else
                    {
                        ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                // Reached on send failure or an error answer. The error colour is shown in both
                // cases, and the message box only in the second.
                backcolorStruct.NewColor = _interfaceParametrStruct.ErrorColor;
                backcolorThread.Start(backcolorStruct);
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #region метод "AT+IPR=115200"
        /// <summary>
        /// Changes the modem's serial baud rate, then checks that the link still answers.
        /// </summary>
        private void setIPRThread(object _obj)
        {
            lock (lockSettingsDevice)
            {
                _setSettingsThreadClose.Reset();
                int ipr = (int)_obj;
                string[] response;
                // This send passes 30, more than the 10 or 20 the other setters use.
                if (send("AT+IPR=" + ipr.ToString(), 3, 30, 1, out response))
                {
                    if (response[1] == "OK" || response[1] == "0")
                    {
                        _deviceParametrStruct.IPR = ipr;
                        // The modem answers OK at the old rate and then switches, so the local
                        // port must change to the same rate before the next send, or the following
                        // exchange cannot be read. With the auto rate (0) the modem follows the port,
                        // which keeps its rate.
                        if (ipr != 0)
                        {
                            _comPort.BaudRate = ipr;
                        }
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        // Because the port rate has already changed, AT+START and everything after
                        // it travel at the new rate.
                        if(send("AT+START", 1, 10, 1, out response))
                        {
                        
                            // This box is shown directly from the worker thread, not through
                            // BeginInvoke. The thread, and the lock it holds, wait until the user
                            // closes it.
                            MessageBox.Show(response[1]);
                            // After a two-second pause, AT() is called. If it returns false, the
                            // error box is shown even though the rate change was accepted.
                            Thread.Sleep(TimeSpan.FromSeconds(2));
                            if(!AT())
                            {
                                ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                                    "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            }
                        }else
                        {
                            // AT+START failed to send or read, so the error box is shown. The new
                            // rate stays in both _deviceParametrStruct and the port.
                            ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                                "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        }
                    }
                    else
                    {
                        // An error answer to AT+IPR leaves both the stored value and the port rate
                        // unchanged.
                        IAsyncResult ar = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                            "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                        ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }
                // Every path of this method, success included, ends here.
                _setSettingsThreadClose.Set();
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Standard form disposal: the designer's components container is released only on an
        /// explicit Dispose (disposing is true), never from the finalizer. The base call then
        /// releases the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
