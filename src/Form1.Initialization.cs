/*
 * Brings a serially connected modem into service on worker threads. deviceInitThread checks the
 * link, marks the device connected and, outside terminal mode, starts the statistics thread. It
 * then loops over the SIM state read by getCPIN, asking the user for a code through the form.
 * autorizationThread sends the entered codes as AT+CPIN and reports the outcome by setting one of
 * three events, which deviceInitThread waits on. After a READY SIM or a passed authentication,
 * registrationThread polls getCREG until the modem is registered and then starts
 * getSettingsDeviceThread. Each thread resets its own *ThreadClose event on entry and sets it on
 * every return path, and all form changes go through BeginInvoke on SelfRefForm1.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        // Дескрипторы событий
        ManualResetEvent _threadExit;
        /// <summary>
        /// Each *ThreadClose event is reset by its thread when the thread starts and set when it
        /// finishes, so waiting on one blocks until that thread has ended.
        /// </summary>
        ManualResetEvent _deviceInitThreadClose;
        ManualResetEvent _autorizationThreadClose;
        /// <summary>
        /// Success, fail and error are set only by autorizationThread after the modem answers
        /// AT+CPIN, and deviceInitThread resets all three before each new prompt.
        /// </summary>
        ManualResetEvent _autorizationSuccess;
        /// <summary>
        /// Set when the modem gives any reply other than OK or 0 to the code, which makes
        /// deviceInitThread show a wrong-code message and prompt again.
        /// </summary>
        ManualResetEvent _autorizationFail;
        /// <summary>
        /// Set when send itself fails for AT+CPIN, and deviceInitThread then ends without showing
        /// any message.
        /// </summary>
        ManualResetEvent _autorizationError;
        /// <summary>
        /// Being public, it can be set from outside the form, and when it fires deviceInitThread
        /// leaves its loop and reports the authentication as cancelled.
        /// </summary>
        public ManualResetEvent _autorizationQuit;
        ManualResetEvent _registrationThreadClose;
        ManualResetEvent _getSettingsDeviceThreadClose;
        ManualResetEvent _resetSettingsThreadClose;
        ManualResetEvent _setSettingsThreadClose;
        ManualResetEvent _statisticsThreadClose;
        ManualResetEvent _graphDrawThreadClose;
        ManualResetEvent _waitDrawThreadClose;
        ManualResetEvent _inCallThreadClose;
        ManualResetEvent _inCallTimeThreadClose;
        ManualResetEvent _getPhoneNumberThreadClose;
        ManualResetEvent _outCallThreadClose;
        ManualResetEvent _ussdThreadClose;
        ManualResetEvent _sendSMSThreadClose;
        ManualResetEvent _readSMSThreadClose;
        ManualResetEvent _waitSMSListThreadClose;
        ManualResetEvent _deleteSMSThreadClose;
        ManualResetEvent _deleteAllSMSThreadClose;
        ManualResetEvent _newSMSThreadClose;
        ManualResetEvent _saveThreadClose;
        ManualResetEvent _textBoxBackColorThreadClose;
        ManualResetEvent _comboBoxBackColorThreadClose;
        ManualResetEvent _setCCLKBackColorThreadClose;
        ManualResetEvent _sendSMSBackColorThreadClose;
        /// <summary>
        /// Flags raised for a thread to act on: pause of the device work, a redraw or a new poll,
        /// the end of a wait animation or of the call timer, a call state reply and the call keys.
        /// </summary>
        ManualResetEvent _pauseActive;
        ManualResetEvent _refreshStatDataFlag;
        ManualResetEvent _graphRefresh;
        ManualResetEvent _waitDrawThreadExit;
        ManualResetEvent _waitSMSListThreadExit;
        ManualResetEvent _inCallTimeThreadExit;
        ManualResetEvent _newCallAnswer;
        ManualResetEvent _buttonCallUpFlag;
        ManualResetEvent _buttonCallDownFlag;
      
        // Структуры данных
        InterfaceParametrStruct _interfaceParametrStruct;
        /// <summary>
        /// Holds the modem's own settings; CREGLocale is written here under lockSettingsDevice once
        /// registration succeeds.
        /// </summary>
        DeviceParametrStruct _deviceParametrStruct;
        /// <summary>
        /// DeviceConnected is set here after a successful link check, and TerminalMode decides
        /// whether SIM authentication and statistics run at all.
        /// </summary>
        public MainParametrStruct _mainParametrStruct;
        GraphParametrStruct _graphParametrStruct;
        ListSMSStruct _listSMSStruct;

        // Карточки списка SMS: панель, заголовок отправителя и текст, с индексами _listSMSStruct
        Panel[] panelSMS;
        Label[] labelSMS;
        ListBox[] listBoxSMS;
        // Поверхность формы, на которой рисуются графики
        Graphics _graph;

        // Порт устройства и всё, что с него прочитано; _sendProgram поднят, пока send ждёт ответа
        SerialPort _comPort;
        string _bufferRead;
        volatile bool _sendProgram;

        /// <summary>
        /// Ссылка для доступа к контролам
        /// </summary>
        public static Form1 SelfRefForm1 { get; set; }

        // Потоки
        private void deviceInitThread()
        {
            // Marks the thread as running before any modem traffic, so a waiter on this event
            // blocks until one of the Set calls below.
            _deviceInitThreadClose.Reset();
            IAsyncResult ar;
            // The order of this array defines the WaitAny result used below: 0 exit, 1 success, 2
            // wrong code, 3 technical error, 4 cancel.
            ManualResetEvent[] _waitHandles = {
                                                  _threadExit, _autorizationSuccess, _autorizationFail, _autorizationError,
                                                  _autorizationQuit
                                              };

            // Проверка соединения
            bool _connect = false;
            // With radioButton1 unchecked, the modem is first sent AT+START and given two seconds
            // before the AT check, and a failed AT+START skips the check; with it checked, only AT
            // is tried.
            if (!radioButton1.Checked)
            {
                string[] _mas;
                if (send("AT+START", 1, 0, 1, out _mas))
                {
                    // Задержка для инициализации модема
                    Thread.Sleep(TimeSpan.FromSeconds(2));
                    if (AT())
                    {
                        _connect = true;
                    }
                }
            }
            else if (AT())
            {
                _connect = true;
            }


            if (_connect)
            {
                // The device counts as connected as soon as AT answers, before the SIM state is
                // known.
                _mainParametrStruct.DeviceConnected = true;
                ar =
                    SelfRefForm1.BeginInvoke(new FormTitle_Delegate(formTitleInterface),
                                             new object[] {"Конфигуратор ЭнИ-405 01.01.0000 [Подключен]"});
                // Each UI call waits at most TimeAsyncResult for the form thread, then the worker
                // goes on whether or not the update has run.
                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                // Only outside terminal mode is the SIM checked and the statistics thread started;
                // terminal mode jumps to enabling the manual command controls below.
                if (!_mainParametrStruct.TerminalMode)
                {
                    // Запускаем поток чтения статистики из модема
                    Thread getStatisticModem = new Thread(statisticsThread) { IsBackground = true };
                    // The statistics thread is started once, before the loop, and keeps running
                    // whatever the authentication outcome.
                    getStatisticModem.Start();
                    while (true)
                    {
                        // A zero timeout makes this a non-blocking poll, so an exit request is
                        // honoured at the start of every pass.
                        if (_threadExit.WaitOne(TimeSpan.Zero))
                        {
                            _deviceInitThreadClose.Set();
                            return;
                        }

                        // Работа потока
                        string _cpin = string.Empty;

                        // Сброс событий потока
                        _autorizationSuccess.Reset();
                        _autorizationError.Reset();
                        _autorizationQuit.Reset();
                        _autorizationFail.Reset();

                        // Returns false when the SIM state can't be read, and the thread then ends
                        // at the else branch; a state string matching no case falls through to the
                        // wait with no prompt shown.
                        if (getCPIN(out _cpin))
                            switch (_cpin)
                            {
                                #region ожидание кода PIN
                                // PIN and PIN2 open the code form with a single field, pass false
                                // as the last argument, and move the progress bar to 1.
                                case "PIN":
                                    ar = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                                  new object[]
                                                                      {
                                                                          label4, progressBar1, "Ожидание ввода PIN-кода",
                                                                          1
                                                                      });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    ar =
                                        SelfRefForm1.BeginInvoke(new Autorization_Delegate(autorizationInterface),
                                                                 new object[]
                                                                     {
                                                                         "Аутентификация SIM-карты", "Введите PIN-код",
                                                                         string.Empty, false
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    break;
                                #endregion
                                #region ожидание кода PIN2
                                case "PIN2":
                                    ar = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                                  new object[]
                                                                      {
                                                                          label4, progressBar1, "Ожидание ввода PIN2-кода",
                                                                          1
                                                                      });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    ar =
                                        SelfRefForm1.BeginInvoke(new Autorization_Delegate(autorizationInterface),
                                                                 new object[]
                                                                     {
                                                                         "Аутентификация SIM-карты", "Введите PIN2-код",
                                                                         string.Empty, false
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    break;
                                #endregion
                                #region ожидание кода PUK
                                // PUK and PUK2 pass true and a second prompt, so the form also
                                // asks for the new PIN that the modem needs along with the
                                // unblocking code.
                                case "PUK":
                                    ar =
                                        SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                                 new object[]
                                                                     {
                                                                         label4, progressBar1, "Ожидание ввода PUK-кода",
                                                                         1
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    ar =
                                        SelfRefForm1.BeginInvoke(new Autorization_Delegate(autorizationInterface),
                                                                 new object[]
                                                                     {
                                                                         "Аутентификация SIM-карты", "Введите PUK-код",
                                                                         "Введите новый PIN-код", true
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    break;
                                #endregion
                                #region ожидание кода PUK2
                                case "PUK2":
                                    ar =
                                        SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                                 new object[]
                                                                     {
                                                                         label4, progressBar1, "Ожидание ввода PUK2-кода",
                                                                         1
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    ar =
                                        SelfRefForm1.BeginInvoke(new Autorization_Delegate(autorizationInterface),
                                                                 new object[]
                                                                     {
                                                                         "Аутентификация SIM-карты", "Введите PUK2-код",
                                                                         "Введите новый PIN2-код", true
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    break;
                                #endregion
                                #region инициализация окончена
                                // A SIM that needs no code skips authentication entirely and goes
                                // straight to network registration.
                                case "READY":
                                    Thread registrationThread = new Thread(this.registrationThread) { IsBackground = true };
                                    registrationThread.Start();
                                    _deviceInitThreadClose.Set();
                                    return;
                                #endregion
                                #region ошибка подключения
                                // The SIM reported an error: progress drops to the minimum, the
                                // user is asked to check the card, and no registration is
                                // attempted.
                                case "ERROR":
                                    ar = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                                  new object[]
                                                                      {
                                                                          label4, progressBar1,
                                                                          "Ошибка инициализации SIM-карты",
                                                                          progressBar1.Minimum
                                                                      });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    ar =
                                        SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                                                                 new object[]
                                                                     {
                                                                         "Проверьте правильность установки SIM-карты",
                                                                         "Внимание",
                                                                         MessageBoxButtons.OK
                                                                     });
                                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                    _deviceInitThreadClose.Set();
                                    return;
                                #endregion
                            }
                        else
                        {
                            _deviceInitThreadClose.Set();
                            return;
                        }
                      
                        // Запрос авторизации
                        int _num = WaitHandle.WaitAny(_waitHandles, TimeSpan.FromDays(5));
                        // Exit requested while the code form was open.
                        if (_num == 0)
                        {
                            _deviceInitThreadClose.Set();
                            return;
                        }
                        // The code was accepted, so the user is told and registration starts, just
                        // as for a READY SIM.
                        if (_num == 1)
                        {
                            // Успешная аутентификация
                            ar =
                                SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                                                         new object[]
                                                             {
                                                                 "Аутентификация пройдена успешно", "Внимание",
                                                                 MessageBoxButtons.OK
                                                             });
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            Thread registrationThread = new Thread(this.registrationThread) { IsBackground = true };
                            registrationThread.Start();
                            _deviceInitThreadClose.Set();
                            return;
                        }
                        // After a wrong code the loop runs again and re-reads the SIM state, so if
                        // the SIM now asks for a PUK, the PUK prompt is shown instead of the PIN
                        // one.
                        if (_num == 2)
                        {
                            ar =
                                SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface),
                                                         new object[]
                                                             {
                                                                 "Введен неверный код", "Внимание", MessageBoxButtons.OK
                                                             });
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        }
                        else if (_num == 3)
                        {
                            // Техническая ошибка
                            _deviceInitThreadClose.Set();
                            return;
                        }
                        else if (_num == 4)
                        {
                            // Отмена аутентификации
                            break;
                        }
                    }
                    // Reached only by a cancel. The form flag is cleared under _lockPINForm, the
                    // same lock autorizationThread uses, and progress returns to the minimum.
                    lock (_lockPINForm)
                        _interfaceParametrStruct.PINFormShow = false;
                    ar =
                        SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                 new object[]
                                                     {
                                                         label4, progressBar1, "Аутентификация отменена",
                                                         progressBar1.Minimum
                                                     });
                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    _deviceInitThreadClose.Set();
                    return;
                }
                
                // Terminal mode: label29, textBox1 and label30 are enabled with the value 1, and
                // progress goes to the maximum without any SIM or network step.
                ar = SelfRefForm1.BeginInvoke(new LabelEnabled_Delegate(labelEnabledInterface), new object[] { label29, 1 });
                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                ar = SelfRefForm1.BeginInvoke(new TextBoxEnabled_Delegate(textBoxEnabledInterface), new object[] { textBox1, 1 });
                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                ar = SelfRefForm1.BeginInvoke(new LabelEnabled_Delegate(labelEnabledInterface), new object[] { label30, 1 });
                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                ar =
                    SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                             new object[]
                                                 {
                                                     label4, progressBar1,
                                                     "Инициализация устройства окончена, устройство готово к работе",
                                                     progressBar1.Maximum
                                                 });
                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            }
            else
            {
                // Neither the AT+START path nor the plain AT check succeeded, so the bar is reset
                // to the minimum and no other thread is started.
                ar =
                    SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                             new object[]
                                                 {
                                                     label4, progressBar1, "Подключение не установлено",
                                                     progressBar1.Minimum
                                                 });
                ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            }
            _deviceInitThreadClose.Set();
        }

        /// <summary>
        /// Runs on its own thread with the codes from the form, and its only output is one of the
        /// three authorization events that deviceInitThread is waiting on.
        /// </summary>
        public void autorizationThread(object _obj)
        {
            _autorizationThreadClose.Reset();
            // The argument must be a CPINCodeStruct; any other type makes this cast throw before
            // the close event is set.
            CPINCodeStruct _codes = (CPINCodeStruct)_obj;

            string[] _mas;
            string _command = "AT+CPIN=";
            // The code form is marked as closed before the command is sent, under the same lock
            // deviceInitThread uses on cancel.
            lock (_lockPINForm)
                _interfaceParametrStruct.PINFormShow = false;

            // Only an exactly empty SecondCode gives the one-code form, e.g. AT+CPIN=1234;
            // otherwise both are joined with a comma, e.g. AT+CPIN=12345678,1234 for a PUK and new
            // PIN.
            if (String.Equals(_codes.SecondCode, string.Empty)) _command += _codes.FirstCode;
            else _command += _codes.FirstCode + "," + _codes.SecondCode;
            // The reply lines come back in _mas, and the verdict is taken from _mas[1]. Both the
            // text result OK and the numeric result 0 count as acceptance.
            if (send(_command, 1, 10, 1, out _mas))
            {
                if ((_mas[1] == "OK")||(_mas[1] == "0"))
                {
                    _autorizationSuccess.Set();
                }
                else
                {
                    _autorizationFail.Set();
                }
            }
            else
            {
                _autorizationError.Set();
            }
            _autorizationThreadClose.Set();
        }

        /// <summary>
        /// Starts from deviceInitThread once the SIM is ready, and on a home or roaming
        /// registration hands over to getSettingsDeviceThread.
        /// </summary>
        private void registrationThread()
        {
            // Marks the thread as running until the Set at the end, which every exit from the loop
            // reaches.
            _registrationThreadClose.Reset();
            IAsyncResult ar;
            bool _check = false;
            ar =
                SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                         new object[]
                                             {
                                                 label4, progressBar1, "Ожидание регистрации модема в сети",
                                                 2
                                             });
            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            // At most 30 polls about two seconds apart, so roughly a minute plus command time. If
            // all 30 pass without registration, the last status stays shown and no settings thread
            // starts.
            for (int _i = 0; _i < 30; _i++)
            {
                int _creg;
                if (getCREG(out _creg))
                {
                    switch (_creg)
                    {
                        #region не зарегистрирован, не проводит поиск
                        // Each waiting state shows its text and moves the bar to 3 + _i, so the
                        // first poll shows 3 and the thirtieth shows 32, just above the 2 set
                        // before the loop.
                        case 0:

                            ar =
                                SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                         new object[]
                                                             {
                                                                 label4, progressBar1,
                                                                 "Ожидание регистрации модема в сети: не зарегистрирован, не проводит поиск",
                                                                 3 + _i
                                                             });
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            break;
                        #endregion
                        #region зарегистрирован, домашняя сеть
                        // Registered on the home network: CREGLocale is written under
                        // lockSettingsDevice, since other threads read the same settings
                        // structure.
                        case 1:

                            _check = true;
                            lock (lockSettingsDevice)
                                _deviceParametrStruct.CREGLocale = "Домашний оператор";
                            break;
                        #endregion
                        #region не зарегистрирован, поиск
                        case 2:
                            ar =
                                SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                         new object[]
                                                             {
                                                                 label4, progressBar1,
                                                                 "Ожидание регистрации модема в сети: не зарегистрирован, проводит поиск",
                                                                 3 + _i
                                                             });
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            break;
                        #endregion
                        #region в регистрации отказано
                        case 3:
                            ar =
                                SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                         new object[]
                                                             {
                                                                 label4, progressBar1,
                                                                 "Ожидание регистрации модема в сети: регистрация отклонена",
                                                                 3 + _i
                                                             });
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            break;
                        #endregion
                        #region неизвестная ошибка
                        case 4:
                            ar =
                                SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                         new object[]
                                                             {
                                                                 label4, progressBar1,
                                                                 "Ожидание регистрации модема в сети: текущее состояние неизвестно",
                                                                 3 + _i
                                                             });
                            ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                            break;
                        #endregion
                        #region зарегистрирован, роуминг
                        // Roaming also counts as registered, so it leads to the same hand-over as
                        // a home network.
                        case 5:

                            _check = true;
                            lock (lockSettingsDevice)
                                _deviceParametrStruct.CREGLocale = "Роуминг";
                            break;
                        #endregion
                    }
                    // Only codes 1 and 5 set _check. Any other value, including ones outside 0 to
                    // 5, just leads to the wait and another poll.
                    if (_check)
                    {
                        Thread deviceSettingsThread = new Thread(getSettingsDeviceThread) { IsBackground = true };
                        deviceSettingsThread.Start();
                        break;
                    }
                    // The two-second pause between polls is a wait on _threadExit, so an exit
                    // request ends the loop at once instead of after the full delay.
                    if (_threadExit.WaitOne(TimeSpan.FromSeconds(2))) break;
                }
                else
                {
                    // A failed CREG query is not retried: progress drops to the minimum with an
                    // error text and the loop stops.
                    ar =
                        SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface),
                                                 new object[]
                                                     {
                                                         label4, progressBar1,
                                                         "Ошибка регистрации модема в сети оператора",
                                                         progressBar1.Minimum
                                                     });
                    ar.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    break;
                }
            }
            _registrationThreadClose.Set();
        }

        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// Its Checked state, read directly by deviceInitThread, picks whether AT+START is sent
        /// before the AT check.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton1;
        /// <summary>
        /// Its Minimum and Maximum are read by the worker threads as the values for the error and
        /// done states.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
    }
}
