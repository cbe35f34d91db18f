/*
 * Queries the device with AT commands and parses each reply into fields of the shared
 * _deviceParametrStruct, and also holds two worker-thread routines that reset the device's
 * settings. Each getter sends one command through send and accepts the reply only when send
 * returns true and the status element _inMessage[1] is "OK" or "0". It then scans the body
 * _inMessage[0], usually from its end, for a marker such as ':', ',' or a double quote, and stores
 * the parsed value under lockSettingsDevice before returning true. The reset routines pass every
 * control change and message box to the form through BeginInvoke, waiting up to TimeAsyncResult
 * for each, and signal _resetSettingsThreadClose when they finish. Several getters read a
 * character at a fixed offset after the marker, so they depend on exactly one space after the
 * colon and on single-digit values.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Net.NetworkInformation;


namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Функция работы программного потока сброса к настройкам производителя
        /// </summary>
        void ATZThread()
        {
            // The event is cleared first, so anything waiting on _resetSettingsThreadClose blocks
            // until the Set at the very end of this method, after panel6 has been restored.
            _resetSettingsThreadClose.Reset();

            IAsyncResult _asyncResult;
            // All UI work goes through BeginInvoke on the form, because this routine runs on a
            // worker thread. Each wait is bounded by TimeAsyncResult, so the worker carries on
            // even if the form has not processed the call by then. Here all six page flags are set
            // to 0 and panel6 gets 0 next; both are set back further down.
            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 0, 0, 0, 0, 0, 0);
            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PanelEnabled_Delegate(panelEnabledInterface), panel6, 0);
            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            String[] _inMessage;

            // Unlike the getters, the reset routines pass 1 as the fourth argument to send. The
            // reply is examined only when send returns true. If it returns false, no message is
            // shown and control goes straight to restoring panel6.
            if (send("ATZ0", 1, 10, 1, out _inMessage))
            {
                // Both "OK" and "0" count as success. AT() records these two forms as ATV = 1 and
                // ATV = 0, so the check works in either result-code mode.
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // The settings list is re-read after the reset, so that the info view shows
                    // what the device now holds. The success message appears only after
                    // deviceInfoOutInterface has been queued and waited for.
                    if (refreshSettings() == true)
                    {
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Настройки сброшены в значения по умолчанию", "Внимание", MessageBoxButtons.OK);
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        // WaitOne with TimeSpan.Zero only polls _threadExit and returns at once.
                        // When the event is already set, the refresh failure gets no info update
                        // and no error box. When it is not set, the user is told to repeat the
                        // operation.
                        if (_threadExit.WaitOne(TimeSpan.Zero) == false)
                        {
                            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "При обновлении списка настроек произошла ошибка, повторите операцию", "Ошибка", MessageBoxButtons.OK);
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        }
                    }

                    // CMGF is copied under lockSettingsDevice, so the choice below uses one
                    // consistent value even while other code updates the settings struct.
                    Int32 _CMGF;
                    lock (lockSettingsDevice)
                    {
                        _CMGF = _deviceParametrStruct.CMGF;
                    }

                    // Only CMGF == 1 sets the third page flag to 1. Any other value, for example
                    // 0, leaves that flag at 0 while the other five are set to 1.
                    if (_CMGF == 1)
                    {
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 1, 1, 1, 1, 1, 1);
                    }
                    else
                    {
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 1, 1, 0, 1, 1, 1);
                    }
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }
                else
                {
                    // Reached when send succeeded but the status was neither "OK" nor "0". The
                    // page flags keep the zeros set at the start of this method.
                    _asyncResult = Form1.SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }
            }

            // This runs on every path, whether send failed or succeeded. The event is set only
            // after the panel6 call has been waited for, so waiters resume after the restore was
            // requested.
            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PanelEnabled_Delegate(panelEnabledInterface), panel6, 1);
            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _resetSettingsThreadClose.Set();
        }

        /// <summary>
        /// Функция работы программного потока сброса к заводским настройкам
        /// </summary>
        void ATandFThread()
        {
            // Same sequence as ATZThread, including the bounded waits, the CMGF-dependent page
            // flags and the final Set of _resetSettingsThreadClose. Only the command AT&F0 and the
            // success message differ.
            _resetSettingsThreadClose.Reset();

            IAsyncResult _asyncResult;
            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 0, 0, 0, 0, 0, 0);
            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PanelEnabled_Delegate(panelEnabledInterface), panel6, 0);
            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            String[] _inMessage;
            // As in ATZThread, a false result from send skips every message and only restores
            // panel6 before the event is set.
            if (send("AT&F0", 1, 10, 1, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // On success the settings are re-read, the info view is refreshed, and the
                    // factory-reset message is shown.
                    if (refreshSettings() == true)
                    {
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Настройки сброшены до заводских значений", "Внимание", MessageBoxButtons.OK);
                        _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                    else
                    {
                        // The error for a failed refresh is shown only while _threadExit is not
                        // set, because the zero-timeout WaitOne merely polls it.
                        if (_threadExit.WaitOne(TimeSpan.Zero) == false)
                        {
                            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "При обновлении списка настроек произошла ошибка, повторите операцию", "Ошибка", MessageBoxButtons.OK);
                            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        }
                    }

                    // CMGF is read under the lock to decide whether the third page flag is set to
                    // 1.
                    Int32 _CMGF;
                    lock (lockSettingsDevice)
                    {
                        _CMGF = _deviceParametrStruct.CMGF;
                    }

                    if (_CMGF == 1)
                    {
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 1, 1, 1, 1, 1, 1);
                    }
                    else
                    {
                        _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 1, 1, 0, 1, 1, 1);
                    }
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }
                else
                {
                    // The device answered, but with a status other than "OK" or "0".
                    _asyncResult = Form1.SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Ошибка выполнения операции", "Ошибка", MessageBoxButtons.OK);
                    _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                }
            }

            // panel6 is restored and the event is signalled on every path, in that order.
            _asyncResult = Form1.SelfRefForm1.BeginInvoke(new PanelEnabled_Delegate(panelEnabledInterface), panel6, 1);
            _asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _resetSettingsThreadClose.Set();
        }

        /// <summary>
        /// Функция проверки последовательного порта на наличие устройства
        /// </summary>
        /// <returns>Если устройства нет, функция вернет значение "false", если же устройство есть - "true".</returns>
        Boolean AT()
        {
            // -4 marks both fields as undetermined. They keep that value when send fails or when
            // the status is neither "OK" nor "0". These two writes are made before the lock is
            // taken.
            _deviceParametrStruct.ATV = -4;
            _deviceParametrStruct.ATE = -4;

            String[] _inMessage;
            // This probe uses 5 as the second argument to send, where most getters use 3.
            if (send("AT", 5, 10, 1, out _inMessage))
            {
                lock (lockSettingsDevice)
                {
                    // A text "OK" status is recorded as ATV = 1, and the numeric "0" status in the
                    // branch below as ATV = 0. Both branches return true, so either form counts as
                    // a device being present.
                    if (_inMessage[1] == "OK")
                    {
                        _deviceParametrStruct.ATV = 1;
                        // If the reply body contains the command text "AT", the device has echoed
                        // the command, so ATE becomes 1. Otherwise ATE becomes 0.
                        if (findInString(_inMessage[0], "AT"))
                        {
                            _deviceParametrStruct.ATE = 1;
                        }
                        else
                        {
                            _deviceParametrStruct.ATE = 0;
                        }
                        return true;
                    }
                    else
                    {
                        // A numeric status other than "0", or any other text, falls through to
                        // return false, with ATV and ATE still at -4.
                        if (_inMessage[1] == "0")
                        {
                            _deviceParametrStruct.ATV = 0;
                            if (findInString(_inMessage[0], "AT"))
                            {
                                _deviceParametrStruct.ATE = 1;
                            }
                            else
                            {
                                _deviceParametrStruct.ATE = 0;
                            }
                            return true;
                        }
                    }
                }
            }
            // Reached when send fails or the status is unrecognised.
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения серийного номера устройства
        /// </summary>
        Boolean getGSN()
        {
            String[] _inMessage;
            String _GSN = String.Empty;
            // The fourth send argument is 0 here, as in every getter except AT() and getCPIN.
            if (send("AT+GSN", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // The scan starts at Length - 5, so the last four characters are never taken
                    // as the end of the number. It stops before index 0. A body shorter than six
                    // characters skips the loop and returns false. Example: in "ab 4711 xyz" the
                    // scan starts at index 6 ('1'). The inner walk steps back over '1', '7' and
                    // '4' to the space at index 2, and copies indices 3..6, giving "4711".
                    for (Int32 i = _inMessage[0].Length - 5; i > 0; i--)
                    {
                        // Character codes 48 through 57 are '0' through '9'. The first digit met
                        // from the end marks the last character of the serial number.
                        if (_inMessage[0][i] >= 48 && _inMessage[0][i] <= 57)
                        {
                            // The walk goes back from that digit to the first non-digit. The run
                            // between that non-digit and i is the stored value.
                            for (Int32 j = i; j >= 0; j--)
                            {
                                if (_inMessage[0][j] < 48 || _inMessage[0][j] > 57)
                                {
                                    // Copies j + 1 through i, which is the whole digit run without
                                    // the non-digit that ended it.
                                    for (Int32 u = j + 1; u < i + 1; u++)
                                    {
                                        _GSN += _inMessage[0][u];
                                    }
                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.IMEI = _GSN;
                                    }
                                    return true;
                                }
                                else
                                {
                                    // Handles a digit run that reaches the start of the body. With
                                    // no non-digit before it, indices 0 through i are copied. This
                                    // check cannot fire on the first inner step, because i is
                                    // always greater than 0.
                                    if (_inMessage[0][j] >= 48 && _inMessage[0][j] <= 57 && j == 0)
                                    {
                                        for (Int32 u = 0; u < i + 1; u++)
                                        {
                                            _GSN += _inMessage[0][u];
                                        }
                                        lock (lockSettingsDevice)
                                        {
                                            _deviceParametrStruct.IMEI = _GSN;
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns false without touching IMEI when send fails, the status is not accepted, or
            // no digit is found in the scanned range.
            return false;
        }

        /// <summary>
        /// Функция идентификации номера модуля и сохранения данных
        /// </summary>
        Boolean getGMM()
        {
            String[] _inMessage;
            String _GMM = String.Empty;
            // The reply is parsed like getGSN's, except that the token is the last run of
            // characters other than line feed (10) or carriage return (13). That run is the text
            // of the last line before the skipped tail.
            if (send("AT+GMM", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // Example: for the body "\r\nM1\r\n\r\nOK" (length 10) the scan starts at
                    // index 5 and steps over '\n' and '\r' to '1' at index 3. The inner walk stops
                    // at '\n' at index 1, and indices 2..3, "M1", are stored in IdModule.
                    for (Int32 i = _inMessage[0].Length - 5; i > 0; i--)
                    {
                        if (_inMessage[0][i] != 10 && _inMessage[0][i] != 13)
                        {
                            for (Int32 j = i; j >= 0; j--)
                            {
                                if (_inMessage[0][j] == 10 || _inMessage[0][j] == 13)
                                {
                                    for (Int32 u = j + 1; u < i + 1; u++)
                                    {
                                        _GMM += _inMessage[0][u];
                                    }
                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.IdModule = _GMM;
                                    }
                                    return true;
                                }
                                else
                                {
                                    // If the line runs back to index 0 with no line break before
                                    // it, indices 0 through i are copied.
                                    if (_inMessage[0][j] != 10 && _inMessage[0][j] != 13 && j == 0)
                                    {
                                        for (Int32 u = 0; u < i + 1; u++)
                                        {
                                            _GMM += _inMessage[0][u];
                                        }
                                        lock (lockSettingsDevice)
                                        {
                                            _deviceParametrStruct.IdModule = _GMM;
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // IdModule is left unchanged on every failure path.
            return false;
        }

        /// <summary>
        /// Функция вывода и сохранения версии прошивки модуля
        /// </summary>
        Boolean getGMR()
        {
            String _GMR = String.Empty;
            String[] _inMessage;
            // Revision is taken as everything after the last colon found at or before Length - 5,
            // up to the next line break.
            if (send("AT+GMR", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // Example: in "Rev:AB12\r\nOK" (length 12) the scan starts at index 7 and
                    // finds ':' at index 3. Indices 4..7 are copied until '\r' at index 8, giving
                    // "AB12". A space right after the colon would be copied too.
                    for (Int32 i = _inMessage[0].Length - 5; i >= 0; i--)
                    {
                        if (_inMessage[0][i] == ':')
                        {
                            // If no CR or LF follows the colon, this loop ends without storing
                            // anything and the outer scan goes on looking for an earlier colon.
                            for (Int32 j = i + 1; j < _inMessage[0].Length; j++)
                            {
                                if (_inMessage[0][j] != '\n' && _inMessage[0][j] != '\r')
                                {
                                    _GMR += _inMessage[0][j];
                                }
                                else
                                {
                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.Revision = _GMR;
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения статуса регистрации устройства в сети
        /// </summary>
        Boolean getCREG(out Int32 _status)
        {
            // The out value and both stored fields start at -4, so a failed query leaves the
            // undetermined marker rather than an old reading.
            _status = -4;
            lock (lockSettingsDevice)
            {
                _deviceParametrStruct.CREGMode = -4;
                _deviceParametrStruct.CREGStat = -4;
            }

            String[] _inMessage;
            if (send("AT+CREG?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // The last colon in the body is used. The mode digit is expected two
                    // characters after it and the status digit four characters after it. Example:
                    // "+CREG: 0,1" has ':' at index 5, so index 7 gives mode 0 and index 9 gives
                    // status 1.
                    for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                    {
                        if (_inMessage[0][i] == ':')
                        {
                            // The catch handles a non-digit at either offset as well as a colon
                            // too close to the end of the body. Both return false. Each field
                            // holds a single digit, so a two-digit value would be cut short or
                            // rejected.
                            try
                            {
                                lock (lockSettingsDevice)
                                {
                                    _deviceParametrStruct.CREGMode = Int32.Parse(_inMessage[0][i + 2].ToString());
                                    _deviceParametrStruct.CREGStat = Int32.Parse(_inMessage[0][i + 4].ToString());
                                }
                                // The caller gets the same status digit that was stored in
                                // CREGStat.
                                _status = Int32.Parse(_inMessage[0][i + 4].ToString());
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения напряжения питания
        /// </summary>
        Boolean getCBC(out Single _voltage)
        {
            // The whole exchange, including send, runs while lockSettingsDevice is held. The
            // nested lock on the same object below re-enters the monitor that this thread already
            // owns.
            lock (lockSettingsDevice)
            {
                _voltage = 0.0f;
                String[] _inMessage;
                if (send("AT+CBC", 3, 10, 0, out _inMessage))
                {
                    if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                    {
                        // The last comma in the body introduces the value. Exactly the four
                        // characters after it are read.
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == ',')
                            {
                                // Example: "+CBC: 0,85,4012" yields "4012". That parses to 4012,
                                // and dividing by 1000 stores and returns 4.012.
                                Char[] _volt = new Char[4];
                                for (Int32 j = i + 1; j < 5 + i; j++)
                                {
                                    _volt[j - i - 1] = _inMessage[0][j];
                                }
                                try
                                {
                                    Single _v = Single.Parse(new String(_volt));

                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.CBC = _v / 1000.0f;
                                    }

                                    _voltage = _v / 1000.0f;
                                    return true;
                                }
                                catch
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Функция чтения и сохранения уровня принимаемого сигнала от сети GSM для модуля в данный момент
        /// </summary>
        Boolean getCSQ(out Int32 _level)
        {
            // As in getCBC, lockSettingsDevice is held for the whole exchange, and the inner locks
            // re-enter it.
            lock (lockSettingsDevice)
            {
                _level = 0;

                String[] _inMessage;
                if (send("AT+CSQ", 3, 10, 0, out _inMessage))
                {
                    if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                    {
                        // The value is the number just before the last comma, read as two digits
                        // when both characters before the comma are digits, otherwise as one.
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == ',')
                            {
                                // Example: "+CSQ: 23,0" has two digits before the last comma, so
                                // 23 is stored and returned. "+CSQ: 7,0" has a space at i - 2, so
                                // the single-digit branch below yields 7.
                                if (_inMessage[0][i - 1] >= 48 && _inMessage[0][i - 1] <= 57 && _inMessage[0][i - 2] >= 48 && _inMessage[0][i - 2] <= 57)
                                {

                                    Char[] _level_char = new Char[2];
                                    _level_char[0] = _inMessage[0][i - 2];
                                    _level_char[1] = _inMessage[0][i - 1];
                                    try
                                    {
                                        lock (lockSettingsDevice)
                                        {
                                            _deviceParametrStruct.CSQ = Int32.Parse(new String(_level_char));
                                        }
                                        _level = Int32.Parse(new String(_level_char));
                                        return true;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    // One digit directly before the comma is parsed on its own.
                                    if (_inMessage[0][i - 1] >= 48 && _inMessage[0][i - 1] <= 57)
                                    {
                                        try
                                        {
                                            lock (lockSettingsDevice)
                                            {
                                                _deviceParametrStruct.CSQ = Int32.Parse(_inMessage[0][i - 1].ToString());
                                            }
                                            _level = Int32.Parse(_inMessage[0][i - 1].ToString());
                                            return true;
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // With no digit directly before the comma, the method
                                        // gives up at once instead of looking for an earlier
                                        // comma.
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached when send fails, the status is not accepted, or no comma is found.
                // _level stays 0.
                return false;
            }
        }

        /// <summary>
        /// Функция чтения и сохранения статуса SIM-карты
        /// </summary>
        Boolean getCPIN(out String _status)
        {
            // An empty _status means no recognised SIM state was found in an accepted reply.
            _status = String.Empty;

            String[] _inMessage;
            if (send("AT+CPIN?", 3, 10, 1, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // Any text containing "SIM PIN2" also contains "SIM PIN", and the same holds
                    // for "SIM PUK2" and "SIM PUK". So each longer pattern is tested before its
                    // shorter one, or the 2 variants would never be reported.
                    if (findInString(_inMessage[0], "SIM PIN2"))
                    {
                        _status = "PIN2";
                    }
                    else
                    {
                        if (findInString(_inMessage[0], "SIM PIN"))
                        {
                            _status = "PIN";
                        }
                        else
                        {
                            if (findInString(_inMessage[0], "SIM PUK2"))
                            {
                                _status = "PUK2";
                            }
                            else
                            {
                                if (findInString(_inMessage[0], "SIM PUK"))
                                {
                                    _status = "PUK";
                                }
                                else
                                {
                                    // If none of the patterns match, _status stays empty while the
                                    // method still returns true.
                                    if (findInString(_inMessage[0], "READY"))
                                    {
                                        _status = "READY";
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A reply with any other status is reported as "ERROR" rather than as a failed
                    // call.
                    _status = "ERROR";
                }
                // True only means that send succeeded. Callers must read _status to learn the SIM
                // state.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения формата сообщения об ошибки связанных с GSM модулем
        /// </summary>
        Boolean getCMEE()
        {
            String[] _inMessage;
            if (send("AT+CMEE?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // The last colon in the body is used, and the single digit two characters
                    // after it, past ": ", is stored in CMEE. Example: "+CMEE: 1" stores 1.
                    for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                    {
                        if (_inMessage[0][i] == ':')
                        {
                            try
                            {
                                lock (lockSettingsDevice)
                                {
                                    _deviceParametrStruct.CMEE = Int32.Parse(_inMessage[0][i + 2].ToString());
                                }
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Функция чтения и сохранения количества звонков, когда устройство автоматически принимает входящий вызов
        /// </summary>
        Boolean getATS0()
        {
            String[] _inMessage;
            String _ATS0 = String.Empty;
            if (send("ATS0?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // This is the same last-digit-run extraction as getGSN, but the scan starts at
                    // Length - 3, skipping only the last two characters, and it includes index 0.
                    // Example: in "x 005\r\n" (length 7) the scan starts at '5' at index 4 and
                    // walks back to the space at index 1. "005" is copied and parsed as 5.
                    for (Int32 i = _inMessage[0].Length - 3; i >= 0; i--)
                    {
                        if (_inMessage[0][i] >= 48 && _inMessage[0][i] <= 57)
                        {
                            for (Int32 j = i; j >= 0; j--)
                            {
                                if (_inMessage[0][j] < 48 || _inMessage[0][j] > 57)
                                {
                                    for (Int32 u = j + 1; u < i + 1; u++)
                                    {
                                        _ATS0 += _inMessage[0][u];
                                    }
                                    // The digit run is parsed under the lock. A run too long for
                                    // Int32 throws, and the catch returns false with ATS0
                                    // unchanged.
                                    lock (lockSettingsDevice)
                                    {
                                        try
                                        {
                                            _deviceParametrStruct.ATS0 = Int32.Parse(_ATS0);
                                            return true;
                                        }
                                        catch
                                        {
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    // A digit run that starts at index 0 is copied from 0 through
                                    // i, which covers a body made of a single digit such as "7".
                                    if (_inMessage[0][j] >= 48 && _inMessage[0][j] <= 57 && j == 0)
                                    {
                                        for (Int32 u = 0; u < i + 1; u++)
                                        {
                                            _ATS0 += _inMessage[0][u];
                                        }
                                        lock (lockSettingsDevice)
                                        {
                                            try
                                            {
                                                _deviceParametrStruct.ATS0 = Int32.Parse(_ATS0);
                                                return true;
                                            }
                                            catch
                                            {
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

            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения режима определения номера входящего вызова
        /// </summary>
        Boolean getCLIP()
        {
            String[] _inMessage;
            // This query passes 5 and 100 as the second and third arguments to send, where most
            // getters pass 3 and 10.
            if (send("AT+CLIP?", 5, 100, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // The digit directly before the last comma is stored. Example: "+CLIP: 1,1"
                    // has its last comma between the two fields, so the first field, 1, goes into
                    // CLIP.
                    for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                    {
                        if (_inMessage[0][i] == ',')
                        {
                            try
                            {
                                lock (lockSettingsDevice)
                                {
                                    _deviceParametrStruct.CLIP = Int32.Parse(_inMessage[0][i - 1].ToString());
                                }
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения выбранного оператора мобильной связи и формата
        /// </summary>
        Boolean getCOPS()
        {
            String[] _inMessage;
            String _COPS = String.Empty;
            // The reply must contain "+COPS:". The text between the last pair of double quotes is
            // stored.
            if (send("AT+COPS?", 5, 50, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    if (findInString(_inMessage[0], "+COPS:"))
                    {
                        // Example: "+COPS: 0,0,\"NAME\"" finds the closing quote first, walks back
                        // to the opening one, and stores NAME. Empty quotes store an empty string
                        // and still return true. A body with a single quote never finds a pair and
                        // returns false.
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == '"')
                            {
                                for (Int32 j = i - 1; j >= 0; j--)
                                {
                                    if (_inMessage[0][j] == '"')
                                    {
                                        for (Int32 u = j + 1; u < i; u++)
                                        {
                                            _COPS += _inMessage[0][u];
                                        }
                                        lock (lockSettingsDevice)
                                        {
                                            _deviceParametrStruct.COPS = _COPS;
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения формата сообщения SMS
        /// </summary>
        Boolean getCMGF()
        {
            String[] _inMessage;
            if (send("AT+CMGF?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // CMGF is taken as the single digit two characters after the last colon, so
                    // "+CMGF: 1" stores 1. The reset routines use this value to decide whether the
                    // third page flag is set to 1.
                    if (findInString(_inMessage[0], "+CMGF:"))
                    {
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == ':')
                            {
                                try
                                {
                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.CMGF = Int32.Parse(_inMessage[0][i + 2].ToString());
                                    }
                                    return true;
                                }
                                catch
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения текущего сложившегося знакового набора Терминального Оборудования
        /// </summary>
        Boolean getCSCS()
        {
            String[] _inMessage;
            String _CSCS = String.Empty;
            if (send("AT+CSCS?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // Parsed the same way as getCOPS: the text between the last pair of double
                    // quotes after "+CSCS:" is stored, and empty quotes give an empty string.
                    if (findInString(_inMessage[0], "+CSCS:"))
                    {
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == '"')
                            {
                                for (Int32 j = i - 1; j >= 0; j--)
                                {
                                    if (_inMessage[0][j] == '"')
                                    {
                                        for (Int32 u = j + 1; u < i; u++)
                                        {
                                            _CSCS += _inMessage[0][u];
                                        }
                                        lock (lockSettingsDevice)
                                        {
                                            _deviceParametrStruct.CSCS = _CSCS;
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения статуса GSM модуля
        /// </summary>
        Boolean getGSMBUSY()
        {
            String[] _inMessage;
            if (send("AT+GSMBUSY?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // GSMBUSY is read as the single digit two characters after the last colon,
                    // once the "+GSMBUSY:" prefix has been found in the body.
                    if (findInString(_inMessage[0], "+GSMBUSY:"))
                    {
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == ':')
                            {
                                try
                                {
                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.GSMBUSY = Int32.Parse(_inMessage[0][i + 2].ToString());
                                    }
                                    return true;
                                }
                                catch
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения режима Сell Broadcast
        /// </summary>
        Boolean getCSCB()
        {
            String[] _inMessage;
            if (send("AT+CSCB?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // CSCB is read the same way. Only the first digit after ": " is kept, so any
                    // further fields in the reply are ignored.
                    if (findInString(_inMessage[0], "+CSCB:"))
                    {
                        for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                        {
                            if (_inMessage[0][i] == ':')
                            {
                                try
                                {
                                    lock (lockSettingsDevice)
                                    {
                                        _deviceParametrStruct.CSCB = Int32.Parse(_inMessage[0][i + 2].ToString());
                                    }
                                    return true;
                                }
                                catch
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Функция чтения и сохранения скорости передачи данных
        /// </summary>
        Boolean getIPR()
        {
            String[] _inMessage;
            if (send("AT+IPR?", 3, 10, 0, out _inMessage))
            {
                if (_inMessage[1] == "OK" || _inMessage[1] == "0")
                {
                    // Unlike the single-digit getters, the value here runs from two characters
                    // after the last colon up to the first CR or LF, so it can be any length.
                    // Example: "+IPR: 115200\r\n" copies "115200" and stores 115200.
                    for (Int32 i = _inMessage[0].Length - 1; i >= 0; i--)
                    {
                        if (_inMessage[0][i] == ':')
                        {
                            for (Int32 j = i + 2; j < _inMessage[0].Length; j++)
                            {
                                // If no CR or LF follows the colon, nothing is stored and the
                                // outer scan continues with earlier colons.
                                if (_inMessage[0][j] == '\n' || _inMessage[0][j] == '\r')
                                {
                                    // If the line break comes directly at i + 2, the array is
                                    // empty. Int32.Parse then throws, and the method returns
                                    // false.
                                    Char[] _IPR = new Char[(j - (i + 2))];
                                    for (Int32 u = 0; u < _IPR.Length; u++)
                                    {
                                        _IPR[u] = _inMessage[0][i + 2 + u];
                                    }
                                    try
                                    {
                                        lock (lockSettingsDevice)
                                        {
                                            _deviceParametrStruct.IPR = Int32.Parse(new String(_IPR));
                                        }
                                        return true;
                                    }
                                    catch
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // IPR is left unchanged whenever no complete value is found.
            return false;
        }

    }
}
