/*
 * Main window of a desktop tool that drives a GSM modem over a serial port. The constructor builds
 * the shared events, interface and program parameters, keypad images and a disconnected start
 * state. The *Interface methods let worker threads change controls: off the UI thread each
 * re-enters itself through a synchronous Invoke, so the calling worker waits until the change is
 * done. The received SMS are kept in the parallel arrays of _listSMSStruct, which must stay in
 * step with the panelSMS, labelSMS and listBoxSMS arrays that draw them; the refresh, new, delete
 * and delete-all methods rebuild or tear down those controls. The two *BackColorThread workers
 * flash a field's colour for a set time and reset and set a close event around their run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO.Ports;

namespace QUAREMEX
{
    /// <summary>
    /// Класс формы
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Создание формы: события потоков, параметры интерфейса и программы, начальное состояние
        /// без подключения
        /// </summary>
        public Form1()
        {
            // Must come first: every control touched below exists only after it runs, including
            // checkBox5, whose designer state is read into TerminalMode.
            InitializeComponent();

            // Most marshalling methods test SelfRefForm1.InvokeRequired, so this reference has to
            // be set before any worker thread can reach them.
            SelfRefForm1 = this;

            // The *Close events start signalled: closeConnectionThread waits on all of them,
            // including those of threads that were never started.
            _threadExit = new ManualResetEvent(false);
            _deviceInitThreadClose = new ManualResetEvent(true);
            _autorizationThreadClose = new ManualResetEvent(true);
            _autorizationSuccess = new ManualResetEvent(false);
            _autorizationFail = new ManualResetEvent(false);
            _autorizationError = new ManualResetEvent(false);
            _autorizationQuit = new ManualResetEvent(false);
            _registrationThreadClose = new ManualResetEvent(true);
            _getSettingsDeviceThreadClose = new ManualResetEvent(true);
            _resetSettingsThreadClose = new ManualResetEvent(true);
            _setSettingsThreadClose = new ManualResetEvent(true);
            _statisticsThreadClose = new ManualResetEvent(true);
            _graphDrawThreadClose = new ManualResetEvent(true);
            _waitDrawThreadClose = new ManualResetEvent(true);
            _inCallThreadClose = new ManualResetEvent(true);
            _inCallTimeThreadClose = new ManualResetEvent(true);
            _getPhoneNumberThreadClose = new ManualResetEvent(true);
            _outCallThreadClose = new ManualResetEvent(true);
            _ussdThreadClose = new ManualResetEvent(true);
            _sendSMSThreadClose = new ManualResetEvent(true);
            _readSMSThreadClose = new ManualResetEvent(true);
            _waitSMSListThreadClose = new ManualResetEvent(true);
            _deleteSMSThreadClose = new ManualResetEvent(true);
            _deleteAllSMSThreadClose = new ManualResetEvent(true);
            _newSMSThreadClose = new ManualResetEvent(true);
            _saveThreadClose = new ManualResetEvent(true);
            _textBoxBackColorThreadClose = new ManualResetEvent(true);
            _comboBoxBackColorThreadClose = new ManualResetEvent(true);
            _setCCLKBackColorThreadClose = new ManualResetEvent(true);
            _sendSMSBackColorThreadClose = new ManualResetEvent(true);
            // These manual-reset flags start unsignalled, so a thread waiting on one blocks until
            // Set, and every waiter is released until Reset is called.
            _pauseActive = new ManualResetEvent(false);
            _refreshStatDataFlag = new ManualResetEvent(false);
            _graphRefresh = new ManualResetEvent(false);
            _waitDrawThreadExit = new ManualResetEvent(false);
            _waitSMSListThreadExit = new ManualResetEvent(false);
            _inCallTimeThreadExit = new ManualResetEvent(false);
            _newCallAnswer = new ManualResetEvent(false);
            _buttonCallUpFlag = new ManualResetEvent(false);
            _buttonCallDownFlag = new ManualResetEvent(false);

            // The UI thread itself waits this long on a terminal send and on the call keys, so it
            // stays short.
            _interfaceParametrStruct.TimeAsyncResult = 500;
            _interfaceParametrStruct.SuccessColor = Color.FromArgb(190, 240, 190);
            _interfaceParametrStruct.ErrorColor = Color.FromArgb(255, 170, 170);
            _interfaceParametrStruct.DefaultColor = Color.FromArgb(255, 255, 255);
            // -1: nothing chosen yet, the boxes show their placeholder texts.
            _interfaceParametrStruct.ComboBox1Index = -1;
            _interfaceParametrStruct.ComboBox2Index = -1;
            _interfaceParametrStruct.ComboBox3Index = -1;
            _interfaceParametrStruct.ComboBox4Index = -1;

            // Image paths further down are built by plain concatenation (ApplicationPath +
            // @"Data\Image\..."), so this value must end with a directory separator. Logs go to
            // the same folder.
            _mainParametrStruct.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
            _mainParametrStruct.LogPath = _mainParametrStruct.ApplicationPath;
            _mainParametrStruct.SizeStatArray = 100;
            _mainParametrStruct.TimeSpanStatisticsThread = TimeSpan.FromSeconds(5);
            // Read once at startup from the checkbox's designer state. Toggling the box later
            // changes this field only if other code copies it again.
            _mainParametrStruct.TerminalMode = checkBox5.Checked;

            // The port object is only created here. It is not configured or opened until a
            // connection is made.
            _bufferRead = string.Empty;
            _comPort = new SerialPort();

            // Placeholder texts for the recipient and message fields of the SMS page.
            textBox13.Text = "Номер получателя";
            richTextBox1.Text = "Текст СМС";

            // Клавиши телефона
            Panel[] _keys = { panel10, panel11, panel12, panel13, panel14, panel15, panel16, panel17, panel18, panel19, panel20, panel21, panel22, panel23, panel24, panel27, panel28 };
            // Parallel to _keys by position: panel10 gets up.PNG, panel11 clear.PNG, and so on.
            // Both arrays must keep the same length and order, because the loop indexes _keyImages
            // with the bound of _keys.
            string[] _keyImages = { "up", "clear", "down", "1", "2", "3", "4", "5", "6", "7", "8", "9", "star", "0", "resh", "plus", "backspace" };
            for (int i = 0; i < _keys.Length; i++)
            {
                // Image.FromFile throws if a file is missing, and then the form is not
                // constructed.
                _keys[i].BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\" + _keyImages[i] + ".PNG");
            }

            // Fills the port list, then puts every control into the disconnected state. That state
            // is also what resetInterface restores after a connection ends.
            refreshPortList(comboBox1);
            resetInterface();
        }

        #region ФУНКЦИИ ИНТЕРФЕЙСА

        /// <summary>
        /// Интерфейс смены цвета послания для пользователя
        /// </summary>
        /// <param name="_color">Цвет</param>
        void sendSMSBackColorInterface(Color _color)
        {
            // Marshalling pattern shared by the interface methods. Off the UI thread the method
            // calls itself through Invoke with the same arguments and returns. Invoke is
            // synchronous, so the worker blocks until the UI thread has run it. On the UI thread
            // the body below runs directly.
            if (SelfRefForm1.InvokeRequired)
            {
                SendSMSBackColor_Delegate _sendSMSBackColor_Delegate = new SendSMSBackColor_Delegate(sendSMSBackColorInterface);
                Invoke(_sendSMSBackColor_Delegate, new object[] { _color });
                return;
            }

            textBox13.BackColor = _color;
            richTextBox1.BackColor = _color;
        }

        /// <summary>
        /// Интерфейс обновления списка SMS
        /// </summary>
        void refreshSMSListInterface()
        {
            if (SelfRefForm1.InvokeRequired)
            {
                RefreshSMSList_Delegate _refreshSMSList_Delegate = new RefreshSMSList_Delegate(refreshSMSListInterface);
                Invoke(_refreshSMSList_Delegate, new object[] { });
                return;
            }

            // With no messages nothing is rebuilt, and any panels and arrays left from before stay
            // as they are.
            if (_listSMSStruct.Count != 0) //Если сообщнией больше 0
            {
                // Running top of the next panel. Panels are stacked down panel33 from 0, each
                // followed by a 5 px gap.
                int _top = 0; //Начальная высота для добавления панели

                panelSMS = new Panel[_listSMSStruct.Count]; //Массив панелей с заголовком отправителя и сообщением
                labelSMS = new Label[_listSMSStruct.Count]; //Массив заголовков отправителя
                listBoxSMS = new ListBox[_listSMSStruct.Count]; //Массив сообщений

                for (int i = 0; i < _listSMSStruct.Count; i++)
                {
                    panelSMS[i] = new Panel();
                    labelSMS[i] = new Label();
                    listBoxSMS[i] = new ListBox();

                    panelSMS[i].Parent = panel33;
                    labelSMS[i].Parent = panelSMS[i];
                    listBoxSMS[i].Parent = panelSMS[i];

                    panelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    panelSMS[i].Left = 0;
                    panelSMS[i].Top = _top;
                    panelSMS[i].Width = panel33.Width;

                    // AutoSize lets the two-line header grow to its text, so labelSMS[i].Height is
                    // only known after Text and Font are set. The list box placement below reads
                    // it.
                    labelSMS[i].AutoSize = true;
                    labelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    labelSMS[i].Left = 5;
                    labelSMS[i].Top = 5;
                    labelSMS[i].Width = panelSMS[i].Width - 10;
                    labelSMS[i].Text = "Отправитель: " + _listSMSStruct.PhoneNumber[i] + "\nПолучено: " + _listSMSStruct.Date[i];
                    labelSMS[i].Font = new Font(DefaultFont, FontStyle.Bold);

                    listBoxSMS[i].BorderStyle = BorderStyle.None;
                    listBoxSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    listBoxSMS[i].SelectionMode = SelectionMode.None;
                    listBoxSMS[i].Left = 5;
                    listBoxSMS[i].Top = labelSMS[i].Top + labelSMS[i].Height + 5;
                    listBoxSMS[i].Width = panelSMS[i].Width - 10;
                    listBoxSMS[i].Height = 0;

                    #region РАЗБОР ТЕКСТА СООБЩЕНИЯ

                    // Word-wraps the message into list box lines of at most 65 characters. Each
                    // line adds 14 px to the list box height.
                    int _simbols = 0;
                    int _top1 = 0;
                    int _max = 0;
                    int _maxLenght = 65;
                    int _height = 14;

                    _simbols = _listSMSStruct.Message[i].Length;

                    while (true)
                    {
                        // Candidate end (exclusive) of the current line: 65 characters from the
                        // current start _top1.
                        _max = _top1 + _maxLenght;

                        // The rest fits on one line and is added after the loop. An empty message
                        // stops here at once and ends up as one empty 14 px line.
                        if (_simbols <= _max)
                        {
                            break;
                        }

                        bool _test = false;
                        string _tempMessage = string.Empty;

                        // Looks back from the last character that would fit for a space, so the
                        // break falls between words. Example: a 100-character message with a space
                        // at index 60 gives _max = 60, and the first line is characters 0..59.
                        for (int j = _max - 1; j >= _top1; j--)
                        {
                            if (_listSMSStruct.Message[i][j] == ' ')
                            {
                                _max = j;
                                _test = true;
                                break;
                            }
                        }

                        // Copies characters _top1 .. _max-1. The space found, if any, is left out
                        // of the line.
                        for (int j = _top1; j < _max; j++)
                        {
                            _tempMessage += _listSMSStruct.Message[i][j];
                        }

                        listBoxSMS[i].Items.Add(_tempMessage);

                        // After a break at a space the next line starts one past it, which drops
                        // the space. In the example _top1 becomes 61, and then 100 <= 61 + 65, so
                        // characters 61..99 form the second and last line (28 px in all).
                        if (_test)
                        {
                            _top1 = _max + 1;
                            _test = false;
                        }
                        else
                        {
                            // No space in the 65-character window: the word is cut hard and the
                            // next line continues at the very next character.
                            _top1 = _max;
                        }

                        listBoxSMS[i].Height += _height;
                    }

                    // The remaining characters from _top1 to the end are always added as the final
                    // line, even if empty.
                    string _tempMessage1 = string.Empty;

                    for (int j = _top1; j < _simbols; j++)
                    {
                        _tempMessage1 += _listSMSStruct.Message[i][j];
                    }

                    listBoxSMS[i].Items.Add(_tempMessage1);
                    listBoxSMS[i].Height += _height;
                    #endregion

                    // Panel height = header top (5) + header height + list box height + 10 px
                    // bottom margin. The list box sits 5 px below the header.
                    panelSMS[i].Height = labelSMS[i].Top + labelSMS[i].Height + listBoxSMS[i].Height + 10;
                    // The next panel starts below this one plus the 5 px gap.
                    _top += panelSMS[i].Height + 5;

                    // Handlers go on all three controls because the mouse over the label or list
                    // box does not raise MouseEnter/MouseLeave on the panel itself.
                    panelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    labelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    listBoxSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    panelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                    labelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                    listBoxSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);

                    // Only the panel carries the context menu, so a right click has to land on the
                    // panel area around the label and list box.
                    panelSMS[i].ContextMenuStrip = contextMenuStrip1;

                    panelSMS[i].Show();
                    labelSMS[i].Show();
                    listBoxSMS[i].Show();
                }

                // The old image is released before a new one is loaded from file. Otherwise each
                // refresh would leave the previous image undisposed.
                panel35.BackgroundImage?.Dispose();
                // The next button becomes active only when the bottom of the last panel lies below
                // the visible height of panel33, i.e. the list overflows.
                if (panelSMS[_listSMSStruct.Count - 1].Top + panelSMS[_listSMSStruct.Count - 1].Height > panel33.Height)
                {
                    panel35.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\next.PNG");
                    panel35.Enabled = true;
                }
                else
                {
                    panel35.BackgroundImage = null;
                    panel35.Enabled = false;
                }

                // At least one message is shown, so label38 is made usable.
                label38.Enabled = true;
            }
        }

        /// <summary>
        /// Интерфейс удаления всех SMS из списка
        /// </summary>
        void deleteAllSMSInterface()
        {
            if (SelfRefForm1.InvokeRequired)
            {
                DeleteAllSMS_Delegate _deleteAllSMS_Delegate = new DeleteAllSMS_Delegate(deleteAllSMSInterface);
                Invoke(_deleteAllSMS_Delegate, new object[] { });
                return;
            }

            // Null before the first list is built. Disposing a panel also disposes its label and
            // list box, since they are its child controls.
            if (panelSMS != null)
            {
                for (int i = 0; i < panelSMS.Length; i++)
                {
                    panelSMS[i].Hide();
                    panelSMS[i].Dispose();
                }
            }

            // Both scroll panels and label38 are turned off. _listSMSStruct and the panelSMS array
            // are not changed here.
            panel34.Enabled = false;
            panel34.BackgroundImage = null;
            panel35.Enabled = false;
            panel35.BackgroundImage = null;
            label38.Enabled = false;
        }

        /// <summary>
        /// Интерфейс удаления выбранного SMS из списка
        /// </summary>
        /// <param name="_index">Индекс сообщения в списке, которое нужно удалить</param>
        void deleteSMSInterface(int _index)
        {
            // Preconditions: panelSMS holds one panel per entry of _listSMSStruct in the same
            // order, and 0 <= _index < _listSMSStruct.Count.
            if (SelfRefForm1.InvokeRequired)
            {
                DeleteSMS_Delegate _deleteSMS_Delegate = new DeleteSMS_Delegate(deleteSMSInterface);
                Invoke(_deleteSMS_Delegate, new object[] { _index });
                return;
            }

            int _top = 0; //Начальная высота для добавления панели
            // Space freed by the removed message: its panel height plus the 5 px gap under it.
            int _height = panelSMS[_index].Height + 5;
            int[] _topPanel = new int[panelSMS.Length - 1];

            // Panels above the removed one keep their current tops. The tops may be negative when
            // the list is scrolled, so the scroll position survives the delete.
            for (int i = 0; i < _index; i++)
            {
                _topPanel[i] = panelSMS[i].Top;
            }

            // Panels below shift up by the freed space. Example: tops 0, 65, 150 with heights 60,
            // 80, 70; deleting index 1 frees 85, so the new tops are 0 and 150 - 85 = 65.
            for (int i = _index; i < panelSMS.Length - 1; i++)
            {
                _topPanel[i] = panelSMS[i + 1].Top - _height;
            }

            // All panels are disposed and rebuilt below rather than moved, because the arrays
            // themselves are reallocated one shorter.
            for (int i = 0; i < panelSMS.Length; i++)
            {
                panelSMS[i].Hide();
                panelSMS[i].Dispose();
            }

            #region УДАЛЕНИЕ СООБЩЕНИЯ ИЗ СПИСКА

            // Each of the four parallel arrays is compacted the same way: copy every entry except
            // _index, with _top reused as the write position, then reset _top to 0 for the next
            // array.
            string[] _message = _listSMSStruct.Message;
            _listSMSStruct.Message = new string[_listSMSStruct.Count - 1];
            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                if (i != _index)
                {
                    _listSMSStruct.Message[_top] = _message[i];
                    _top++;
                }
            }
            _top = 0;

            string[] _phoneNumber = _listSMSStruct.PhoneNumber;
            _listSMSStruct.PhoneNumber = new string[_listSMSStruct.Count - 1];
            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                if (i != _index)
                {
                    _listSMSStruct.PhoneNumber[_top] = _phoneNumber[i];
                    _top++;
                }
            }
            _top = 0;

            string[] _date = _listSMSStruct.Date;
            _listSMSStruct.Date = new string[_listSMSStruct.Count - 1];
            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                if (i != _index)
                {
                    _listSMSStruct.Date[_top] = _date[i];
                    _top++;
                }
            }
            _top = 0;

            int[] _address = _listSMSStruct.Address;
            _listSMSStruct.Address = new int[_listSMSStruct.Count - 1];
            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                if (i != _index)
                {
                    _listSMSStruct.Address[_top] = _address[i];
                    _top++;
                }
            }
            _top = 0;

            // Count is lowered only after all four copy loops, because those loops walk the old
            // length.
            _listSMSStruct.Count--;
            #endregion

            // When the last message is removed, no panels are rebuilt and only label38 is
            // disabled. panel34 and panel35 keep whatever state they had.
            if (_listSMSStruct.Count != 0)
            {
                #region ОБНОВЛЕНИЕ СПИСКА СООБЩЕНИЙ

                panelSMS = new Panel[_listSMSStruct.Count]; //Массив панелей с заголовком отправителя и сообщением
                labelSMS = new Label[_listSMSStruct.Count]; //Массив заголовков отправителя
                listBoxSMS = new ListBox[_listSMSStruct.Count]; //Массив сообщений

                for (int i = 0; i < _listSMSStruct.Count; i++)
                {
                    panelSMS[i] = new Panel();
                    labelSMS[i] = new Label();
                    listBoxSMS[i] = new ListBox();

                    panelSMS[i].Parent = panel33;
                    labelSMS[i].Parent = panelSMS[i];
                    listBoxSMS[i].Parent = panelSMS[i];

                    panelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    panelSMS[i].Left = 0;
                    // Uses the positions saved before disposal instead of stacking from 0, so the
                    // view does not jump.
                    panelSMS[i].Top = _topPanel[i];
                    panelSMS[i].Width = panel33.Width;

                    labelSMS[i].AutoSize = true;
                    labelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    labelSMS[i].Left = 5;
                    labelSMS[i].Top = 5;
                    labelSMS[i].Width = panelSMS[i].Width - 10;
                    labelSMS[i].Text = "Отправитель: " + _listSMSStruct.PhoneNumber[i] + "\nПолучено: " + _listSMSStruct.Date[i];
                    labelSMS[i].Font = new Font(DefaultFont, FontStyle.Bold);

                    listBoxSMS[i].BorderStyle = BorderStyle.None;
                    listBoxSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    listBoxSMS[i].SelectionMode = SelectionMode.None;
                    listBoxSMS[i].Left = 5;
                    listBoxSMS[i].Top = labelSMS[i].Top + labelSMS[i].Height + 5;
                    listBoxSMS[i].Width = panelSMS[i].Width - 10;
                    listBoxSMS[i].Height = 0;

                    #region РАЗБОР ТЕКСТА СООБЩЕНИЯ

                    int _simbols = 0;
                    int _top1 = 0;
                    int _max = 0;
                    int _maxLenght = 65;
                    int _height1 = 14;

                    _simbols = _listSMSStruct.Message[i].Length;

                    while (true)
                    {
                        _max = _top1 + _maxLenght;

                        if (_simbols <= _max)
                        {
                            break;
                        }

                        bool _test = false;
                        string _tempMessage = string.Empty;

                        for (int j = _max - 1; j >= _top1; j--)
                        {
                            if (_listSMSStruct.Message[i][j] == ' ')
                            {
                                _max = j;
                                _test = true;
                                break;
                            }
                        }

                        for (int j = _top1; j < _max; j++)
                        {
                            _tempMessage += _listSMSStruct.Message[i][j];
                        }

                        listBoxSMS[i].Items.Add(_tempMessage);

                        if (_test)
                        {
                            _top1 = _max + 1;
                            _test = false;
                        }
                        else
                        {
                            _top1 = _max;
                        }

                        listBoxSMS[i].Height += _height1;
                    }

                    string _tempMessage1 = string.Empty;

                    for (int j = _top1; j < _simbols; j++)
                    {
                        _tempMessage1 += _listSMSStruct.Message[i][j];
                    }

                    listBoxSMS[i].Items.Add(_tempMessage1);
                    listBoxSMS[i].Height += _height1;
                    #endregion

                    panelSMS[i].Height = labelSMS[i].Top + labelSMS[i].Height + listBoxSMS[i].Height + 10;

                    panelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    labelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    listBoxSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    panelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                    labelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                    listBoxSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);

                    panelSMS[i].ContextMenuStrip = contextMenuStrip1;

                    panelSMS[i].Show();
                    labelSMS[i].Show();
                    listBoxSMS[i].Show();
                }

                panel34.BackgroundImage?.Dispose();
                // The back button is needed only when the first panel has been scrolled above the
                // top edge of panel33.
                if (panelSMS[0].Top < 0)
                {
                    panel34.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\back.PNG");
                    panel34.Enabled = true;
                }
                else
                {
                    panel34.BackgroundImage = null;
                    panel34.Enabled = false;
                }

                panel35.BackgroundImage?.Dispose();
                if (panelSMS[_listSMSStruct.Count - 1].Top + panelSMS[_listSMSStruct.Count - 1].Height > panel33.Height)
                {
                    panel35.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\next.PNG");
                    panel35.Enabled = true;
                }
                else
                {
                    panel35.BackgroundImage = null;
                    panel35.Enabled = false;
                }

                label38.Enabled = true;
                #endregion
            }
            else
            {
                label38.Enabled = false;
            }
        }

        /// <summary>
        /// Интерфейс смены видимости и размера поверхности для ухода потока от границ
        /// </summary>
        /// <param name="_panel">Поверхность</param>
        /// <param name="_left">Левая точка</param>
        /// <param name="_top">Верхняя точка</param>
        /// <param name="_filePath">Путь к изображению</param>
        /// <param name="_mode">Режим</param>
        void waitSMSListPanelInterface(Panel _panel, int _left, int _top, string _filePath, int _mode)
        {
            // Tests the given panel rather than SelfRefForm1, but marshals through the form's
            // Invoke; both live on the UI thread.
            if (_panel.InvokeRequired)
            {
                WaitSMSListPanel_Delegate _waitSMSListPanel_Delegate = new WaitSMSListPanel_Delegate(waitSMSListPanelInterface);
                Invoke(_waitSMSListPanel_Delegate, new object[] { _panel, _left, _top, _filePath, _mode });
                return;
            }

            // The wait indicator is always 25x25 px at the given position.
            _panel.SetBounds(_left, _top, 25, 25);

            if (_filePath != null)
            {
                // Any failure to load the image, such as a missing file, leaves the panel without
                // an image instead of throwing to the caller.
                try
                {
                    _panel.BackgroundImage = Image.FromFile(_filePath);
                }
                catch
                {
                    _panel.BackgroundImage = null;
                }
            }
            else
            {
                _panel.BackgroundImage = null;
            }

            // 1 shows the panel; any other value hides it.
            if (_mode == 1)
            {
                _panel.Visible = true;
            }
            else
            {
                _panel.Visible = false;
            }
        }

        /// <summary>
        /// Интерфейс обновления списка SMS следующим сообщением
        /// </summary>
        /// <param name="_address">Адрес</param>
        /// <param name="_message">Данные SMS</param>
        /// <param name="_phoneNumber">Номер телефона</param>
        /// <param name="_date">Дата</param>
        void newSMSInterface(int _address, string _message, string _phoneNumber, string _date)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                NewSMS_Delegate _newSMS_Delegate = new NewSMS_Delegate(newSMSInterface);
                Invoke(_newSMS_Delegate, new object[] { _address, _message, _phoneNumber, _date });
                return;
            }

            int _top = 0; //Начальная высота для добавления панели

            // panelSMS is null until a list has been shown once. An empty array needs no disposal
            // either.
            if (panelSMS != null)
            {
                if (panelSMS.Length != 0)
                {
                    for (int i = 0; i < panelSMS.Length; i++)
                    {
                        panelSMS[i].Hide();
                        panelSMS[i].Dispose();
                    }
                }
            }

            // Old arrays are kept so their contents can be copied one place down after the new,
            // longer arrays are allocated.
            string[] _message1 = _listSMSStruct.Message;
            string[] _phoneNumber1 = _listSMSStruct.PhoneNumber;
            string[] _date1 = _listSMSStruct.Date;
            int[] _address1 = _listSMSStruct.Address;

            // The new message goes to index 0, so the list is ordered newest first. Example: with
            // 2 stored messages Count becomes 3, the new one takes slot 0 and the old ones move to
            // slots 1 and 2.
            _listSMSStruct.Count++;
            _listSMSStruct.Message = new string[_listSMSStruct.Count];
            _listSMSStruct.PhoneNumber = new string[_listSMSStruct.Count];
            _listSMSStruct.Date = new string[_listSMSStruct.Count];
            _listSMSStruct.Address = new int[_listSMSStruct.Count];

            _listSMSStruct.Message[0] = _message;
            _listSMSStruct.PhoneNumber[0] = _phoneNumber;
            _listSMSStruct.Date[0] = _date;
            _listSMSStruct.Address[0] = _address;

            // With no earlier messages this loop runs zero times, so the old arrays are not read
            // even if they are null.
            for (int i = 0; i < _listSMSStruct.Count - 1; i++)
            {
                _listSMSStruct.Message[i + 1] = _message1[i];
                _listSMSStruct.PhoneNumber[i + 1] = _phoneNumber1[i];
                _listSMSStruct.Date[i + 1] = _date1[i];
                _listSMSStruct.Address[i + 1] = _address1[i];
            }

            panelSMS = new Panel[_listSMSStruct.Count]; //Массив панелей с заголовком отправителя и сообщением
            labelSMS = new Label[_listSMSStruct.Count]; //Массив заголовков отправителя
            listBoxSMS = new ListBox[_listSMSStruct.Count]; //Массив сообщений

            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                panelSMS[i] = new Panel();
                labelSMS[i] = new Label();
                listBoxSMS[i] = new ListBox();

                panelSMS[i].Parent = panel33;
                labelSMS[i].Parent = panelSMS[i];
                listBoxSMS[i].Parent = panelSMS[i];

                // The newest message is drawn in a different background colour from the rest. The
                // label and list box below use the same colour so the panel looks uniform.
                if (i == 0)
                {
                    panelSMS[i].BackColor = Color.FromArgb(240, 239, 235);
                }
                else
                {
                    panelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                }

                panelSMS[i].Left = 0;
                // Layout restarts at top 0 here, so any earlier scroll offset is dropped when a
                // message arrives.
                panelSMS[i].Top = _top;
                panelSMS[i].Width = panel33.Width;

                labelSMS[i].AutoSize = true;
                if (i == 0)
                {
                    labelSMS[i].BackColor = Color.FromArgb(240, 239, 235);
                }
                else
                {
                    labelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                }
                labelSMS[i].Left = 5;
                labelSMS[i].Top = 5;
                labelSMS[i].Width = panelSMS[i].Width - 10;
                labelSMS[i].Text = "Отправитель: " + _listSMSStruct.PhoneNumber[i] + "\nПолучено: " + _listSMSStruct.Date[i];
                labelSMS[i].Font = new Font(DefaultFont, FontStyle.Bold);

                listBoxSMS[i].BorderStyle = BorderStyle.None;
                if (i == 0)
                {
                    listBoxSMS[i].BackColor = Color.FromArgb(240, 239, 235);
                }
                else
                {
                    listBoxSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                }
                listBoxSMS[i].SelectionMode = SelectionMode.None;
                listBoxSMS[i].Left = 5;
                listBoxSMS[i].Top = labelSMS[i].Top + labelSMS[i].Height + 5;
                listBoxSMS[i].Width = panelSMS[i].Width - 10;
                listBoxSMS[i].Height = 0;

                #region РАЗБОР ТЕКСТА СООБЩЕНИЯ

                int _simbols = 0;
                int _top1 = 0;
                int _max = 0;
                int _maxLenght = 65;
                int _height = 14;

                _simbols = _listSMSStruct.Message[i].Length;

                while (true)
                {
                    _max = _top1 + _maxLenght;

                    if (_simbols <= _max)
                    {
                        break;
                    }

                    bool _test = false;
                    string _tempMessage = string.Empty;

                    for (int j = _max - 1; j >= _top1; j--)
                    {
                        if (_listSMSStruct.Message[i][j] == ' ')
                        {
                            _max = j;
                            _test = true;
                            break;
                        }
                    }

                    for (int j = _top1; j < _max; j++)
                    {
                        _tempMessage += _listSMSStruct.Message[i][j];
                    }

                    listBoxSMS[i].Items.Add(_tempMessage);

                    if (_test)
                    {
                        _top1 = _max + 1;
                        _test = false;
                    }
                    else
                    {
                        _top1 = _max;
                    }

                    listBoxSMS[i].Height += _height;
                }

                string _tempMessage1 = string.Empty;

                for (int j = _top1; j < _simbols; j++)
                {
                    _tempMessage1 += _listSMSStruct.Message[i][j];
                }

                listBoxSMS[i].Items.Add(_tempMessage1);
                listBoxSMS[i].Height += _height;
                #endregion

                panelSMS[i].Height = labelSMS[i].Top + labelSMS[i].Height + listBoxSMS[i].Height + 10;
                _top += panelSMS[i].Height + 5;

                panelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                labelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                listBoxSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                panelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                labelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                listBoxSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);

                panelSMS[i].ContextMenuStrip = contextMenuStrip1;

                panelSMS[i].Show();
                labelSMS[i].Show();
                listBoxSMS[i].Show();
            }

            // Only the next button is re-evaluated. panel34 is left unchanged by this method.
            panel35.BackgroundImage?.Dispose();
            if (panelSMS[_listSMSStruct.Count - 1].Top + panelSMS[_listSMSStruct.Count - 1].Height > panel33.Height)
            {
                panel35.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\next.PNG");
                panel35.Enabled = true;
            }
            else
            {
                panel35.BackgroundImage = null;
                panel35.Enabled = false;
            }

            label38.Enabled = true;
        }

        /// <summary>
        /// Интерфейс установки Text для ListBox
        /// </summary>
        /// <param name="_listBox">Окно</param>
        /// <param name="_data">Данные</param>
        void listBoxTextInterface(ListBox _listBox, string _data)
        {
            // On the marshalled path this value is discarded: the re-entered call on the UI thread
            // takes its own time, and that is the one that is logged.
            DateTime _date = DateTime.Now;

            if (_listBox.InvokeRequired)
            {
                ListBoxText_Delegate _listBoxText_Delegate = new ListBoxText_Delegate(listBoxTextInterface);
                Invoke(_listBoxText_Delegate, new object[] { _listBox, _data });
                return;
            }

            // Every control character (code 31 or below, including CR and LF) becomes a space, so
            // a multi-line reply appears as a single list entry.
            char[] _tempS = new char[_data.Length];
            for (int i = 0; i < _data.Length; i++)
            {
                if (_data[i] <= 31)
                {
                    _tempS[i] = ' ';
                }
                else
                {
                    _tempS[i] = _data[i];
                }
            }

            // The add and scroll are done under _lockLog. Each entry reads like "14:03:07>  text".
            lock (_lockLog)
            {
                _listBox.Items.Add(_date.Hour.ToString("00") + ":" + _date.Minute.ToString("00") + ":" + _date.Second.ToString("00") + ">  " + new string(_tempS));
                // Scrolls so the newest entry is the last visible line.
                _listBox.TopIndex = _listBox.Items.Count - 1;
            }
        }

        /// <summary>
        /// Интерфейс установки Text для Label
        /// </summary>
        /// <param name="_label">Окно</param>
        /// <param name="_text">Текст</param>
        void labelTextInterface(Label _label, string _text)
        {
            if (_label.InvokeRequired)
            {
                LabelText_Delegate _labelText_Delegate = new LabelText_Delegate(labelTextInterface);
                Invoke(_labelText_Delegate, new object[] { _label, _text });
                return;
            }

            _label.Text = _text;
        }

        /// <summary>
        /// Интерфейс установки Enabled для Label
        /// </summary>
        /// <param name="_label">Окно</param>
        /// <param name="_mode">Режим</param>
        void labelEnabledInterface(Label _label, int _mode)
        {
            if (_label.InvokeRequired)
            {
                LabelEnabled_Delegate _labelEnabled_Delegate = new LabelEnabled_Delegate(labelEnabledInterface);
                Invoke(_labelEnabled_Delegate, new object[] { _label, _mode });
                return;
            }

            // 1 enables; any other value disables. The other *EnabledInterface methods use the
            // same convention.
            if (_mode == 1)
            {
                _label.Enabled = true;
            }
            else
            {
                _label.Enabled = false;
            }
        }

        /// <summary>
        /// Интерфейс установки Text для TextBox
        /// </summary>
        /// <param name="_textBox">Окно</param>
        /// <param name="_text">Текст</param>
        void textBoxTextInterface(TextBox _textBox, string _text)
        {
            if (_textBox.InvokeRequired)
            {
                TextBoxText_Delegate _textBoxText_Delegate = new TextBoxText_Delegate(textBoxTextInterface);
                Invoke(_textBoxText_Delegate, new object[] { _textBox, _text });
                return;
            }

            _textBox.Text = _text;
        }

        /// <summary>
        /// Интерфейс установки Enabled для TextBox
        /// </summary>
        /// <param name="_textBox">Окно</param>
        /// <param name="_mode">Режим</param>
        void textBoxEnabledInterface(TextBox _textBox, int _mode)
        {
            if (_textBox.InvokeRequired)
            {
                TextBoxEnabled_Delegate _textBoxEnabled_Delegate = new TextBoxEnabled_Delegate(textBoxEnabledInterface);
                Invoke(_textBoxEnabled_Delegate, new object[] { _textBox, _mode });
                return;
            }

            if (_mode == 1)
            {
                _textBox.Enabled = true;
            }
            else
            {
                _textBox.Enabled = false;
            }
        }

        /// <summary>
        /// Интерфейс установки цвета TextBox
        /// </summary>
        /// <param name="_textBox">Окно</param>
        /// <param name="_color">Цвет</param>
        void textBoxBackColorInterface(TextBox _textBox, Color _color)
        {
            if (_textBox.InvokeRequired)
            {
                TextBoxBackColor_Delegate _textBoxBackColor_Delegate = new TextBoxBackColor_Delegate(textBoxBackColorInterface);
                Invoke(_textBoxBackColor_Delegate, new object[] { _textBox, _color });
                return;
            }

            _textBox.BackColor = _color;
        }

        /// <summary>
        /// Интерфейс установки цвета ComboBox
        /// </summary>
        /// <param name="_comboBox">Окно</param>
        /// <param name="_color">Цвет</param>
        void comboBoxBackColorInterface(ComboBox _comboBox, Color _color)
        {
            if (_comboBox.InvokeRequired)
            {
                ComboBoxBackColor_Delegate _comboBoxBackColor_Delegate = new ComboBoxBackColor_Delegate(comboBoxBackColorInterface);
                Invoke(_comboBoxBackColor_Delegate, new object[] { _comboBox, _color });
                return;
            }

            _comboBox.BackColor = _color;
        }

        /// <summary>
        /// Интерфейс установки Enabled для CheckBox
        /// </summary>
        /// <param name="_checkBox">Окно</param>
        /// <param name="_mode">Режим</param>
        void checkBoxEnabledInterface(CheckBox _checkBox, int _mode)
        {
            if (_checkBox.InvokeRequired)
            {
                CheckBoxEnabled_Delegate _checkBoxEnabled_Delegate = new CheckBoxEnabled_Delegate(checkBoxEnabledInterface);
                Invoke(_checkBoxEnabled_Delegate, new object[] { _checkBox, _mode });
                return;
            }

            if (_mode == 1)
            {
                _checkBox.Enabled = true;
            }
            else
            {
                _checkBox.Enabled = false;
            }
        }

        /// <summary>
        /// Интерфейс установки Enabled для Panel
        /// </summary>
        /// <param name="_panel">Окно</param>
        /// <param name="_mode">Режим</param>
        void panelEnabledInterface(Panel _panel, int _mode)
        {
            if (_panel.InvokeRequired)
            {
                PanelEnabled_Delegate _panelEnabled_Delegate = new PanelEnabled_Delegate(panelEnabledInterface);
                Invoke(_panelEnabled_Delegate, new object[] { _panel, _mode });
                return;
            }

            if (_mode == 1)
            {
                _panel.Enabled = true;
            }
            else
            {
                _panel.Enabled = false;
            }
        }

        /// <summary>
        /// Интерфейс установки Maximum для ProgressBar
        /// </summary>
        /// <param name="_progressBar">Окно</param>
        /// <param name="_maximum">Длина</param>
        void progressBarMaximumInterface(ProgressBar _progressBar, int _maximum)
        {
            if (_progressBar.InvokeRequired)
            {
                ProgressBarMaximum_Delegate _progressBarMaximum_Delegate = new ProgressBarMaximum_Delegate(progressBarMaximumInterface);
                Invoke(_progressBarMaximum_Delegate, new object[] { _progressBar, _maximum });
                return;
            }

            // Only Maximum is changed here. The bar's Value is set separately through
            // progressBarInfoInterface.
            _progressBar.Maximum = _maximum;
        }

        /// <summary>
        /// Интерфейс сообщения
        /// </summary>
        /// <param name="_text">Текст сообщения</param>
        /// <param name="_title">Заголовок окна сообщения</param>
        /// <param name="_messageBoxButtons">Кнопки окна сообщения</param>
        void messageBoxInterface(string _text, string _title, MessageBoxButtons _messageBoxButtons)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                MessageBox_Delegate _messageBox_Delegate = new MessageBox_Delegate(messageBoxInterface);
                Invoke(_messageBox_Delegate, new object[] { _text, _title, _messageBoxButtons });
                return;
            }

            // Shown modal on the UI thread and the result is ignored. A worker that reached here
            // through Invoke stays blocked until the box is closed.
            MessageBox.Show(_text, _title, _messageBoxButtons);
        }

        /// <summary>
        /// Интерфейс заголовка окна
        /// </summary>
        /// <param name="_title">Заголовок</param>
        void formTitleInterface(string _title)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                FormTitle_Delegate _formTitle_Delegate = new FormTitle_Delegate(formTitleInterface);
                Invoke(_formTitle_Delegate, new object[] { _title });
                return;
            }

            SelfRefForm1.Text = _title;
        }

        /// <summary>
        /// Интерфейс вывода состояния и хода подключения
        /// </summary>
        /// <param name="_label">Строка состояния</param>
        /// <param name="_progressBar">Индикатор</param>
        /// <param name="_text">Текст</param>
        /// <param name="_value">Значение индикатора, от 0 до 47</param>
        void progressBarInfoInterface(Label _label, ProgressBar _progressBar, string _text, int _value)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                ProgressBarInfo_Delegate _progressBarInfo_Delegate = new ProgressBarInfo_Delegate(progressBarInfoInterface);
                Invoke(_progressBarInfo_Delegate, new object[] { _label, _progressBar, _text, _value });
                return;
            }

            _label.Text = _text;
            // ProgressBar throws ArgumentOutOfRangeException for a value outside Minimum..Maximum.
            // Callers must stay within the bar's range, documented as 0..47.
            _progressBar.Value = _value;
        }

        /// <summary>
        /// Интерфейс вывода параметров, прочитанных из устройства
        /// </summary>
        void deviceInfoOutInterface()
        {
            if (SelfRefForm1.InvokeRequired)
            {
                DeviceInfoOut_Delegate _deviceInfoOut_Delegate = new DeviceInfoOut_Delegate(deviceInfoOutInterface);
                Invoke(_deviceInfoOut_Delegate, new object[] { });
                return;
            }

            // Each button array is parallel by position to its value array. The button whose value
            // equals the device's setting is checked; for example, IPR 115200 checks radioButton8
            // and IPR 0 checks radioButton9.
            RadioButton[] _iprButtons = { radioButton3, radioButton4, radioButton5, radioButton6, radioButton7, radioButton8, radioButton9 };
            int[] _iprValues = { 4800, 9600, 19200, 38400, 57600, 115200, 0 };
            RadioButton[] _cscsButtons = { radioButton26, radioButton25, radioButton24, radioButton23, radioButton22, radioButton21, radioButton20 };
            string[] _cscsValues = { "IRA", "GSM", "UCS2", "HEX", "PCCP", "PCDN", "8859-1" };

            // A value not read yet (-4 or empty) checks no radio button of its group and leaves
            // its field empty.
            lock (lockSettingsDevice)
            {
                label2.Text = "IMEI: " + _deviceParametrStruct.IMEI + "\nМодуль: " + _deviceParametrStruct.IdModule +
                              "\nРевизия: " + _deviceParametrStruct.Revision + "\nОператор: " + _deviceParametrStruct.COPS +
                              "\nСеть: " + _deviceParametrStruct.CREGLocale;

                // A flag value other than 1, including the not-read marker, leaves the box
                // unchecked.
                checkBox1.Checked = _deviceParametrStruct.ATE == 1;
                checkBox2.Checked = _deviceParametrStruct.CLIP == 1;
                checkBox3.Checked = _deviceParametrStruct.GSMBUSY == 1;
                checkBox4.Checked = _deviceParametrStruct.CSCB == 1;

                for (int i = 0; i < _iprButtons.Length; i++)
                {
                    _iprButtons[i].Checked = _deviceParametrStruct.IPR == _iprValues[i];
                }
                // Each setting has one radio button per accepted value. A value matching none of
                // them leaves the whole group unchecked.
                radioButton10.Checked = _deviceParametrStruct.ATV == 0;
                radioButton11.Checked = _deviceParametrStruct.ATV == 1;
                radioButton13.Checked = _deviceParametrStruct.CMGF == 0;
                radioButton12.Checked = _deviceParametrStruct.CMGF == 1;
                radioButton14.Checked = _deviceParametrStruct.CMEE == 0;
                radioButton15.Checked = _deviceParametrStruct.CMEE == 1;
                radioButton16.Checked = _deviceParametrStruct.CMEE == 2;
                radioButton17.Checked = _deviceParametrStruct.CREGMode == 0;
                radioButton18.Checked = _deviceParametrStruct.CREGMode == 1;
                radioButton19.Checked = _deviceParametrStruct.CREGMode == 2;
                for (int i = 0; i < _cscsButtons.Length; i++)
                {
                    _cscsButtons[i].Checked = _deviceParametrStruct.CSCS == _cscsValues[i];
                }

                // A negative ATS0 means nothing has been read, so the field is cleared.
                textBox9.Text = _deviceParametrStruct.ATS0 < 0 ? string.Empty : _deviceParametrStruct.ATS0.ToString();

                // The month is used as a 1-based index into comboBox4's items, so the list must
                // hold the twelve months in order. Any month outside 1..12 leaves every clock
                // field as it was. Example: CCLKMonts 3 shows comboBox4.Items[2]; day 5 shows as
                // "05".
                if (_deviceParametrStruct.CCLKMonts >= 1 && _deviceParametrStruct.CCLKMonts <= 12)
                {
                    textBox3.Text = _deviceParametrStruct.CCLKDay.ToString("00");
                    comboBox4.Text = comboBox4.Items[_deviceParametrStruct.CCLKMonts - 1].ToString();
                    textBox4.Text = _deviceParametrStruct.CCLKYear.ToString("00");
                    textBox5.Text = _deviceParametrStruct.CCLKHour.ToString("00");
                    textBox6.Text = _deviceParametrStruct.CCLKMinute.ToString("00");
                    textBox7.Text = _deviceParametrStruct.CCLKSecond.ToString("00");
                    textBox8.Text = _deviceParametrStruct.CCLKTimeZone.ToString("00");
                }
            }
        }

        /// <summary>
        /// Интерфейс доступа к вкладкам: 1 - доступна, 0 - нет
        /// </summary>
        /// <param name="_page1">Подключение</param>
        /// <param name="_page2">Настройки</param>
        /// <param name="_page3">СМС, только в текстовом режиме (CMGF = 1)</param>
        /// <param name="_page4">Звонки</param>
        /// <param name="_page5">Терминал</param>
        /// <param name="_page6">Выбор шага статистики</param>
        void pagesEnabledInterface(int _page1, int _page2, int _page3, int _page4, int _page5, int _page6)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                PagesEnabled_Delegate _pagesEnabled_Delegate = new PagesEnabled_Delegate(pagesEnabledInterface);
                Invoke(_pagesEnabled_Delegate, new object[] { _page1, _page2, _page3, _page4, _page5, _page6 });
                return;
            }

            // A value of 1 enables a page header and any other value disables it. The sixth
            // argument controls the statistics step combo box rather than a page.
            label22.Enabled = _page1 == 1;
            label20.Enabled = _page2 == 1;
            label33.Enabled = _page3 == 1;
            label28.Enabled = _page4 == 1;
            label29.Enabled = _page5 == 1;
            comboBox3.Enabled = _page6 == 1;
        }

        /// <summary>
        /// Интерфейс вывода статистики: уровень сигнала в дБм на шкале графика и напряжение питания
        /// </summary>
        /// <param name="_label">Окно</param>
        /// <param name="_level">Уровень сигнала AT+CSQ, 0..31</param>
        /// <param name="_voltage">Напряжение, В</param>
        void statisticsInfoInterface(Label _label, int _level, float _voltage)
        {
            // Worked example for the text below: _level 31 gives -115 + 2.03 × 31 = -52.07, shown
            // as -52.1 dBm. Voltage 4.1 shows as 4.10. InvariantCulture keeps a dot as the decimal
            // separator whatever the system locale.
            if (SelfRefForm1.InvokeRequired)
            {
                StatisticsInfo_Delegate _statisticsInfo_Delegate = new StatisticsInfo_Delegate(statisticsInfoInterface);
                Invoke(_statisticsInfo_Delegate, new object[] { _label, _level, _voltage });
                return;
            }

            // The graph's axis: 0 is -115 дБм, 10 is -94.7 and 20 is -74.4, 2.03 дБм a step.
            _label.Text = "Уровень сигнала: " + (-115f + 2.03f * _level).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " дБм\n" +
                          "Напряжение питания: " + _voltage.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " В";
        }

        /// <summary>
        /// Интерфейс ожидания над двумя графиками
        /// </summary>
        void waitDrawPanelInterface(Panel _panel1, Panel _panel2, int _left1, int _left2, int _top1, int _top2, string _filePath, int _mode)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                WaitDrawPanel_Delegate _waitDrawPanel_Delegate = new WaitDrawPanel_Delegate(waitDrawPanelInterface);
                Invoke(_waitDrawPanel_Delegate, new object[] { _panel1, _panel2, _left1, _left2, _top1, _top2, _filePath, _mode });
                return;
            }

            // Already on the UI thread here, so both calls skip their own marshalling and run
            // directly with the same image path and mode.
            waitSMSListPanelInterface(_panel1, _left1, _top1, _filePath, _mode);
            waitSMSListPanelInterface(_panel2, _left2, _top2, _filePath, _mode);
        }

        /// <summary>
        /// Интерфейс ввода кода SIM-карты; окно не открывается второй раз, пока открыто первое
        /// </summary>
        /// <param name="_title">Заголовок</param>
        /// <param name="_text1">Подпись первого поля</param>
        /// <param name="_text2">Подпись второго поля</param>
        /// <param name="_newPINEnabled">Показать второе поле (новый PIN)</param>
        void autorizationInterface(string _title, string _text1, string _text2, bool _newPINEnabled)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                Autorization_Delegate _autorization_Delegate = new Autorization_Delegate(autorizationInterface);
                Invoke(_autorization_Delegate, new object[] { _title, _text1, _text2, _newPINEnabled });
                return;
            }

            // The check and the set happen under one lock, so of two concurrent requests only the
            // first opens a dialog and the second returns at once.
            lock (_lockPINForm)
            {
                if (_interfaceParametrStruct.PINFormShow)
                {
                    return;
                }
                _interfaceParametrStruct.PINFormShow = true;
            }

            // The second label and the panel3/panel4 pair are shown only when a new code is asked
            // for.
            Form2 _form2 = new Form2();
            _form2.Text = _title;
            _form2.label2.Text = _text1;
            _form2.label3.Text = _text2;
            _form2.label3.Visible = _newPINEnabled;
            _form2.panel3.Visible = _newPINEnabled;
            _form2.panel4.Visible = _newPINEnabled;
            // ShowDialog blocks until the dialog closes, and so does the worker that reached here
            // through Invoke. PINFormShow is not cleared here; resetInterface clears it.
            _form2.ShowDialog(this);
        }

        /// <summary>
        /// Интерфейс входящего звонка: 1 - показать, 0 - скрыть и очистить
        /// </summary>
        /// <param name="_mode">Режим</param>
        void inCallInterface(int _mode)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                InCallInterface_Delegate _inCallInterface_Delegate = new InCallInterface_Delegate(inCallInterface);
                Invoke(_inCallInterface_Delegate, new object[] { _mode });
                return;
            }

            // 1 loads the two call key images, enables them, and brings panel29 in front of the
            // other controls so the incoming-call view covers the page.
            if (_mode == 1)
            {
                panel30.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\up.PNG");
                panel31.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down.PNG");
                panel30.Enabled = true;
                panel31.Enabled = true;
                textBox12.Text = "Входящий вызов";
                panel29.BringToFront();
                panel29.Visible = true;
            }
            else
            {
                // Any other mode hides the view and clears both call fields, so the next call
                // starts from empty fields.
                panel29.Visible = false;
                textBox11.Text = string.Empty;
                textBox12.Text = string.Empty;
            }
        }

        /// <summary>
        /// Интерфейс исходящего звонка и USSD: 0 - начало, 1 - окончание с результатом
        /// </summary>
        /// <param name="_text">Результат</param>
        /// <param name="_mode">Режим</param>
        void outCallallInterface(string _text, int _mode)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                OutCallInterface_Delegate _outCallInterface_Delegate = new OutCallInterface_Delegate(outCallallInterface);
                Invoke(_outCallInterface_Delegate, new object[] { _text, _mode });
                return;
            }

            // The status text is updated for both modes. Only the end of a call, mode 1, restores
            // the key below.
            label26.Text = "Статус: " + _text;

            // panel12_MouseUp disables the hang-up key while a call runs; it is usable again at
            // the end.
            if (_mode == 1)
            {
                panel12.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down.PNG");
                panel12.Enabled = true;
            }
        }

        /// <summary>
        /// Интерфейс смены цвета полей часов
        /// </summary>
        /// <param name="_color">Цвет</param>
        void setCCLKInterface(Color _color)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                SetCCLK_Delegate _setCCLK_Delegate = new SetCCLK_Delegate(setCCLKInterface);
                Invoke(_setCCLK_Delegate, new object[] { _color });
                return;
            }

            // All seven clock fields are coloured together, so one call marks the whole date and
            // time entry as success, error or default.
            textBox3.BackColor = _color;
            comboBox4.BackColor = _color;
            textBox4.BackColor = _color;
            textBox5.BackColor = _color;
            textBox6.BackColor = _color;
            textBox7.BackColor = _color;
            textBox8.BackColor = _color;
        }

        /// <summary>
        /// Интерфейс возврата окна в состояние без подключения
        /// </summary>
        void resetInterface()
        {
            if (SelfRefForm1.InvokeRequired)
            {
                ResetInterface_Delegate _resetInterface_Delegate = new ResetInterface_Delegate(resetInterface);
                Invoke(_resetInterface_Delegate, new object[] { });
                return;
            }

            // Controls for choosing the port and options are unlocked again, while textBox1 and
            // label30 are locked.
            label1.Text = "Подключить";
            comboBox1.Enabled = comboBox2.Enabled = checkBox5.Enabled = groupBox1.Enabled = true;
            textBox1.Enabled = label30.Enabled = false;
            // Only the connection page, the terminal and the statistics step stay usable.
            // Settings, SMS and calls need a connection.
            pagesEnabledInterface(1, 0, 0, 0, 1, 1);
            // Hides and clears any incoming-call view left from the ended session.
            inCallInterface(0);

            // A code dialog left open by a stopped initialisation does not keep the next one away.
            lock (_lockPINForm)
            {
                _interfaceParametrStruct.PINFormShow = false;
            }

            label4.Text = "Подключение не установлено";
            progressBar1.Value = progressBar1.Minimum;
            // Changes the title only if it contains "[Подключен]". Otherwise the title stays as it
            // is.
            Text = Text.Replace("[Подключен]", "[Не подключен]");
            // The connection page is shown last, once every control is in its disconnected state.
            showConnectionPage();
        }
        #endregion

        #region ФУНКЦИИ ПОТОКА

        /// <summary>
        /// Поток смены BackColor для TextBox
        /// </summary>
        /// <param name="_obj">Объект потока</param>
        void textBoxBackColorThread(object _obj)
        {
            // The close event is unsignalled for the whole run, so a thread waiting on it blocks
            // until the colour is restored. _obj must be a boxed TextBoxBackColorStruct.
            _textBoxBackColorThreadClose.Reset();

            TextBoxBackColorStruct _textBoxBackColorStruct = (TextBoxBackColorStruct)_obj;

            // BeginInvoke queues the change and returns. The wait gives the UI thread up to
            // TimeAsyncResult (500 ms) to apply it, and after that the thread goes on even if the
            // change is still queued.
            IAsyncResult _result = SelfRefForm1.BeginInvoke(new TextBoxBackColor_Delegate(textBoxBackColorInterface), new object[] { _textBoxBackColorStruct.TextBox, _textBoxBackColorStruct.NewColor });
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // The new colour stays visible for this long before the default is put back.
            Thread.Sleep(_textBoxBackColorStruct.TimeSpan);

            _result = SelfRefForm1.BeginInvoke(new TextBoxBackColor_Delegate(textBoxBackColorInterface), new object[] { _textBoxBackColorStruct.TextBox, _textBoxBackColorStruct.DefaultColor });
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            // Signalled only after the restore has run or its wait has timed out.
            _textBoxBackColorThreadClose.Set();
        }

        /// <summary>
        /// Поток смены BackColor для ComboBox
        /// </summary>
        /// <param name="_obj">Объект потока</param>
        void comboBoxBackColorThread(object _obj)
        {
            // Same flash sequence as for text boxes, applied to a ComboBox. _obj must be a boxed
            // ComboBoxBackColorStruct.
            _comboBoxBackColorThreadClose.Reset();

            ComboBoxBackColorStruct _comboBoxBackColorStruct = (ComboBoxBackColorStruct)_obj;

            IAsyncResult _result = SelfRefForm1.BeginInvoke(new ComboBoxBackColor_Delegate(comboBoxBackColorInterface), new object[] { _comboBoxBackColorStruct.ComboBox, _comboBoxBackColorStruct.NewColor });
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            Thread.Sleep(_comboBoxBackColorStruct.TimeSpan);

            _result = SelfRefForm1.BeginInvoke(new ComboBoxBackColor_Delegate(comboBoxBackColorInterface), new object[] { _comboBoxBackColorStruct.ComboBox, _comboBoxBackColorStruct.DefaultColor });
            // Here the close event is set before waiting on the restore, so a thread waiting on it
            // can go on while the default colour is still queued on the UI thread.
            _comboBoxBackColorThreadClose.Set();
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
        }
        #endregion
    }
}
