/*
 * Drives the form's keyboard and page UI. Key presses swap keypad button images to their "_active"
 * variants, and key releases restore the image and do the actual work. On release the handlers
 * build the number in textBox10 or start call, USSD and SMS threads. Page switches show one of
 * five panels and record the page name under _lockPage. They also set or reset the _pauseActive
 * event that marks device work as paused while the terminal page is open. Two background helpers
 * flash a control's colour by marshalling to the UI thread with BeginInvoke, and they signal
 * completion through their close events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
using System.Xml.Serialization;
using QUAREMEX.Properties;
using System.Media;

namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        #region Методы графического интерфейса

        #region Потоки графического интерфейса

        /// <summary>
        /// Flashes a colour on the UI and then restores it, run on a worker thread with a boxed
        /// SetCCLKBackColorStruct. The first BeginInvoke applies NewColor, the thread sleeps for
        /// TimeSpan, and a second BeginInvoke applies DefaultColor.
        /// </summary>
        private void setCCLKBackColorThread(object _obj)
        {
            _setCCLKBackColorThreadClose.Reset();
            SetCCLKBackColorStruct _varParam = (SetCCLKBackColorStruct)_obj;

            // BeginInvoke runs setCCLKInterface on the form's UI thread, because the worker thread
            // cannot touch controls directly.
            IAsyncResult result = SelfRefForm1.BeginInvoke(new SetCCLK_Delegate(setCCLKInterface), new object[] { _varParam.NewColor });
            // Waits at most TimeAsyncResult for the UI update. If the wait times out, the result
            // is ignored and the thread goes on to the sleep anyway.
            result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // The sleep length taken from the argument decides how long NewColor stays visible
            // before DefaultColor is applied.
            Thread.Sleep(_varParam.TimeSpan);

            result = SelfRefForm1.BeginInvoke(new SetCCLK_Delegate(setCCLKInterface), new object[] { _varParam.DefaultColor });
            result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // Signals that both colour changes have been posted and the flash is over.
            _setCCLKBackColorThreadClose.Set();
        }

        /// <summary>
        /// Same flash pattern as setCCLKBackColorThread, but the argument must be a boxed Color.
        /// Any other type makes the cast throw on this thread. The hold time is fixed and the
        /// restore colour is always white.
        /// </summary>
        private void sendSMSBackColorThread(object _obj)
        {
            _sendSMSBackColorThreadClose.Reset();
            // The first call shows the requested colour through sendSMSBackColorInterface on the
            // UI thread.
            IAsyncResult result = SelfRefForm1.BeginInvoke(new SendSMSBackColor_Delegate(sendSMSBackColorInterface), new object[] { (Color)_obj });
            result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            
            // The colour stays visible for a fixed 800 ms.
            Thread.Sleep(TimeSpan.FromMilliseconds(800));

            // Restores pure white (255, 255, 255) regardless of what the colour was before the
            // flash.
            result = SelfRefForm1.BeginInvoke(new SendSMSBackColor_Delegate(sendSMSBackColorInterface), new object[] { Color.FromArgb(255, 255, 255) });
            result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // Releases anyone waiting on _sendSMSBackColorThreadClose. The event was reset at the
            // start, so waiting on it means waiting for this flash to finish.
            _sendSMSBackColorThreadClose.Set();
        }

        #endregion

        #region События графического интерфейса

        /// <summary>
        /// Each time the form gains focus, the _graphRefresh event is signalled to request a
        /// redraw.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            //Перерисовка графического интерфейса
            _graphRefresh.Set();
        }

        /// <summary>
        /// graphInitialization runs on every visibility change, both when the form is shown and
        /// when it is hidden.
        /// </summary>
        private void Form1_VisibleChanged(object sender, EventArgs e)
        {
            //Инициализация графического интерфейса
            graphInitialization();
        }

        /// <summary>
        /// closeConnectionThread is called before the form finishes closing, so connection work is
        /// asked to stop while the controls still exist. graphDispose runs later, in FormClosed.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            //Закрытие потока соединений
            closeConnectionThread();
        }

        /// <summary>
        /// Runs after FormClosing, so graphics are disposed only once the connection thread has
        /// been asked to close.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Уничтожение графического интерфейса
            graphDispose();
        }

        /// <summary>
        /// Key-press half of the keypad emulation: it only swaps button images to their "_active"
        /// pressed look. Digits, call start and other actions happen in Form1_KeyUp, so holding a
        /// key shows the button pressed without acting. Every image path is plain concatenation, so
        /// ApplicationPath must end with a directory separator.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // When panel29 is visible it takes priority over every page. Only unmodified Return
            // and Escape are handled there, and page-specific keys are ignored.
            if (panel29.Visible == true)
            {
                //Нажатие кнопок верхней и нижней части телефона в режиме звонка
                if ((e.Control == false) && (e.Shift == false) && (e.Alt == false))
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        //Кнопка верхняя
                        panel30.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\up_active.PNG");
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        //Кнопка нижняя
                        panel31.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\down_active.PNG");
                    }
                }
            }
            else
            {
                #region Определение текущей активной вкладки программы
                // The page name is copied under _lockPage so the comparisons below use one
                // consistent value even if another thread changes CurrentPage.
                string _templateCurrentPage;

                lock (_lockPage)
                {
                    _templateCurrentPage = _mainParametrStruct.CurrentPage;
                }
                #endregion

                #region Вкладка входящих и исходящих вызовов
                // Page names are compared as exact strings. They must match the values written by
                // the show...Page methods: "CALL", "TERMINAL" and "SMS". "CONNECT" and "SETTINGS"
                // get no key handling.
                if (_templateCurrentPage == "CALL")
                {
                    // Unmodified keys: top-row digits and numpad digits map to the same panel. For
                    // example, D5 and NumPad5 both light panel17.
                    if ((e.Shift == false) && (e.Alt == false) && (e.Control == false))
                    {
                        switch (e.KeyCode)
                        {                            
                            case Keys.D0:
                            case Keys.NumPad0:
                                panel23.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\0_active.PNG");
                                break;
                            #region Цифры от 1 до 9
                            case Keys.D1:
                            case Keys.NumPad1:
                                panel13.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\1_active.PNG");
                                break;
                            case Keys.D2:
                            case Keys.NumPad2:
                                panel14.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\2_active.PNG");
                                break;
                            case Keys.D3:
                            case Keys.NumPad3:
                                panel15.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\3_active.PNG");
                                break;
                            case Keys.D4:
                            case Keys.NumPad4:
                                panel16.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\4_active.PNG");
                                break;
                            case Keys.D5:
                            case Keys.NumPad5:
                                panel17.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\5_active.PNG");
                                break;
                            case Keys.D6:
                            case Keys.NumPad6:
                                panel18.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\6_active.PNG");
                                break;
                            case Keys.D7:
                            case Keys.NumPad7:
                                panel19.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\7_active.PNG");
                                break;
                            case Keys.D8:
                            case Keys.NumPad8:
                                panel20.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\8_active.PNG");
                                break;
                            case Keys.D9:
                            case Keys.NumPad9:
                                panel21.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\9_active.PNG");
                                break;
                            #endregion
                            case Keys.Add:
                                panel27.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\plus_active.PNG");
                                break;
                            case Keys.Multiply:
                                panel22.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\star_active.PNG");
                                break;
                            case Keys.Delete:
                                panel11.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\clear_active.PNG");
                                break;
                            case Keys.Return:
                                //Кнопка верхняя
                                panel10.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\up_active.PNG");
                                break;
                            case Keys.Escape:
                                //Кнопка нижняя
                                panel12.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\down_active.PNG");
                                break;
                            case Keys.Back:
                                panel28.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\backspace_active.PNG");
                                break;
                        }
                    }
                    else if ((e.Shift == true) && (e.Alt == false) && (e.Control == false))
                    {
                        switch (e.KeyCode)
                        {                            
                            case Keys.D3:
                                panel24.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\resh_active.PNG");
                                break;
                            case Keys.D8:
                                panel22.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\star_active.PNG");                                
                                break;
                            case Keys.Oemplus:
                                panel27.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\plus_active.PNG");
                                break;
                        }
                    }
                }
                #endregion

                #region Вкладка терминала
                else if (_templateCurrentPage == "TERMINAL")
                {
                    // Terminal shortcuts apply only to Ctrl without Alt or Shift. Ctrl+Shift is
                    // handled in the next branch.
                    if ((e.Control == true) && (e.Alt == false) && (e.Shift == false))
                    {
                        switch (e.KeyCode)
                        {                            
                            //Копировать выделенное
                            case Keys.C:
                                // Builds one text block with each selected log line followed by a
                                // newline. Two selected lines "a" and "b" give "a\r\nb\r\n" on
                                // Windows. With nothing selected, an empty string is placed on the
                                // clipboard.
                                string _tempString = string.Empty;
                                for (int i = 0; i < listBox1.SelectedItems.Count; i++)
                                {
                                    _tempString += listBox1.SelectedItems[i].ToString() + Environment.NewLine;
                                }
                                // Clipboard access can fail when another process holds it. Errors
                                // are swallowed, so a failed copy just leaves the clipboard
                                // unchanged.
                                try
                                {
                                    Clipboard.Clear();
                                    // copy=true keeps the data after the application exits. The
                                    // call retries up to 5 times, 200 ms apart, before throwing.
                                    Clipboard.SetDataObject(_tempString, true, 5, 200);
                                }
                                catch
                                {
                                    //Ошибка буфера обмена
                                }
                                break;
                            //Сохранить лог
                            case Keys.S:
                                // _lockLog is held while the log is read and the dialog is open,
                                // so other code taking _lockLog waits until the modal dialog
                                // closes.
                                lock (_lockLog)
                                {
                                    if (listBox1.Items.Count != 0)
                                    {
                                        DateTime _tempDateTime = DateTime.Now;
                                        // Suggested name follows the pattern
                                        // log__HH-mm-ss_dd-MM-yyyy.txt. Hour, minute, second, day
                                        // and month are zero-padded to two digits, for example
                                        // 9:05:07 gives "09-05-07". The year is written unpadded.
                                        saveFileDialog1.FileName = _mainParametrStruct.LogPath +  "log__" + _tempDateTime.Hour.ToString("00") + "-" + _tempDateTime.Minute.ToString("00") + "-" + _tempDateTime.Second.ToString("00") + "_" + 
                                                                    _tempDateTime.Day.ToString("00") + "-" + _tempDateTime.Month.ToString("00") + "-" + _tempDateTime.Year + ".txt";
                                        saveFileDialog1.InitialDirectory = _mainParametrStruct.LogPath;
                                        // The dialog's result is not checked in this method.
                                        saveFileDialog1.ShowDialog();
                                    }
                                    else
                                    {
                                        MessageBox.Show("Лог пуст", "Внимание", MessageBoxButtons.OK);
                                    }
                                }
                                break;
                        }
                    }
                    else if ((e.Control == true) && (e.Alt == false) && (e.Shift == true))
                    {
                        // Ctrl+Shift+N clears the whole terminal log under _lockLog, the same lock
                        // the save shortcut holds.
                        if (e.KeyCode == Keys.N)
                        {
                            lock (_lockLog)
                            {
                                listBox1.Items.Clear();
                            }
                        }
                    }
                }
                #endregion

                #region Вкладка просмотра SMS
                else if (_templateCurrentPage == "SMS")
                {
                    // Up and Down only light their buttons while the matching panel is enabled. A
                    // disabled arrow shows no pressed state.
                    if ((e.Control == false) && (e.Alt == false) && (e.Shift == false))
                    {
                        switch(e.KeyCode)
                        {
                            case Keys.Down:
                                //Кнопка вниз
                                if (panel35.Enabled == true)
                                {
                                    panel35.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\next_active.PNG");
                                }
                                break;
                            case Keys.Up:
                                //Кнопка назад
                                if (panel34.Enabled == true)
                                {
                                    panel34.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\back_active.PNG");
                                }
                                break;
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Key-release half of the keypad emulation: it restores the normal button image and
        /// performs the key's action. In call mode it appends characters to textBox10 or starts a
        /// call or USSD thread. On the SMS page it steps through messages.
        /// </summary>
        private void Form1_KeyUp(object sender, KeyEventArgs e)
        {
            // In call mode, releasing Return or Escape disables the matching panel and sets an
            // event flag. This turns each button into a one-shot action until some other code
            // re-enables the panel.
            if (panel29.Visible == true)
            {
                //Нажатие кнопок верхней и нижней части телефона в режиме звонка
                if ((e.Control == false) && (e.Shift == false) && (e.Alt == false))
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        //Кнопка верхняя
                        panel30.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\up_nonactive.PNG");
                        // The panel is disabled right after its image is set to the inactive look,
                        // so the pressed button stays greyed out.
                        panel30.Enabled = false;
                        // The Return key reports the up button through _buttonCallUpFlag, an event
                        // object that code elsewhere can wait on.
                        _buttonCallUpFlag.Set();
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        //Кнопка нижняя
                        panel31.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\down_nonactive.PNG");
                        panel31.Enabled = false;
                        _buttonCallDownFlag.Set();
                    }
                }
            }
            else
            {
                #region Определение текущей активной вкладки программы
                string _templateCurrentPage;

                lock (_lockPage)
                {
                    _templateCurrentPage = _mainParametrStruct.CurrentPage;
                }
                #endregion

                #region Вкладка входящих и исходящих вызовов
                // Characters are appended to the number on release, so each press-and-release adds
                // exactly one character. Pressing "1", "2", "3" in turn leaves textBox10 as "123".
                if (_templateCurrentPage == "CALL")
                {
                    if ((e.Shift == false) && (e.Alt == false) && (e.Control == false))
                    {
                        switch (e.KeyCode)
                        {
                            case Keys.D0:
                            case Keys.NumPad0:
                                panel23.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\0.PNG");
                                textBox10.Text = textBox10.Text + "0";
                                break;
                            #region Цифры от 1 до 9
                            case Keys.D1:
                            case Keys.NumPad1:
                                panel13.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\1.PNG");
                                textBox10.Text = textBox10.Text + "1";
                                break;
                            case Keys.D2:
                            case Keys.NumPad2:
                                panel14.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\2.PNG");
                                textBox10.Text = textBox10.Text + "2";
                                break;
                            case Keys.D3:
                            case Keys.NumPad3:
                                panel15.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\3.PNG");
                                textBox10.Text = textBox10.Text + "3";
                                break;
                            case Keys.D4:
                            case Keys.NumPad4:
                                panel16.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\4.PNG");
                                textBox10.Text = textBox10.Text + "4";
                                break;
                            case Keys.D5:
                            case Keys.NumPad5:
                                panel17.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\5.PNG");
                                textBox10.Text = textBox10.Text + "5";
                                break;
                            case Keys.D6:
                            case Keys.NumPad6:
                                panel18.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\6.PNG");
                                textBox10.Text = textBox10.Text + "6";
                                break;
                            case Keys.D7:
                            case Keys.NumPad7:
                                panel19.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\7.PNG");
                                textBox10.Text = textBox10.Text + "7";
                                break;
                            case Keys.D8:
                            case Keys.NumPad8:
                                panel20.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\8.PNG");
                                textBox10.Text = textBox10.Text + "8";
                                break;
                            case Keys.D9:
                            case Keys.NumPad9:
                                panel21.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\9.PNG");
                                textBox10.Text = textBox10.Text + "9";
                                break;
                            #endregion
                            case Keys.Add:
                                panel27.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\plus.PNG");
                                textBox10.Text = textBox10.Text + "+";
                                break;
                            case Keys.Multiply:
                                panel22.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\star.PNG");
                                textBox10.Text = textBox10.Text + "*";
                                break;
                            case Keys.Delete:
                                panel11.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\clear.PNG");
                                textBox10.Text = string.Empty;
                                break;
                            // Return dials whatever is typed. Any '#' or '*' in the text routes it
                            // to ussdThread; otherwise it goes to outCallThread. The text is
                            // passed as the thread argument, so later edits to the box do not
                            // affect the running request.
                            case Keys.Return:
                                //Кнопка верхняя
                                panel10.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\up.PNG");
                                if (textBox10.Text.Length > 0)
                                {
                                    // Scans the number character by character. "*100#" matches at
                                    // index 0 and goes to USSD, while "+12345" has neither
                                    // character and becomes an outgoing call.
                                    for (int i = 0; i < textBox10.Text.Length; i++)
                                    {
                                        if (textBox10.Text[i] == '#' || textBox10.Text[i] == '*')
                                        {
                                            Thread _ussdThread = new Thread(ussdThread);
                                            _ussdThread.IsBackground = true;
                                            _ussdThread.Start(textBox10.Text);
                                            // return leaves the whole handler after the USSD
                                            // thread starts, so the call thread below is never
                                            // started for the same text.
                                            return;
                                        }
                                    }
                                    // Background threads do not keep the process alive when the
                                    // form closes.
                                    Thread _outCallThread = new Thread(outCallThread);
                                    _outCallThread.IsBackground = true;
                                    _outCallThread.Start(textBox10.Text);                                                                        
                                }
                                else
                                {
                                    // An empty number starts nothing and only updates the status
                                    // label.
                                    label26.Text = "Статус: введите номер";
                                }
                                break;
                            // Escape first waits up to TimeAsyncResult on _outCallThreadClose,
                            // then on _ussdThreadClose. This blocks the UI thread for up to twice
                            // that time. Because of &&, the second wait is skipped if the first
                            // one times out.
                            case Keys.Escape:
                                //Кнопка нижняя
                                if (_outCallThreadClose.WaitOne(_interfaceParametrStruct.TimeAsyncResult) == true &&
                                    _ussdThreadClose.WaitOne(_interfaceParametrStruct.TimeAsyncResult) == true)
                                {
                                    // Both events were signalled in time, so only the normal down
                                    // image is restored and no hang-up flag is raised.
                                    panel12.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\down.PNG");
                                    break;
                                }
                                // At least one wait timed out. The down button is greyed out and
                                // disabled, and _buttonCallDownFlag is set to signal the hang-up
                                // request.
                                panel12.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\down_nonactive.PNG");
                                panel12.Enabled = false;
                                _buttonCallDownFlag.Set();
                                break;
                            case Keys.Back:
                                panel28.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\backspace.PNG");
                                // Backspace rebuilds the text without its last character, so "123"
                                // becomes "12". An empty box is left as it is.
                                if (textBox10.Text.Length > 0)
                                {
                                    string _tempString = string.Empty;
                                    for (int i = 0; i < textBox10.Text.Length - 1; i++)
                                    {
                                        _tempString += textBox10.Text[i];
                                    }
                                    textBox10.Text = _tempString;
                                }
                                break;
                        }
                    }
                    else if ((e.Shift == true) && (e.Alt == false) && (e.Control == false))
                    {
                        // Shifted keys add the symbol that the matching key-down branch lit: '#',
                        // '*' or '+'.
                        switch (e.KeyCode)
                        {
                            case Keys.D3:
                                panel24.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\resh.PNG");
                                textBox10.Text = textBox10.Text + "#";
                                break;
                            case Keys.D8:
                                panel22.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\star.PNG");
                                textBox10.Text = textBox10.Text + "*";
                                break;
                            case Keys.Oemplus:
                                panel27.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\plus.PNG");
                                textBox10.Text = textBox10.Text + "+";
                                break;
                        }
                    }
                }
                #endregion

                #region Вкладка просмотра SMS
                else if (_templateCurrentPage == "SMS")
                {
                    if ((e.Control == false) && (e.Alt == false) && (e.Shift == false))
                    {
                        switch (e.KeyCode)
                        {
                            // The navigation call runs only while its panel is enabled, matching
                            // the check in Form1_KeyDown.
                            case Keys.Down:
                                //Кнопка вниз
                                if (panel35.Enabled == true)
                                {
                                    panel35.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\next.PNG");
                                    // rewindNext moves to the next SMS after the button image is
                                    // restored.
                                    rewindNext();
                                }
                                break;
                            case Keys.Up:
                                //Кнопка назад
                                if (panel34.Enabled == true)
                                {
                                    panel34.BackgroundImage = System.Drawing.Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\back.PNG");
                                    rewindBack();
                                }
                                break;
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Every show...Page method follows one pattern. The chosen tab label is highlighted with
        /// (240, 239, 235) and the other four are set to white. Exactly one of panel5, panel6,
        /// panel9, panel26 and panel32 is made visible. The page name is then stored for the key
        /// handlers.
        /// </summary>
        private void showConnectionPage()
        {
            label22.BackColor = Color.FromArgb(240, 239, 235);
            label20.BackColor = Color.FromArgb(255, 255, 255);
            label28.BackColor = Color.FromArgb(255, 255, 255);
            label29.BackColor = Color.FromArgb(255, 255, 255);
            label33.BackColor = Color.FromArgb(255, 255, 255);
            panel5.Visible = true;
            panel6.Visible = false;
            panel9.Visible = false;
            panel26.Visible = false;
            panel32.Visible = false;
            // CurrentPage is written under _lockPage because Form1_KeyDown and Form1_KeyUp read it
            // under the same lock.
            lock (_lockPage)
            {
                _mainParametrStruct.CurrentPage = "CONNECT";
            }
            #region Возобновление работы с устройством
            //Если устройство подключено и не находиться в режиме терминала
            if (_mainParametrStruct.TerminalMode == false && _mainParametrStruct.DeviceConnected == true)
            {
                // WaitOne(TimeSpan.Zero) tests whether _pauseActive is set without blocking. The
                // "resumed" line is logged only when work was actually paused. Here it also
                // requires a connected device outside terminal mode.
                if (_pauseActive.WaitOne(TimeSpan.Zero) == true)
                {
                    //Лог
                    DateTime _tempDateTime = DateTime.Now;
                    // Log lines start with a zero-padded "HH:mm:ss>" stamp, for example
                    // "09:05:07>".
                    listBox1.Items.Add(_tempDateTime.Hour.ToString("00") + ":" + _tempDateTime.Minute.ToString("00") + ":" + _tempDateTime.Second.ToString("00") + ">" +
                        "  Выход из терминала, работа с устройством возобновлена");
                    // Setting TopIndex to the last item scrolls the log so the new line is
                    // visible.
                    listBox1.TopIndex = listBox1.Items.Count - 1;
                }
                // _pauseActive is reset under _lockTerminal, the same lock showTerminalPage holds
                // when setting it, so a pause and a resume cannot interleave.
                lock (_lockTerminal)
                {
                    _pauseActive.Reset();
                }
            }
            #endregion
        }

        /// <summary>
        /// Same as showConnectionPage, except that the resume step does not check TerminalMode or
        /// DeviceConnected. Leaving the terminal for this page always clears the pause.
        /// </summary>
        private void showSettingPage()
        {
            label20.BackColor = Color.FromArgb(240, 239, 235);
            label22.BackColor = Color.FromArgb(255, 255, 255);
            label28.BackColor = Color.FromArgb(255, 255, 255);
            label29.BackColor = Color.FromArgb(255, 255, 255);
            label33.BackColor = Color.FromArgb(255, 255, 255);
            panel5.Visible = false;
            panel6.Visible = true;
            panel9.Visible = false;
            panel26.Visible = false;
            panel32.Visible = false;
            lock (_lockPage)
            {
                _mainParametrStruct.CurrentPage = "SETTINGS";
            }
            #region Возобновление работы с устройством
            // The log line is written only if the terminal had set the pause. A plain switch
            // between other pages logs nothing.
            if (_pauseActive.WaitOne(TimeSpan.Zero) == true)
            {
                //Лог
                DateTime _tempDateTime = DateTime.Now;
                listBox1.Items.Add(_tempDateTime.Hour.ToString("00") + ":" + _tempDateTime.Minute.ToString("00") + ":" + _tempDateTime.Second.ToString("00") + ">" +
                    "  Выход из терминала, работа с устройством возобновлена");
                listBox1.TopIndex = listBox1.Items.Count - 1;
            }

            // The reset runs even when the event was not set, so the pause is always clear after
            // this page opens.
            lock (_lockTerminal)
            {
                _pauseActive.Reset();
            }
            #endregion
        }

        /// <summary>
        /// Opens the calls page and sets CurrentPage to "CALL", which enables the dial-pad keys in
        /// the key handlers. Like the settings page, it clears any terminal pause without checking
        /// the connection state.
        /// </summary>
        private void showCallsPage()
        {
            label28.BackColor = Color.FromArgb(240, 239, 235);
            label22.BackColor = Color.FromArgb(255, 255, 255);
            label20.BackColor = Color.FromArgb(255, 255, 255);
            label29.BackColor = Color.FromArgb(255, 255, 255);
            label33.BackColor = Color.FromArgb(255, 255, 255);
            panel5.Visible = false;
            panel6.Visible = false;
            panel9.Visible = true;
            panel26.Visible = false;
            panel32.Visible = false;
            lock (_lockPage)
            {
                _mainParametrStruct.CurrentPage = "CALL";
            }
            #region Возобновление работы с устройством
            if (_pauseActive.WaitOne(TimeSpan.Zero) == true)
            {
                //Лог
                DateTime _tempDateTime = DateTime.Now;
                listBox1.Items.Add(_tempDateTime.Hour.ToString("00") + ":" + _tempDateTime.Minute.ToString("00") + ":" + _tempDateTime.Second.ToString("00") + ">" +
                    "  Выход из терминала, работа с устройством возобновлена");
                listBox1.TopIndex = listBox1.Items.Count - 1;
            }

            lock (_lockTerminal)
            {
                _pauseActive.Reset();
            }
            #endregion
        }

        /// <summary>
        /// Opening the terminal pauses device work. _pauseActive is set only when a device is
        /// connected and TerminalMode is off. The other pages reset it again when they open.
        /// </summary>
        private void showTerminalPage()
        {
            label29.BackColor = Color.FromArgb(240, 239, 235);
            label22.BackColor = Color.FromArgb(255, 255, 255);
            label20.BackColor = Color.FromArgb(255, 255, 255);
            label28.BackColor = Color.FromArgb(255, 255, 255);
            label33.BackColor = Color.FromArgb(255, 255, 255);
            panel5.Visible = false;
            panel6.Visible = false;
            panel9.Visible = false;
            panel26.Visible = true;
            panel32.Visible = false;
            lock (_lockPage)
            {
                _mainParametrStruct.CurrentPage = "TERMINAL";
            }
            #region Приостановка работы с устройством
            //Если устройство подключено и не находиться в режиме терминала
            if (_mainParametrStruct.TerminalMode == false && _mainParametrStruct.DeviceConnected == true)
            {
                // The set and its log line happen together under _lockTerminal, so a concurrent
                // resume cannot slip between them.
                lock (_lockTerminal)
                {
                    _pauseActive.Set();
                    //Лог
                    DateTime _tempDateTime = DateTime.Now;
                    listBox1.Items.Add(_tempDateTime.Hour.ToString("00") + ":" + _tempDateTime.Minute.ToString("00") + ":" + _tempDateTime.Second.ToString("00") + ">" +
                        "  Открытие терминала, работа с устройством приостановлена");
                    listBox1.TopIndex = listBox1.Items.Count - 1;
                }
            }
            #endregion
            // Gives keyboard focus to the log list so that the terminal's copy and selection work
            // on its items.
            listBox1.Focus();
        }

        /// <summary>
        /// Opens the SMS page, clears any terminal pause, and then starts readSMSThread.
        /// </summary>
        private void showSMSPage()
        {
            label33.BackColor = Color.FromArgb(240, 239, 235);
            label22.BackColor = Color.FromArgb(255, 255, 255);
            label20.BackColor = Color.FromArgb(255, 255, 255);
            label28.BackColor = Color.FromArgb(255, 255, 255);
            label29.BackColor = Color.FromArgb(255, 255, 255);
            panel5.Visible = false;
            panel6.Visible = false;
            panel9.Visible = false;
            panel26.Visible = false;
            panel32.Visible = true;            
            lock (_lockPage)
            {
                _mainParametrStruct.CurrentPage = "SMS";
            }
            #region Возобновление работы с устройством
            if (_pauseActive.WaitOne(TimeSpan.Zero) == true)
            {
                //Лог
                DateTime _tempDateTime = DateTime.Now;
                listBox1.Items.Add(_tempDateTime.Hour.ToString("00") + ":" + _tempDateTime.Minute.ToString("00") + ":" + _tempDateTime.Second.ToString("00") + ">" +
                    " Выход из терминала, работа с устройством возобновлена");
                listBox1.TopIndex = listBox1.Items.Count - 1;
            }

            lock (_lockTerminal)
            {
                _pauseActive.Reset();
            }
            #endregion

	// A new background readSMSThread is started, with no argument, each time the page is shown.
	// Switching to SMS repeatedly starts a new reader every time.
	Thread _readSMSThread = new Thread(readSMSThread);
            _readSMSThread.IsBackground = true;
            _readSMSThread.Start();
        }

        #endregion

        #region Дополнительные события графического интерфейса

        /// <summary>
        /// Hover colour for the connection tab label. MouseLeave sets it back to black.
        /// </summary>
        private void label22_MouseEnter(object sender, EventArgs e)
        {
            label22.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label22_MouseLeave(object sender, EventArgs e)
        {
            label22.ForeColor = Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// While the mouse button is pressed the label turns dark blue. This file has no MouseUp
        /// handler to undo it, so the colour stays until MouseLeave resets it to black.
        /// </summary>
        private void label22_MouseDown(object sender, MouseEventArgs e)
        {
            label22.ForeColor = Color.FromArgb(41, 92, 147);
        }
        
        #endregion

        #endregion

    }
}
