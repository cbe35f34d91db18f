/*
 * Holds the Form1 worker-thread bodies that read the modem settings, sample signal level and
 * voltage for the statistics graph, shut down the connection and save the log, together with the
 * value types, UI delegates and lock objects they share. getSettingsDeviceThread, statisticsThread
 * and saveLogThread each reset their own close event when they start and set it when they end.
 * closeConnectionThread sets _threadExit first and then waits on those events before it
 * disconnects. UI changes go through SelfRefForm1.BeginInvoke with the delegates declared here,
 * and each post is waited on for at most TimeAsyncResult milliseconds. Device values are guarded
 * by lockSettingsDevice, graph samples by _lockGraph, and terminal queries by _lockTerminal.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Queries the device settings one at a time in a fixed chain and moves the progress bar
        /// forward one step per query. The first query that returns false skips every later one and
        /// falls through to the error branch at the end. When all fourteen succeed, it shows the
        /// device info, enables textBox1, label30 and the pages, and returns early.
        /// </summary>
        private void getSettingsDeviceThread()
        {
            // Reset marks this thread as running. closeConnectionThread waits on this event, and
            // both exit paths below set it again.
            _getSettingsDeviceThreadClose.Reset();
            IAsyncResult asyncResult;
            // Resets these settings fields under lockSettingsDevice before any query runs, so a
            // reader taking the same lock sees the markers rather than values left from an earlier
            // run. CREGMode, CREGStat, CREGLocale, CBC and CSQ are not reset here.
            lock (lockSettingsDevice)
            {//очистка
                _deviceParametrStruct.ATE = -4;
                _deviceParametrStruct.ATV = -4;
                _deviceParametrStruct.IMEI = String.Empty;
                _deviceParametrStruct.IdModule = String.Empty;
                _deviceParametrStruct.Revision = String.Empty;
                _deviceParametrStruct.IPR = -4;
                _deviceParametrStruct.CMEE = -4;
                _deviceParametrStruct.COPS = String.Empty;
                _deviceParametrStruct.CCLKDay = -4;
                _deviceParametrStruct.CCLKHour = -4;
                _deviceParametrStruct.CCLKMinute = -4;
                _deviceParametrStruct.CCLKMonts = -4;
                _deviceParametrStruct.CCLKSecond = -4;
                _deviceParametrStruct.CCLKTimeZone = -4;
                _deviceParametrStruct.CCLKYear = -4;
                _deviceParametrStruct.ATS0 = -4;
                _deviceParametrStruct.CLIP = -4;
                _deviceParametrStruct.GSMBUSY = -4;
                _deviceParametrStruct.CMGF = -4;
                _deviceParametrStruct.CSCS = String.Empty;
                _deviceParametrStruct.CSCB = -4;
            }           
            // Each step posts a progress update to the UI thread and waits up to TimeAsyncResult
            // milliseconds for it. If that wait times out, the next query starts anyway, so the
            // label can lag behind the query in progress. The value rises by one per step: 33
            // before AT, 34 before getGSN, and so on to 46 before getCSCB.
            asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 33);
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            // The nesting fixes the order: AT, GSN, GMM, GMR, IPR, CMEE, COPS, CCLK, ATS0, CLIP,
            // GSMBUSY, CMGF, CSCS, CSCB. Moving a query changes which later ones are skipped when
            // it fails.
            if(AT())
            {
                asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 34);
                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);  
                if (getGSN())
                { 
                    asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 35);
                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                    if(getGMM())
                    {
                        asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 36);
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                        if (getGMR())
                        {
                            asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 37);
                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                            if (getIPR())
                            {
                                asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 38);
                                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                if (getCMEE())
                                {
                                     asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 39);
                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                    if (getCOPS())
                                    {
                                        asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 40);
                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                        if (getCCLK())
                                        {
                                            asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 41);
                                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                            if (getATS0())
                                            {
                                                asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 42);
                                                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                                if (getCLIP())
                                                {
                                                    asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 43);
                                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                                    if (getGSMBUSY())
                                                    {
                                                        asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 44);
                                                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                                        // The page step after the chain reads
                                                        // _deviceParametrStruct.CMGF, which the reset above
                                                        // set to -4. Any value other than 1 there, including
                                                        // that -4, leaves the third page flag at 0.
                                                        if (getCMGF())
                                                        {
                                                            asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 45);
                                                            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                                            if (getCSCS())
                                                            {
                                                                asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства", 46);
                                                                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult); 
                                                                if (getCSCB())
                                                                {
                                                                    // Success path. It posts the value 47 with the ready
                                                                    // text, then the device info output, then enables
                                                                    // textBox1 and label30 with mode 1, waiting on each
                                                                    // post in turn.
                                                                    asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Инициализация устройства окончена, устройство готово к работе", 47);
                                                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                                                    asyncResult = SelfRefForm1.BeginInvoke(new DeviceInfoOut_Delegate(deviceInfoOutInterface));
                                                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                                                    // textBox1 and label30 are enabled only on this
                                                                    // path. The failure branch below leaves them as they
                                                                    // were.
                                                                    asyncResult = SelfRefForm1.BeginInvoke(new TextBoxEnabled_Delegate(textBoxEnabledInterface), textBox1, 1);
                                                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                                                    asyncResult = SelfRefForm1.BeginInvoke(new LabelEnabled_Delegate(labelEnabledInterface), label30, 1);
                                                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                                                    int cmgf;
                                                                    // CMGF is copied out under lockSettingsDevice so the
                                                                    // lock is not held while posting to the UI thread.
                                                                    // For example, CMGF 1 sends 1,1,1,1,1,1, while CMGF
                                                                    // 0 or the -4 marker sends 1,1,0,1,1,1.
                                                                    lock (lockSettingsDevice)
                                                                    {
                                                                        cmgf = _deviceParametrStruct.CMGF;
                                                                    }
                                                                    if (cmgf == 1)
                                                                        asyncResult = SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 1, 1, 1, 1, 1, 1);
                                                                    else
                                                                        asyncResult = SelfRefForm1.BeginInvoke(new PagesEnabled_Delegate(pagesEnabledInterface), 1, 1, 0, 1, 1, 1);
                                                                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                                                                    // The close event is set before the early return,
                                                                    // because this path skips the shared exit code at
                                                                    // the end of the method.
                                                                    _getSettingsDeviceThreadClose.Set();
                                                                    return;
                                                                }
                                                            }

                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }                   
            }
            // Reached when any query in the chain fails. WaitOne with TimeSpan.Zero only tests
            // _threadExit without blocking. When _threadExit is already set, as
            // closeConnectionThread does first, no error text is shown.
            if (!_threadExit.WaitOne(TimeSpan.Zero))
            {
                // Shows the error text and puts the bar back at its Minimum. progressBar1.Minimum
                // is read here on the worker thread, before the call is posted.
                asyncResult = SelfRefForm1.BeginInvoke(new ProgressBarInfo_Delegate(progressBarInfoInterface), label4, progressBar1, "Ошибка инициализации устройства", progressBar1.Minimum);
                asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            }
            // Completion is signalled on the failure path too, so closeConnectionThread does not
            // wait its full second on this event.
            _getSettingsDeviceThreadClose.Set();
        }
        /// <summary>
        /// Samples signal level and voltage into the _mainParametrStruct arrays, starts the graph
        /// drawing thread, and loops until _threadExit is set or a query fails. Each pass waits on
        /// three handles for up to TimeSpanStatisticsThread. A timeout or a refresh request takes
        /// one sample, signals _graphRefresh and posts the values to label7.
        /// </summary>
        private void statisticsThread()
        {
            // Marks this thread as running for closeConnectionThread. The event is set again after
            // the loop ends.
            _statisticsThreadClose.Reset();
            IAsyncResult asyncResult;
            int level;
            float voltage;
            TimeSpan timeSpan;
            // Order matters here. WaitAny returns the lowest index among signalled handles, so an
            // exit request at index 0 wins over a pause or a refresh that is set at the same time.
            WaitHandle[] handles = new WaitHandle[] { _threadExit, _pauseActive, _refreshStatDataFlag };
            //инициализация
            _mainParametrStruct.Level = new Int32[_mainParametrStruct.SizeStatArray];
            // Level, just above, and Voltage are allocated fresh with SizeStatArray zeroed
            // entries, and writing restarts at index 0. SizeStatArray must be at least 1 for the
            // first sample to fit.
            _mainParametrStruct.Voltage = new float[_mainParametrStruct.SizeStatArray];
            _mainParametrStruct.IndexStatArray = 0;
            // Clears any pause left from an earlier run, so the first wait is not answered by
            // index 1.
            _pauseActive.Reset();
            // The drawing thread starts only after both arrays exist. IsBackground lets the
            // process end without joining it.
            Thread graphDrawThreadObj = new Thread(new ThreadStart(graphDrawThread));
            graphDrawThreadObj.IsBackground = true;
            graphDrawThreadObj.Start();
            int _result;
            while (true)
            {
                // The interval is reread under _lockGraph on every pass, so a change to
                // TimeSpanStatisticsThread applies from the next wait.
                lock (_lockGraph)
                {
                    timeSpan = _mainParametrStruct.TimeSpanStatisticsThread;
                }
                // The result is 0 for exit, 1 for pause, 2 for a refresh request, or
                // WaitHandle.WaitTimeout (258) when the interval passes. Both 2 and 258 fall into
                // the sampling branch.
                _result = WaitHandle.WaitAny(handles, timeSpan);
                if(_result == 0)
                {//запрошено закрытие потока
                    break;
                }
                else if(_result == 1)
                {//ничего
                }
                else
                {//наступило это самое время
                    // Consumes the refresh request, so the next pass waits for the interval again
                    // instead of sampling at once.
                    _refreshStatDataFlag.Reset();
                    // _lockTerminal is held across both queries, the array update and the UI post.
                    // No other code that takes this lock can send commands in between.
                    lock (_lockTerminal)
                    {
                        // A failed query breaks out of the while loop, not just this branch.
                        // Sampling stops for good and the thread signals its close event. Nothing
                        // from a failed pass is stored.
                        if(!getCSQ(out level))
                            break;
                        if(!getCBC(out voltage))
                            break;
                        //записываем новые параметры
                        lock (_lockGraph)
                        {
                            // Example with SizeStatArray 100: samples go to indexes 0 to 99. After
                            // the sample at 99, IndexStatArray reaches 100, both arrays are
                            // replaced by new zeroed ones, IndexStatArray and CurrentPosition
                            // return to 0, and the earlier samples are dropped.
                            _mainParametrStruct.Level[_mainParametrStruct.IndexStatArray] = level;
                            _mainParametrStruct.Voltage[_mainParametrStruct.IndexStatArray] = voltage;
                            _mainParametrStruct.IndexStatArray++;
                            if(_mainParametrStruct.IndexStatArray == _mainParametrStruct.SizeStatArray)
                            {//пересоздать массив
                                _mainParametrStruct.Level = new Int32[_mainParametrStruct.SizeStatArray]; 
                                _mainParametrStruct.Voltage = new float[_mainParametrStruct.SizeStatArray];
                                _mainParametrStruct.IndexStatArray = 0;
                                _graphParametrStruct.CurrentPosition = 0;
                            }
                            else
                            {
                                // Otherwise CurrentPosition follows IndexStatArray, the next free
                                // slot, which equals the number of samples in the current arrays.
                                _graphParametrStruct.CurrentPosition = _mainParametrStruct.IndexStatArray;
                            }
                        }
                        //перерисоваываем график
                        _graphRefresh.Set();
                        //отправить на статистику
                        asyncResult = SelfRefForm1.BeginInvoke(new StatisticsInfo_Delegate(statisticsInfoInterface), label7, level, voltage);
                        // The post to label7 is waited on while _lockTerminal is still held. A
                        // slow UI thread can therefore delay other holders of that lock by up to
                        // TimeAsyncResult milliseconds.
                        asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    }
                }              
            }
            // Reached on an exit request or on a failed query.
            _statisticsThreadClose.Set();
        }
        /// <summary>
        /// Stops the worker threads and disconnects. It sets _threadExit, waits for each worker's
        /// close event, and then calls disconnect and resets the interface. Every path ends by
        /// resetting _threadExit, so workers started for a later connection do not see a stale exit
        /// request.
        /// </summary>
        private void closeConnectionThread()
        {
            // Set first so that loops testing _threadExit, such as statisticsThread's WaitAny, can
            // stop while the waits below run.
            _threadExit.Set();
            IAsyncResult asyncResult;
            // The 23 waits run in order, each for up to one second. && stops at the first one that
            // times out, and the later events are not waited on. An event already signalled
            // returns at once, so the usual cost is small, but the worst case is about 23 seconds.
            if (_resetSettingsThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _deviceInitThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _autorizationThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _registrationThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _getSettingsDeviceThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _statisticsThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _inCallThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _inCallTimeThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _getPhoneNumberThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _outCallThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _ussdThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _sendSMSThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _readSMSThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _waitSMSListThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _deleteSMSThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _deleteAllSMSThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _newSMSThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _saveThreadClose.WaitOne(TimeSpan.FromSeconds(1)) && 
                _textBoxBackColorThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _comboBoxBackColorThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _setCCLKBackColorThreadClose.WaitOne(TimeSpan.FromSeconds(1)) &&
                _sendSMSBackColorThreadClose.WaitOne(TimeSpan.FromSeconds(1)))
            {
                // disconnect is called only after every close event has been seen.
                if (disconnect())
                {
                    // Only a successful disconnect clears DeviceConnected and posts the interface
                    // reset. On failure the flag keeps its value and only a message is shown.
                    _mainParametrStruct.DeviceConnected = false;
                    asyncResult = SelfRefForm1.BeginInvoke(new ResetInterface_Delegate(resetInterface));
                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    _threadExit.Reset();
                    return;
                }
                else
                {
                    asyncResult = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Ошибка разрыва подключения", "Ошибка", MessageBoxButtons.OK);
                    asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                    _threadExit.Reset();
                    return;
                }            
            }
            // Reached when some close event did not arrive within its second. No disconnect is
            // attempted and DeviceConnected is left unchanged.
            asyncResult = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Произошла ошибка, перезапустите программу", "Ошибка", MessageBoxButtons.OK);
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _threadExit.Reset();
        }
        /// <summary>
        /// Writes each string of SaveLogStruct.LogData as one line to FilePath, then posts a
        /// success or failure message to the UI thread. The object parameter is cast to
        /// SaveLogStruct before any file work starts.
        /// </summary>
        private void saveLogThread(object _obj)
        {
            // Marks the save as running. closeConnectionThread waits on _saveThreadClose.
            _saveThreadClose.Reset();
            IAsyncResult asyncResult;
            // The cast sits outside the try block, so only failures in opening and writing reach
            // the catch below.
            SaveLogStruct _saveLogStruct = (SaveLogStruct)_obj;
            // Any exception while opening or writing lands in the catch and produces the failure
            // message. Examples are a null or invalid FilePath, a null LogData array, or a file in
            // use. A failure part way leaves the lines written so far in the file.
            try
            {
                //Будем создавать файл и писать туда то, что пришло из вне
                // using closes the file also when a write fails part way.
                using (FileStream _fs = new FileStream(_saveLogStruct.FilePath, FileMode.Create, FileAccess.Write))
                using (StreamWriter _sw = new StreamWriter(_fs))
                {
                    // The stream was opened with FileMode.Create, so an existing file at the same
                    // path is overwritten, not appended to. A null entry in LogData is written as
                    // an empty line.
                    int i;
                    for (i = 0; i < _saveLogStruct.LogData.Length; i++)
                    {
                        _sw.WriteLine(_saveLogStruct.LogData[i]);
                    }
                    // Close flushes the writer before the using blocks end. The Dispose calls that
                    // follow then have nothing left to do.
                    _sw.Close();
                    _fs.Close();
                }
                // The path is appended to the success text exactly as given.
                asyncResult = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Файл лога успешно сохранен по адресу: " + _saveLogStruct.FilePath, "Внимание", MessageBoxButtons.OK);
            }
            catch
            {
                asyncResult = SelfRefForm1.BeginInvoke(new MessageBox_Delegate(messageBoxInterface), "Файл лога не сохранен", "Ошибка", MessageBoxButtons.OK);
            }
            // asyncResult is assigned in both the try and the catch branch, so one wait covers
            // either message.
            asyncResult.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _saveThreadClose.Set();
        }

        
        //секция объявлений
        private struct InterfaceParametrStruct
        {
            /// <summary>
            /// Holds interface settings as a value type. Code that copies it into a local and
            /// changes the copy leaves the original field unchanged.
            /// </summary>
            int _comboBox1Index;
            int _comboBox2Index;
            int _comboBox3Index;
            int _comboBox4Index;
            Color _successColor;
            Color _errorColor;
            Color _defaultColor;
            /// <summary>
            /// Backs TimeAsyncResult, the millisecond timeout passed to WaitOne after each
            /// BeginInvoke in these thread bodies. A timeout ends only the wait, and the posted
            /// call still runs later on the UI thread. 0 turns each wait into a non-blocking check,
            /// and -1 waits without limit.
            /// </summary>
            int _timeAsyncResult;
            bool _PINFormShow;
            public Int32 ComboBox1Index
            {
                get
                {
                    return _comboBox1Index;
                }
                set
                {
                    _comboBox1Index = value;
                }
            }
            public Int32 ComboBox2Index
            {
                get
                {
                    return _comboBox2Index;
                }
                set
                {
                    _comboBox2Index = value;
                }
            }
            public Int32 ComboBox3Index
            {
                get
                {
                    return _comboBox3Index;
                }
                set
                {
                    _comboBox3Index = value;
                }
            }
            public Int32 ComboBox4Index
            {
                get
                {
                    return _comboBox4Index;
                }
                set
                {
                    _comboBox4Index = value;
                }
            }
            public Color SuccessColor
            {
                get
                {
                    return _successColor;
                }
                set
                {
                    _successColor = value;
                }
            }
            public Color ErrorColor
            {
                get
                {
                    return _errorColor;
                }
                set
                {
                    _errorColor = value;
                }
            }
            public Color DefaultColor
            {
                get
                {
                    return _defaultColor;
                }
                set
                {
                    _defaultColor = value;
                }
            }
            public Int32 TimeAsyncResult
            {
                get
                {
                    return _timeAsyncResult;
                }
                set
                {
                    _timeAsyncResult = value;
                }
            }
            public Boolean PINFormShow
            {
                get
                {
                    return _PINFormShow;
                }
                set
                {
                    _PINFormShow = value;
                }
            }
        }//Структура параметров интерфейса
        /// <summary>
        /// Signatures for calls posted to the UI thread with BeginInvoke. Each must match the
        /// parameter list of the method it wraps. BeginInvoke arguments are matched only at run
        /// time, so a wrong count or type fails when the call runs, not at compile time.
        /// </summary>
        private delegate void Autorization_Delegate(String _title, String _text1, String _text2, Boolean _newPINEnabled);
        /// <summary>
        /// Used for every progress step, so the label text and the bar value change in one UI call.
        /// </summary>
        private delegate void ProgressBarInfo_Delegate(Label _label, ProgressBar _progressBar, String _text, Int32 _value);
        private delegate void ProgressBarMaximum_Delegate(ProgressBar _progressBar, Int32 _maximum);
        private delegate void DeviceInfoOut_Delegate();
        /// <summary>
        /// Six page flags in order. getSettingsDeviceThread passes 1 for each, except a 0 for the
        /// third when CMGF is not 1.
        /// </summary>
        private delegate void PagesEnabled_Delegate(Int32 _page1, Int32 _page2, Int32 _page3, Int32 _page4, Int32 _page5, Int32 _page6);
        /// <summary>
        /// statisticsThread passes label7 with the level and voltage of the sample it has just
        /// stored.
        /// </summary>
        private delegate void StatisticsInfo_Delegate(Label _label, Int32 _level, Single _voltage);
        private delegate void WaitDrawPanel_Delegate(Panel _panel1, Panel _panel2, Int32 _left1, Int32 _left2, Int32 _top1, Int32 _top2, String _filePath, Int32 _mode);
        private delegate void WaitSMSListPanel_Delegate(Panel _panel, Int32 _left, Int32 _top, String _filePath, Int32 _mode);
        private delegate void InCallInterface_Delegate(Int32 _mode);
        private delegate void OutCallInterface_Delegate(String _text, Int32 _mode);
        private delegate void SetCCLK_Delegate(Color _color);
        /// <summary>
        /// ResetInterface is posted by closeConnectionThread after a successful disconnect.
        /// </summary>
        private delegate void ResetInterface_Delegate();
        /// <summary>
        /// The thread bodies here post this with text, title and buttons, and read no result back.
        /// </summary>
        private delegate void MessageBox_Delegate(String _text, String _title, MessageBoxButtons _messageBoxButtons);
        private delegate void FormTitle_Delegate(String _title);
        private delegate void ListBoxText_Delegate(ListBox _listBox, String _data);
        private delegate void LabelText_Delegate(Label _label, String _text);
        /// <summary>
        /// getSettingsDeviceThread passes mode 1 to both LabelEnabled and TextBoxEnabled.
        /// </summary>
        private delegate void LabelEnabled_Delegate(Label _label, Int32 _mode);
        private delegate void TextBoxText_Delegate(TextBox _textBox, String _text);
        private delegate void TextBoxEnabled_Delegate(TextBox _textBox, Int32 _mode);
        private delegate void TextBoxBackColor_Delegate(TextBox _textBox, Color _color);
        private delegate void ComboBoxBackColor_Delegate(ComboBox _comboBox, Color _color);
        private delegate void CheckBoxEnabled_Delegate(CheckBox _checkBox, Int32 _mode);
        private delegate void PanelEnabled_Delegate(Panel _panel, Int32 _mode);
        private delegate void SendSMSBackColor_Delegate(Color _color);
        private delegate void RefreshSMSList_Delegate();
        private delegate void DeleteAllSMS_Delegate();
        private delegate void DeleteSMS_Delegate(Int32 _index);
        private delegate void NewSMS_Delegate(Int32 _address, String _message, String _phoneNumber, String _date);
        /// <summary>
        /// These locks are static, so one lock is shared by every Form1 instance, not one per form.
        /// </summary>
        private static object _lockPage = new object();
        private static object _lockLog = new object();
        private static object _lockPINForm = new object();
        /// <summary>
        /// Task parameters passed by value. The receiving code gets its own copy of the colors and
        /// the TimeSpan, but TextBox still refers to the same control, which WinForms allows to be
        /// changed only on the UI thread.
        /// </summary>
        private struct TextBoxBackColorStruct
        {
            TextBox _textBox;
            Color _newColor;
            Color _defaultColor;
            TimeSpan _timeSpan;
            public TextBox TextBox
            {
                get
                {
                    return _textBox;
                }
                set
                {
                    _textBox = value;
                }
            }
            public Color NewColor
            {
                get
                {
                    return _newColor;
                }
                set
                {
                    _newColor = value;
                }
            }
            public Color DefaultColor
            {
                get
                {
                    return _defaultColor;
                }
                set
                {
                    _defaultColor = value;
                }
            }
            public TimeSpan TimeSpan
            {
                get
                {
                    return _timeSpan;
                }
                set
                {
                    _timeSpan = value;
                }
            }
        }//параметры задачи TextBoxBackColorThread
        /// <summary>
        /// Same layout as TextBoxBackColorStruct, with a ComboBox in place of the TextBox.
        /// </summary>
        private struct ComboBoxBackColorStruct
        {
            ComboBox _comboBox;
            Color _newColor;
            Color _defaultColor;
            TimeSpan _timeSpan;
            public ComboBox ComboBox
            {
                get
                {
                    return _comboBox;
                }
                set
                {
                    _comboBox = value;
                }
            }
            public Color NewColor
            {
                get
                {
                    return _newColor;
                }
                set
                {
                    _newColor = value;
                }
            }
            public Color DefaultColor
            {
                get
                {
                    return _defaultColor;
                }
                set
                {
                    _defaultColor = value;
                }
            }
            public TimeSpan TimeSpan
            {
                get
                {
                    return _timeSpan;
                }
                set
                {
                    _timeSpan = value;
                }
            }
        }//параметры задачи ComboBoxBackColorThread
        /// <summary>
        /// Carries only two colors and a duration. No control reference is stored.
        /// </summary>
        private struct SetCCLKBackColorStruct
        {
            Color _newColor;
            Color _defaultColor;
            TimeSpan _timeSpan;
            public Color NewColor
            {
                get
                {
                    return _newColor;
                }
                set
                {
                    _newColor = value;
                }
            }
            public Color DefaultColor
            {
                get
                {
                    return _defaultColor;
                }
                set
                {
                    _defaultColor = value;
                }
            }
            public TimeSpan TimeSpan
            {
                get
                {
                    return _timeSpan;
                }
                set
                {
                    _timeSpan = value;
                }
            }
        }//параметры задачи SetCCLKBackColor
        /// <summary>
        /// Static like the locks above. lockSettingsDevice guards _deviceParametrStruct, and
        /// getSettingsDeviceThread takes it both for the reset and for the CMGF read.
        /// </summary>
        static object lockSend = new object();
        static object lockBufferRead = new object();
        static object lockSettingsDevice = new object();
        /// <summary>
        /// Layout, colors and drawing objects for the statistics graph. statisticsThread writes
        /// CurrentPosition under _lockGraph, so other readers of it should take _lockGraph as well.
        /// </summary>
        private struct GraphParametrStruct
        {
            int _width;
            int _height;
            int _left;
            int _topGraph1;
            int _topGraph2;
            int _lineVertical;
            /// <summary>
            /// After each sample, statisticsThread keeps this between 0 and SizeStatArray minus 1,
            /// matching IndexStatArray.
            /// </summary>
            int _currentPosition;
            String _nameValueGraph1;
            String _nameValueGraph2;
            Color _axisColor;
            Color _lineColor;
            Color _gridColor;
            Color _backgroundColor;
            Color _textColor;
            /// <summary>
            /// Brushes, pens and the font are reference types. A copy of this struct shares them,
            /// so disposing one through any copy affects all copies.
            /// </summary>
            Brush _axisBrush;
            Brush _lineBrush;
            Brush _gridBrush;
            Brush _backgroundBrush;
            Brush _textBrush;
            Pen _axisPen;
            Pen _linePen;
            Pen _gridPen;
            Font _fontText;
            public int Width
            {
                get
                {
                    return _width;
                }
                set
                {
                    _width = value;
                }
            }
            public int Height
            {
                get
                {
                    return _height;
                }
                set
                {
                    _height = value;
                }
            }
            public int Left
            {
                get
                {
                    return _left;
                }
                set
                {
                    _left = value;
                }
            }
            public int TopGraph1
            {
                get
                {
                    return _topGraph1;
                }
                set
                {
                    _topGraph1 = value;
                }
            }
            public int TopGraph2
            {
                get
                {
                    return _topGraph2;
                }
                set
                {
                    _topGraph2 = value;
                }
            }
            public int LineVertical
            {
                get
                {
                    return _lineVertical;
                }
                set
                {
                    _lineVertical = value;
                }
            }
            public int CurrentPosition
            {
                get
                {
                    return _currentPosition;
                }
                set
                {
                    _currentPosition = value;
                }
            }
            public string NameValueGraph1
            {
                get
                {
                    return _nameValueGraph1;
                }
                set
                {
                    _nameValueGraph1 = value;
                }
            }
            public string NameValueGraph2
            {
                get
                {
                    return _nameValueGraph2;
                }
                set
                {
                    _nameValueGraph2 = value;
                }
            }
            public Color AxisColor
            {
                get
                {
                    return _axisColor;
                }
                set
                {
                    _axisColor = value;
                }
            }
            public Color LineColor
            {
                get
                {
                    return _lineColor;
                }
                set
                {
                    _lineColor = value;
                }
            }
            public Color GridColor
            {
                get
                {
                    return _gridColor;
                }
                set
                {
                    _gridColor = value;
                }
            }
            public Color BackgroundColor
            {
                get
                {
                    return _backgroundColor;
                }
                set
                {
                    _backgroundColor = value;
                }
            }
            public Color TextColor
            {
                get
                {
                    return _textColor;
                }
                set
                {
                    _textColor = value;
                }
            }
            public Brush AxisBrush
            {
                get
                {
                    return _axisBrush;
                }
                set
                {
                    _axisBrush = value;
                }
            }
            public Brush LineBrush
            {
                get
                {
                    return _lineBrush;
                }
                set
                {
                    _lineBrush = value;
                }
            }
            public Brush GridBrush
            {
                get
                {
                    return _gridBrush;
                }
                set
                {
                    _gridBrush = value;
                }
            }
            public Brush BackgroundBrush
            {
                get
                {
                    return _backgroundBrush;
                }
                set
                {
                    _backgroundBrush = value;
                }
            }
            public Brush TextBrush
            {
                get
                {
                    return _textBrush;
                }
                set
                {
                    _textBrush = value;
                }
            }
            public Pen AxisPen
            {
                get
                {
                    return _axisPen;
                }
                set
                {
                    _axisPen = value;
                }
            }
            public Pen LinePen
            {
                get
                {
                    return _linePen;
                }
                set
                {
                    _linePen = value;
                }
            }
            public Pen GridPen
            {
                get
                {
                    return _gridPen;
                }
                set
                {
                    _gridPen = value;
                }
            }
            public Font FontText
            {
                get
                {
                    return _fontText;
                }
                set
                {
                    _fontText = value;
                }
            }
        }
        /// <summary>
        /// Phone number and text kept together as one value.
        /// </summary>
        private struct SendSMSStruct
        {
            String _phoneNumber;
            String _message;
            public string PhoneNumber
            {
                get
                {
                    return _phoneNumber;
                }
                set
                {
                    _phoneNumber = value;
                }
            }
            public string Message
            {
                get
                {
                    return _message;
                }
                set
                {
                    _message = value;
                }
            }
        }
        /// <summary>
        /// _lockGraph guards the statistics arrays, IndexStatArray, the interval and
        /// CurrentPosition. _lockTerminal serializes device queries. statisticsThread takes
        /// _lockGraph inside _lockTerminal, so code that needs both should take them in that order.
        /// </summary>
        private static object _lockGraph = new object();
        private static object _lockTerminal = new object();
        /// <summary>
        /// The arrays are reference types. Copying this struct copies only the references, so both
        /// copies see changes to the elements.
        /// </summary>
        private struct ListSMSStruct
        {
            String[] message;
            String[] phoneNumber;
            String[] date;
            int[] address;
            int _count;
            int _activeMessageIndex;
            public string[] Message
            {
                get
                {
                    return message;
                }
                set
                {
                    message = value;
                }
            }
            public string[] PhoneNumber
            {
                get
                {
                    return phoneNumber;
                }
                set
                {
                    phoneNumber = value;
                }
            }
            public string[] Date
            {
                get
                {
                    return date;
                }
                set
                {
                    date = value;
                }
            }
            public int[] Address
            {
                get
                {
                    return address;
                }
                set
                {
                    address = value;
                }
            }
            public int Count
            {
                get
                {
                    return _count;
                }
                set
                {
                    _count = value;
                }
            }
            public int ActiveMessageIndex
            {
                get
                {
                    return _activeMessageIndex;
                }
                set
                {
                    _activeMessageIndex = value;
                }
            }
        }
        /// <summary>
        /// Input for saveLogThread. A null FilePath or a null LogData array ends in the failure
        /// message rather than an unhandled exception.
        /// </summary>
        private struct SaveLogStruct
        {
            String _filePath;
            String[] logData;
            public string FilePath
            {
                get
                {
                    return _filePath;
                }
                set
                {
                    _filePath = value;
                }
            }
            public string[] LogData
            {
                get
                {
                    return logData;
                }
                set
                {
                    logData = value;
                }
            }
        }
        /// <summary>
        /// Values read from the device; -4 or an empty string marks a value not read yet.
        /// </summary>
        private struct DeviceParametrStruct
        {
            /// <summary>
            /// getSettingsDeviceThread resets ATE through CSCB before its query chain. CREGMode,
            /// CREGStat, CREGLocale, CBC and CSQ are left alone by that reset.
            /// </summary>
            int _ate;
            int _atv;
            String _IMEI;
            String _idModule;
            String _revision;
            int _IPR;
            int _CMEE;
            String _COPS;
            /// <summary>
            /// The seven CCLK fields are reset to -4 together at the start of each settings read.
            /// </summary>
            int _CCLKDay;
            int _CCLKMonts;
            int _CCLKYear;
            int _CCLKHour;
            int _CCLKMinute;
            int _CCLKSecond;
            int _CCLKTimeZone;
            int _ATS0;
            int _CLIP;
            int _GSMBUSY;
            int _CMGF;
            String _CSCS;
            int _CSCB;
            int _CREGMode;
            int _CREGStat;
            String _CREGLocale;
            /// <summary>
            /// statisticsThread keeps its readings in MainParametrStruct.Level and Voltage and does
            /// not write _CBC or _CSQ.
            /// </summary>
            float _CBC;
            int _CSQ;
            public int ATE
            {
                get
                {
                    return _ate;
                }
                set
                {
                    _ate = value;
                }
            }
            public int ATV
            {
                get
                {
                    return _atv;
                }
                set
                {
                    _atv = value;
                }
            }
            public String IMEI
            {
                get
                {
                    return _IMEI;
                }
                set
                {
                    _IMEI = value;
                }
            }
            public String IdModule
            {
                get
                {
                    return _idModule;
                }
                set
                {
                    _idModule = value;
                }
            }
            public String Revision
            {
                get
                {
                    return _revision;
                }
                set
                {
                    _revision = value;
                }
            }
            public int IPR
            {
                get
                {
                    return _IPR;
                }
                set
                {
                    _IPR = value;
                }
            }
            public int CMEE
            {
                get
                {
                    return _CMEE;
                }
                set
                {
                    _CMEE = value;
                }
            }
            public String COPS
            {
                get
                {
                    return _COPS;
                }
                set
                {
                    _COPS = value;
                }
            }
            public int CCLKDay
            {
                get
                {
                    return _CCLKDay;
                }
                set
                {
                    _CCLKDay = value;
                }
            }
            public int CCLKMonts
            {
                get
                {
                    return _CCLKMonts;
                }
                set
                {
                    _CCLKMonts = value;
                }
            }
            public int CCLKYear
            {
                get
                {
                    return _CCLKYear;
                }
                set
                {
                    _CCLKYear = value;
                }
            }
            public int CCLKHour
            {
                get
                {
                    return _CCLKHour;
                }
                set
                {
                    _CCLKHour = value;
                }
            }
            public int CCLKMinute
            {
                get
                {
                    return _CCLKMinute;
                }
                set
                {
                    _CCLKMinute = value;
                }
            }
            public int CCLKSecond
            {
                get
                {
                    return _CCLKSecond;
                }
                set
                {
                    _CCLKSecond = value;
                }
            }
            public int CCLKTimeZone
            {
                get
                {
                    return _CCLKTimeZone;
                }
                set
                {
                    _CCLKTimeZone = value;
                }
            }
            public int ATS0
            {
                get
                {
                    return _ATS0;
                }
                set
                {
                    _ATS0 = value;
                }
            }
            public int CLIP
            {
                get
                {
                    return _CLIP;
                }
                set
                {
                    _CLIP = value;
                }
            }
            public int GSMBUSY
            {
                get
                {
                    return _GSMBUSY;
                }
                set
                {
                    _GSMBUSY = value;
                }
            }
            public int CMGF
            {
                get
                {
                    return _CMGF;
                }
                set
                {
                    _CMGF = value;
                }
            }
            public String CSCS
            {
                get
                {
                    return _CSCS;
                }
                set
                {
                    _CSCS = value;
                }
            }
            public int CSCB
            {
                get
                {
                    return _CSCB;
                }
                set
                {
                    _CSCB = value;
                }
            }
            public int CREGMode
            {
                get
                {
                    return _CREGMode;
                }
                set
                {
                    _CREGMode = value;
                }
            }
            public int CREGStat
            {
                get
                {
                    return _CREGStat;
                }
                set
                {
                    _CREGStat = value;
                }
            }
            public String CREGLocale
            {
                get
                {
                    return _CREGLocale;
                }
                set
                {
                    _CREGLocale = value;
                }
            }
            public float CBC
            {
                get
                {
                    return _CBC;
                }
                set
                {
                    _CBC = value;
                }
            }
            public int CSQ
            {
                get
                {
                    return _CSQ;
                }
                set
                {
                    _CSQ = value;
                }
            }
        }//Структура параметров устройства
        /// <summary>
        /// Public struct of program-wide state. Level and Voltage are held by reference, so when
        /// statisticsThread replaces them on wrap, readers that go through the field afterwards see
        /// the new arrays, while a reader still holding an old array sees the old samples.
        /// </summary>
        public struct MainParametrStruct
        {
            String _applicationPath;
            String _logPath;
            String _currentPage;
            bool _terminalMode;
            /// <summary>
            /// Cleared by closeConnectionThread only after disconnect succeeds.
            /// </summary>
            bool _deviceConnected;
            /// <summary>
            /// Read under _lockGraph at the top of each statistics pass. A zero TimeSpan makes
            /// WaitAny return at once, so a sample is taken on every pass.
            /// </summary>
            TimeSpan _timeSpanStatisticsThread;
            /// <summary>
            /// statisticsThread reads this when it allocates both arrays, once at start and again
            /// each time IndexStatArray reaches it.
            /// </summary>
            int _sizeStatArray;
            /// <summary>
            /// The next write slot. Between samples, statisticsThread keeps it between 0 and
            /// SizeStatArray minus 1 by starting new arrays when it reaches SizeStatArray.
            /// </summary>
            int _indexStatArray;
            int[] _level;
            float[] _voltage;
            public String ApplicationPath
            {
                get
                {
                    return _applicationPath;
                }
                set
                {
                    _applicationPath = value;
                }
            }
            public String LogPath
            {
                get
                {
                    return _logPath;
                }
                set
                {
                    _logPath = value;
                }
            }
            public String CurrentPage
            {
                get
                {
                    return _currentPage;
                }
                set
                {
                    _currentPage = value;
                }
            }
            public bool TerminalMode
            {
                get
                {
                    return _terminalMode;
                }
                set
                {
                    _terminalMode = value;
                }
            }
            public bool DeviceConnected
            {
                get
                {
                    return _deviceConnected;
                }
                set
                {
                    _deviceConnected = value;
                }
            }
            public TimeSpan TimeSpanStatisticsThread
            {
                get
                {
                    return _timeSpanStatisticsThread;
                }
                set
                {
                    _timeSpanStatisticsThread = value;
                }
            }
            public int SizeStatArray
            {
                get
                {
                    return _sizeStatArray;
                }
                set
                {
                    _sizeStatArray = value;
                }
            }
            public int IndexStatArray
            {
                get
                {
                    return _indexStatArray;
                }
                set
                {
                    _indexStatArray = value;
                }
            }
            public int[] Level
            {
                get
                {
                    return _level;
                }
                set
                {
                    _level = value;
                }
            }
            public float[] Voltage
            {
                get
                {
                    return _voltage;
                }
                set
                {
                    _voltage = value;
                }
            }
        }//Структура параметров программы
        /// <summary>
        /// Codes entered in Form2: the PIN, or the PUK with the new PIN in SecondCode.
        /// </summary>
        public struct CPINCodeStruct
        {
            String _firstCode;
            String _secondCode;
            public String FirstCode
            {
                get
                {
                    return _firstCode;
                }
                set
                {
                    _firstCode = value;
                }
            }
            public String SecondCode
            {
                get
                {
                    return _secondCode;
                }
                set
                {
                    _secondCode = value;
                }
            }
        }//параметры задачи autorizationThread
        /// <summary>
        /// Clock values as one unit, with the same seven parts as the CCLK fields of
        /// DeviceParametrStruct.
        /// </summary>
        private struct SetCCLKStruct
        {
            int _day;
            int _month;
            int _year;
            int _hour;
            int _minute;
            int _second;
            int _timeZone;
            public int Day
            {
                get
                {
                    return _day;
                }
                set
                {
                    _day = value;
                }
            }
            public int Month
            {
                get
                {
                    return _month;
                }
                set
                {
                    _month = value;
                }
            }
            public int Year
            {
                get
                {
                    return _year;
                }
                set
                {
                    _year = value;
                }
            }
            public int Hour
            {
                get
                {
                    return _hour;
                }
                set
                {
                    _hour = value;
                }
            }
            public int Minute
            {
                get
                {
                    return _minute;
                }
                set
                {
                    _minute = value;
                }
            }
            public int Second
            {
                get
                {
                    return _second;
                }
                set
                {
                    _second = value;
                }
            }
            public int TimeZone
            {
                get
                {
                    return _timeZone;
                }
                set
                {
                    _timeZone = value;
                }
            }
        }//параметры задачи setCCLKThread
    }
}
