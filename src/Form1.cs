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
        #region ФУНКЦИИ ИНТЕРФЕЙСА

        /// <summary>
        /// Интерфейс смены цвета послания для пользователя
        /// </summary>
        /// <param name="_color">Цвет</param>
        void sendSMSBackColorInterface(Color _color)
        {
            // A call from another thread is re-sent through Invoke and waits until the UI thread
            // has applied the colour.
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

            // With an empty list nothing is built, and the arrows and label38 keep their state.
            if (_listSMSStruct.Count != 0) //Если сообщнией больше 0
            {
                int _top = 0; //Начальная высота для добавления панели

                // One panel, label and list box per message, with the same index as in
                // _listSMSStruct.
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

                    labelSMS[i].AutoSize = true;
                    labelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    labelSMS[i].Left = 5;
                    labelSMS[i].Top = 5;
                    labelSMS[i].Width = panelSMS[i].Width - 10;
                    labelSMS[i].Text = "Отправитель: " + _listSMSStruct.PhoneNumber[i] + "\nПолучено: " + _listSMSStruct.Date[i];
                    labelSMS[i].Font = new Font(DefaultFont, FontStyle.Bold);

                    listBoxSMS[i].BorderStyle = BorderStyle.None;
                    listBoxSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    // No selection, so the list box reads as plain text.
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

                    // Splits the text into lines of at most 65 characters, breaking at the last
                    // space before the limit. Example: 150 characters with spaces at 60 and 120
                    // give lines 0–59, 61–119 and a tail 121–149, so the box is 3 × 14 = 42 px
                    // high.
                    while (true)
                    {
                        _max = _top1 + _maxLenght;

                        if (_simbols <= _max)
                        {
                            break;
                        }

                        bool _test = false;
                        string _tempMessage = string.Empty;

                        // The search starts at _max - 1 so no line exceeds 65 characters; with no
                        // space in range the text is cut hard at 65 and no character is dropped.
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

                        // The space at the break is dropped, so each pass moves _top1 forward by
                        // at least one and the loop always ends.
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

                    // The tail is always added, so an empty message still gives one blank line and
                    // a 14 px box.
                    listBoxSMS[i].Items.Add(_tempMessage1);
                    listBoxSMS[i].Height += _height;
                    #endregion

                    // Card height is the 5 px label offset plus label and text heights plus a 10
                    // px margin; the next card starts 5 px below this one.
                    panelSMS[i].Height = labelSMS[i].Top + labelSMS[i].Height + listBoxSMS[i].Height + 10;
                    _top += panelSMS[i].Height + 5;

                    // Handlers go on all three controls so hovering anywhere on the card triggers
                    // them.
                    panelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    labelSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    listBoxSMS[i].MouseEnter += new EventHandler(SMS_MouseEnter);
                    panelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                    labelSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);
                    listBoxSMS[i].MouseLeave += new EventHandler(SMS_MouseLeave);

                    // The menu is attached to the panel only.
                    panelSMS[i].ContextMenuStrip = contextMenuStrip1;

                    panelSMS[i].Show();
                    labelSMS[i].Show();
                    listBoxSMS[i].Show();
                }

                // The next arrow is shown only when the last card ends below the bottom of
                // panel33.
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

            // Only the controls are removed; _listSMSStruct is left as it is. Both arrows and
            // label38 are disabled even when no cards existed.
            if (panelSMS != null)
            {
                for (int i = 0; i < panelSMS.Length; i++)
                {
                    panelSMS[i].Hide();
                    panelSMS[i].Dispose();
                }
            }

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
        void deleteSMSInterafce(int _index)
        {
            if (SelfRefForm1.InvokeRequired)
            {
                DeleteSMS_Delegate _deleteSMS_Delegate = new DeleteSMS_Delegate(deleteSMSInterafce);
                Invoke(_deleteSMS_Delegate, new object[] { _index });
                return;
            }

            int _top = 0; //Начальная высота для добавления панели
            int _height = panelSMS[_index].Height + 5;
            // One slot fewer than the old card count. _index must lie in 0..Count-1 and panelSMS
            // must hold one card per stored message.
            int[] _topPanel = new int[panelSMS.Length - 1];

            for (int i = 0; i < _index; i++)
            {
                _topPanel[i] = panelSMS[i].Top;
            }

            // Cards after the removed one move up by its height plus the 5 px gap, and cards
            // before it keep their place, so the current scroll offset survives the rebuild.
            for (int i = _index; i < panelSMS.Length - 1; i++)
            {
                _topPanel[i] = panelSMS[i + 1].Top - _height;
            }

            // All cards are disposed and recreated from the compacted data; disposing a panel also
            // disposes its label and list box.
            for (int i = 0; i < panelSMS.Length; i++)
            {
                panelSMS[i].Hide();
                panelSMS[i].Dispose();
            }

            #region УДАЛЕНИЕ СООБЩЕНИЯ ИЗ СПИСКА

            // Each array is copied without the entry at _index. The loops run to the old Count, so
            // Count is decreased only after all four arrays are rebuilt.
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

            _listSMSStruct.Count--;
            #endregion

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
                    // Tops come from _topPanel rather than a running sum, which keeps the list
                    // where it was scrolled.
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

                // A first card above the visible area means the list is scrolled down, so the back
                // arrow is shown.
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
                // With no messages left the cards stay removed and only label38 is disabled.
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
            // Checks the target panel itself rather than the form.
            if (_panel.InvokeRequired)
            {
                WaitSMSListPanel_Delegate _waitSMSListPanel_Delegate = new WaitSMSListPanel_Delegate(waitSMSListPanelInterface);
                Invoke(_waitSMSListPanel_Delegate, new object[] { _panel, _left, _top, _filePath, _mode });
                return;
            }

            // The panel always gets a 25 × 25 size at the given point.
            _panel.SetBounds(_left, _top, 25, 25);

            if (_filePath != null)
            {
                // A missing or unreadable image leaves the panel blank instead of throwing.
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

            // Only 1 shows the panel; any other value hides it.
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

            // The old arrays are kept before new ones replace them; the new message goes to index
            // 0 and the rest move down one place.
            string[] _message1 = _listSMSStruct.Message;
            string[] _phoneNumber1 = _listSMSStruct.PhoneNumber;
            string[] _date1 = _listSMSStruct.Date;
            int[] _address1 = _listSMSStruct.Address;

            // Count grows first so the new arrays have room for the added entry. When it was 0 the
            // copy loop runs no times, so the old arrays are never read.
            _listSMSStruct.Count++;
            _listSMSStruct.Message = new string[_listSMSStruct.Count];
            _listSMSStruct.PhoneNumber = new string[_listSMSStruct.Count];
            _listSMSStruct.Date = new string[_listSMSStruct.Count];
            _listSMSStruct.Address = new int[_listSMSStruct.Count];

            _listSMSStruct.Message[0] = _message;
            _listSMSStruct.PhoneNumber[0] = _phoneNumber;
            _listSMSStruct.Date[0] = _date;
            _listSMSStruct.Address[0] = _address;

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

                // The newest card gets a different background colour from the rest.
                if (i == 0)
                {
                    panelSMS[i].BackColor = Color.FromArgb(240, 239, 235);
                }
                else
                {
                    panelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                }

                panelSMS[i].Left = 0;
                // Layout restarts at the top, so adding a message resets any scroll offset;
                // panel34 is not touched here.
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
            // The marshalled call reads the time again, so the logged time is when the UI thread
            // adds the line.
            DateTime _date = DateTime.Now;

            if (_listBox.InvokeRequired)
            {
                ListBoxText_Delegate _listBoxText_Delegate = new ListBoxText_Delegate(listBoxTextInterface);
                Invoke(_listBoxText_Delegate, new object[] { _listBox, _data });
                return;
            }

            // Characters with codes 0–31, such as CR, LF and tab, become spaces so each entry
            // stays on one line and keeps its length.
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

            // Lines take the form "HH:mm:ss>  text", e.g. "09:05:03>  OK"; TopIndex keeps the
            // newest line in view.
            lock (_lockLog)
            {
                _listBox.Items.Add(_date.Hour.ToString("00") + ":" + _date.Minute.ToString("00") + ":" + _date.Second.ToString("00") + ">  " + new string(_tempS.ToArray()));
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

            // Only 1 enables the label; any other value disables it.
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

            // Only 1 enables the box; any other value disables it.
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

            // Only 1 enables the check box; any other value disables it.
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

            // Only 1 enables the panel; any other value disables it.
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

            // A negative value makes ProgressBar throw; a value below the current Value pulls
            // Value down to it.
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

            // The dialog is shown on the UI thread; a background caller stays blocked in Invoke
            // until it is closed.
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
                FormTitle_Delegate _fomTitle_Delegate = new FormTitle_Delegate(formTitleInterface);
                Invoke(_fomTitle_Delegate, new object[] { _title });
                return;
            }

            // Sets the caption of the form held in SelfRefForm1.
            SelfRefForm1.Text = _title;
        }
        #endregion

        #region ФУНКЦИИ ПОТОКА

        /// <summary>
        /// Поток смены BackColor для TextBox
        /// </summary>
        /// <param name="_obj">Объект потока</param>
        void textBoxBackColorThread(object _obj)
        {
            // Reset at the start and Set at the end let another thread wait until the flash has
            // finished.
            _textBoxBackColorThreadClose.Reset();

            TextBoxBackColorStruct _textBoxBackColorStruct = (TextBoxBackColorStruct)_obj;

            // Waits at most TimeAsyncResult for the colour to be applied and goes on even if the
            // wait times out, then keeps the colour for TimeSpan before restoring DefaultColor.
            IAsyncResult _result = SelfRefForm1.BeginInvoke(new TextBoxBackColor_Delegate(textBoxBackColorInterface), new object[] { _textBoxBackColorStruct.TextBox, _textBoxBackColorStruct.NewColor });
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            Thread.Sleep(_textBoxBackColorStruct.TimeSpan);

            _result = SelfRefForm1.BeginInvoke(new TextBoxBackColor_Delegate(textBoxBackColorInterface), new object[] { _textBoxBackColorStruct.TextBox, _textBoxBackColorStruct.DefaultColor });
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            _textBoxBackColorThreadClose.Set();
        }

        /// <summary>
        /// Поток смены BackColor для ComboBox
        /// </summary>
        /// <param name="_obj">Объект потока</param>
        void comboBoxBackColorThread(object _obj)
        {
            _comboBoxBackColorThreadClose.Reset();

            ComboBoxBackColorStruct _comboBoxBackColorStruct = (ComboBoxBackColorStruct)_obj;

            IAsyncResult _result = SelfRefForm1.BeginInvoke(new ComboBoxBackColor_Delegate(comboBoxBackColorInterface), new object[] { _comboBoxBackColorStruct.ComboBox, _comboBoxBackColorStruct.NewColor });
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);

            Thread.Sleep(_comboBoxBackColorStruct.TimeSpan);

            _result = SelfRefForm1.BeginInvoke(new ComboBoxBackColor_Delegate(comboBoxBackColorInterface), new object[] { _comboBoxBackColorStruct.ComboBox, _comboBoxBackColorStruct.DefaultColor });
            // Here the event is signalled before waiting on the restore, so a waiter can resume
            // before DefaultColor is applied.
            _comboBoxBackColorThreadClose.Set();
            _result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
        }
        #endregion
    }
}
