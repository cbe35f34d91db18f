/*
 * Handles user input on the form for the connection, terminal, log and device-settings areas, and
 * turns clicks, key presses and list choices into updates of shared state and background work.
 * Most labels here act as buttons: they change color on hover and press, and on release they
 * switch page, toggle the serial connection, send terminal text, or clear or save the log. Combo
 * box choices are stored as indices in _interfaceParametrStruct and used to undo typed text, and
 * the statistics period is written into _mainParametrStruct under _lockGraph. Device
 * initialization, disconnection, log saving, text-box color feedback and each device setting
 * change run on a new background thread, so the UI thread only gathers inputs and starts the work.
 * Radio-button setting changes start their thread only when three close events are all signaled,
 * while check boxes invert the value last stored in _deviceParametrStruct under
 * lockSettingsDevice.
 */
namespace QUAREMEX
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Sets the hover color on release, since the pointer is still over the label, and then
        /// switches to the connection page; the other page links release in the same order.
        /// </summary>
        private void label22_MouseUp(object sender, MouseEventArgs e)
        {
            this.label22.ForeColor = Color.FromArgb(147, 214, 249);
            this.showConnectionPage();
        }

        /// <summary>
        /// Light blue while the pointer is over the label. Together with black on leave and dark
        /// blue on press, this three-color cycle gives each clickable label button-like feedback,
        /// and the same cycle repeats for every label below.
        /// </summary>
        private void label20_MouseEnter(object sender, EventArgs e)
        {
            this.label20.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label20_MouseLeave(object sender, EventArgs e)
        {
            this.label20.ForeColor = Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// Dark blue marks the pressed state until MouseUp replaces it.
        /// </summary>
        private void label20_MouseDown(object sender, MouseEventArgs e)
        {
            this.label20.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Releasing the settings link restores the hover color and opens the settings page.
        /// </summary>
        private void label20_MouseUp(object sender, MouseEventArgs e)
        {
            this.label20.ForeColor = Color.FromArgb(147, 214, 249);
            this.showSettingPage();
        }

        private void label28_MouseEnter(object sender, EventArgs e)
        {
            this.label28.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label28_MouseLeave(object sender, EventArgs e)
        {
            this.label28.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label28_MouseDown(object sender, MouseEventArgs e)
        {
            this.label28.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Same release pattern as the other page links, opening the calls page.
        /// </summary>
        private void label28_MouseUp(object sender, MouseEventArgs e)
        {
            this.label28.ForeColor = Color.FromArgb(147, 214, 249);
            this.showCallsPage();
        }

        private void label29_MouseEnter(object sender, EventArgs e)
        {
            this.label29.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label29_MouseLeave(object sender, EventArgs e)
        {
            this.label29.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label29_MouseDown(object sender, MouseEventArgs e)
        {
            this.label29.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Opens the terminal page. label1_MouseUp disables label29 once connecting starts, which
        /// stops the page from being opened through this link from then on.
        /// </summary>
        private void label29_MouseUp(object sender, MouseEventArgs e)
        {
            this.label29.ForeColor = Color.FromArgb(147, 214, 249);
            this.showTerminalPage();
        }

        private void label33_MouseEnter(object sender, EventArgs e)
        {
            this.label33.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label33_MouseLeave(object sender, EventArgs e)
        {
            this.label33.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label33_MouseDown(object sender, MouseEventArgs e)
        {
            this.label33.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Opens the SMS page with the same release pattern.
        /// </summary>
        private void label33_MouseUp(object sender, MouseEventArgs e)
        {
            this.label33.ForeColor = Color.FromArgb(147, 214, 249);
            this.showSMSPage();
        }

        /// <summary>
        /// Stores the chosen port index so that comboBox1_TextUpdate can put the list text back.
        /// SelectedIndex is -1 when no item is selected.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._interfaceParametrStruct.ComboBox1Index = this.comboBox1.SelectedIndex;
        }

        /// <summary>
        /// Runs when the user types into the box and replaces the typed text with the last selected
        /// item, or with the placeholder "COM-порт" if nothing was chosen, so the text is always a
        /// list item or the placeholder. label1_MouseUp compares against this exact placeholder, so
        /// the two strings must be changed together.
        /// </summary>
        private void comboBox1_TextUpdate(object sender, EventArgs e)
        {
            if (this._interfaceParametrStruct.ComboBox1Index != -1)
            {
                // Assumes that ComboBox1Index still falls within the current Items count.
                this.comboBox1.Text = this.comboBox1.Items[this._interfaceParametrStruct.ComboBox1Index].ToString();
            }
            else
            {
                this.comboBox1.Text = "COM-порт";
            }
        }

        /// <summary>
        /// Calls refreshPortList with this combo box each time its list is about to open, so the
        /// port list is updated before the user picks from it.
        /// </summary>
        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            this.refreshPortList(this.comboBox1);
        }

        /// <summary>
        /// Stores the baud-rate index for comboBox2_TextUpdate, the same way as for the port box.
        /// </summary>
        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._interfaceParametrStruct.ComboBox2Index = this.comboBox2.SelectedIndex;
        }

        /// <summary>
        /// Undoes typing in the baud-rate box. The "Baud Rate" placeholder is the exact value
        /// label1_MouseUp tests for, so a rate can only come from the list items.
        /// </summary>
        private void comboBox2_TextUpdate(object sender, EventArgs e)
        {
            if (this._interfaceParametrStruct.ComboBox2Index != -1)
            {
                this.comboBox2.Text = this.comboBox2.Items[this._interfaceParametrStruct.ComboBox2Index].ToString();
            }
            else
            {
                this.comboBox2.Text = "Baud Rate";
            }
        }

        /// <summary>
        /// label1 uses the same hover and press colors as the page links, but its release sets
        /// black rather than light blue.
        /// </summary>
        private void label1_MouseEnter(object sender, EventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label1_MouseDown(object sender, MouseEventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Connect/disconnect toggle that uses its own text as the state. "Подключить" means a
        /// click connects, and any other text sends the click to the disconnect branch.
        /// </summary>
        private void label1_MouseUp(object sender, MouseEventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(0, 0, 0);
            if (this.label1.Text == "Подключить")
            {
                // Both boxes must hold something other than their placeholders, which the
                // TextUpdate handlers restore when nothing has been chosen.
                if (!(this.comboBox1.Text != "COM-порт" && this.comboBox2.Text != "Baud Rate"))
                {
                    MessageBox.Show("Выберите COM-порт и скорость передачи", "Внимание", MessageBoxButtons.OK);
                    return;
                }
                int baudRate = 0;
                // int.Parse turns the chosen item text into the rate, for example "115200" into
                // 115200. Text that is not a whole number throws and leads to the same prompt as
                // an unselected box.
                try
                {
                    baudRate = int.Parse(this.comboBox2.Text);
                }
                catch
                {
                    MessageBox.Show("Выберите COM-порт и скорость передачи", "Внимание", MessageBoxButtons.OK);
                    return;
                }
                // connect gets the port text and the parsed rate. Only on a true result does the
                // label switch to "Отключить", so the next click takes the disconnect branch. A
                // false result shows the port-open error below.
                if (this.connect(this.comboBox1.Text, baudRate))
                {
                    this.label1.Text = "Отключить";
                    // Clears the log list and resets the status text and progress bar, so the
                    // display starts fresh for the new connection.
                    this.listBox1.Items.Clear();
                    this.checkBox5.Enabled = false;
                    this.label4.Text = "Установка подключения";
                    this.progressBar1.Value = this.progressBar1.Minimum;
                    this.label29.Enabled = false;
                    // Disables the port, rate, terminal-mode controls and groupBox1, as well as
                    // the terminal link above. Nothing in this handler enables them again.
                    this.comboBox1.Enabled = this.comboBox2.Enabled = this.checkBox5.Enabled = this.groupBox1.Enabled = false;
                    // Device initialization runs on its own background thread, so the UI thread
                    // returns at once. IsBackground lets the process exit without waiting for it.
                    Thread deviceInitThread = new Thread(new ThreadStart(this.deviceInitThread));
                    deviceInitThread.IsBackground = true;
                    deviceInitThread.Start();
                }
                else
                {
                    MessageBox.Show("Ошибка открытия COM-порта", "Ошибка", MessageBoxButtons.OK);
                }
            }
            else
            {
                // Disconnection also runs off the UI thread. This branch does not change the label
                // text.
                Thread closeConnectionThread = new Thread(new ThreadStart(this.closeConnectionThread));
                closeConnectionThread.IsBackground = true;
                closeConnectionThread.Start();
            }
        }

        /// <summary>
        /// Maps the chosen index to the statistics period: 0 to 1 s, 1 to 5 s, 2 to 10 s, 3 to 15 s
        /// and 4 to 30 s. For example, index 3 writes 15 seconds. Any other index, such as -1 after
        /// the selection is cleared, leaves the period as it was.
        /// </summary>
        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._interfaceParametrStruct.ComboBox3Index = this.comboBox3.SelectedIndex;
            switch (this._interfaceParametrStruct.ComboBox3Index)
            {
                case 0:
                    // The period is written under _lockGraph, so code that reads
                    // TimeSpanStatisticsThread under the same lock never sees it mid-update.
                    lock (_lockGraph)
                    {
                        this._mainParametrStruct.TimeSpanStatisticsThread = TimeSpan.FromSeconds(1);
                    }
                    break;
                case 1:
                    lock (_lockGraph)
                    {
                        this._mainParametrStruct.TimeSpanStatisticsThread = TimeSpan.FromSeconds(5);
                    }
                    break;
                case 2:
                    lock (_lockGraph)
                    {
                        this._mainParametrStruct.TimeSpanStatisticsThread = TimeSpan.FromSeconds(10);
                    }
                    break;
                case 3:
                    lock (_lockGraph)
                    {
                        this._mainParametrStruct.TimeSpanStatisticsThread = TimeSpan.FromSeconds(15);
                    }
                    break;
                case 4:
                    lock (_lockGraph)
                    {
                        this._mainParametrStruct.TimeSpanStatisticsThread = TimeSpan.FromSeconds(30);
                    }
                    break;
            }
            // Signals _refreshStatDataFlag after every selection, including one that matched no
            // case, so code waiting on that flag wakes and can use the current period.
            this._refreshStatDataFlag.Set();
        }

        /// <summary>
        /// Undoes typing in the period box the same way as in the port and rate boxes, with
        /// "Выберите значение" as the placeholder.
        /// </summary>
        private void comboBox3_TextUpdate(object sender, EventArgs e)
        {
            if (this._interfaceParametrStruct.ComboBox3Index != -1)
            {
                this.comboBox3.Text = this.comboBox3.Items[this._interfaceParametrStruct.ComboBox3Index].ToString();
            }
            else
            {
                this.comboBox3.Text = "Выберите значение";
            }
        }

        /// <summary>
        /// Copies the check state straight into TerminalMode. label1_MouseUp disables this box once
        /// connecting starts, so the mode is fixed from then on.
        /// </summary>
        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBox5.Checked)
            {
                this._mainParametrStruct.TerminalMode = true;
            }
            else
            {
                this._mainParametrStruct.TerminalMode = false;
            }
        }

        /// <summary>
        /// Enter in the terminal box sends its text and gives color feedback.
        /// textBoxBackColorThread receives the box, an 800 ms span, the default color and either
        /// the success or the error color.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                // The thread is built before the outcome is known and started in both branches;
                // only NewColor differs between them.
                Thread textBoxBackColorThread = new Thread(new ParameterizedThreadStart(this.textBoxBackColorThread));
                textBoxBackColorThread.IsBackground = true;
                TextBoxBackColorStruct textBoxBackColorStruct = new TextBoxBackColorStruct();
                textBoxBackColorStruct.TextBox = this.textBox1;
                textBoxBackColorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);
                textBoxBackColorStruct.DefaultColor = this._interfaceParametrStruct.DefaultColor;
                // Because && short-circuits, empty text never reaches send and is shown in the
                // error color, the same as a failed send.
                if (this.textBox1.Text.Length > 0 && this.send(this.textBox1.Text))
                {
                    textBoxBackColorStruct.NewColor = this._interfaceParametrStruct.SuccessColor;
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                }
                else
                {
                    textBoxBackColorStruct.NewColor = this._interfaceParametrStruct.ErrorColor;
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                }
            }
        }

        private void label30_MouseEnter(object sender, EventArgs e)
        {
            this.label30.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label30_MouseLeave(object sender, EventArgs e)
        {
            this.label30.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label30_MouseDown(object sender, MouseEventArgs e)
        {
            this.label30.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Send button for the terminal. It repeats the textBox1_KeyPress path with the same 800 ms
        /// feedback, so a change to one of them should be matched in the other.
        /// </summary>
        private void label30_MouseUp(object sender, MouseEventArgs e)
        {
            this.label30.ForeColor = Color.FromArgb(147, 214, 249);
            Thread textBoxBackColorThread = new Thread(new ParameterizedThreadStart(this.textBoxBackColorThread));
            textBoxBackColorThread.IsBackground = true;
            TextBoxBackColorStruct textBoxBackColorStruct = new TextBoxBackColorStruct();
            textBoxBackColorStruct.TextBox = this.textBox1;
            textBoxBackColorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);
            textBoxBackColorStruct.DefaultColor = this._interfaceParametrStruct.DefaultColor;
            if (this.textBox1.Text.Length > 0 && this.send(this.textBox1.Text))
            {
                textBoxBackColorStruct.NewColor = this._interfaceParametrStruct.SuccessColor;
                textBoxBackColorThread.Start(textBoxBackColorStruct);
            }
            else
            {
                textBoxBackColorStruct.NewColor = this._interfaceParametrStruct.ErrorColor;
                textBoxBackColorThread.Start(textBoxBackColorStruct);
            }
        }

        private void label32_MouseEnter(object sender, EventArgs e)
        {
            this.label32.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label32_MouseLeave(object sender, EventArgs e)
        {
            this.label32.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label32_MouseDown(object sender, MouseEventArgs e)
        {
            this.label32.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Clears the log under _lockLog, the same lock held while the log is copied for saving, so
        /// a clear cannot land in the middle of that copy.
        /// </summary>
        private void label32_MouseUp(object sender, MouseEventArgs e)
        {
            this.label32.ForeColor = Color.FromArgb(147, 214, 249);
            lock (_lockLog)
            {
                this.listBox1.Items.Clear();
            }
        }

        private void label31_MouseEnter(object sender, EventArgs e)
        {
            this.label31.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label31_MouseLeave(object sender, EventArgs e)
        {
            this.label31.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label31_MouseDown(object sender, MouseEventArgs e)
        {
            this.label31.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Opens the save dialog only when the log has entries; an empty log shows "Лог пуст"
        /// instead.
        /// </summary>
        private void label31_MouseUp(object sender, MouseEventArgs e)
        {
            this.label31.ForeColor = Color.FromArgb(147, 214, 249);
            lock (_lockLog)
            {
                if (this.listBox1.Items.Count != 0)
                {
                    DateTime saveFileDialogTime = DateTime.Now;
                    // Suggests a name built from LogPath and the current time and date, with every
                    // part padded to two digits except the year. At 9:05:03, for example, the name
                    // starts log__09-05-03_ and continues with day, month, year and .txt.
                    this.saveFileDialog1.FileName = this._mainParametrStruct.LogPath + "log__" + saveFileDialogTime.Hour.ToString("00") + "-" + saveFileDialogTime.Minute.ToString("00") + "-" + saveFileDialogTime.Second.ToString("00") + "_" + saveFileDialogTime.Day.ToString("00") + "-" + saveFileDialogTime.Month.ToString("00") + "-" + saveFileDialogTime.Year.ToString() + ".txt";
                    // Opens the dialog in the folder that saveFileDialog1_FileOk last stored in
                    // LogPath.
                    this.saveFileDialog1.InitialDirectory = this._mainParametrStruct.LogPath;
                    // ShowDialog runs while _lockLog is held, and saveFileDialog1_FileOk, raised
                    // on this same UI thread during the dialog, takes _lockLog again. This works
                    // because a C# lock can be re-entered by the thread that owns it.
                    this.saveFileDialog1.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Лог пуст", "Внимание", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Copies the log lines into a string array under _lockLog and passes that copy, with the
        /// chosen path, to saveLogThread. The file is then written off the UI thread without
        /// touching the ListBox.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            SaveLogStruct saveLogStruct = new SaveLogStruct();
            saveLogStruct.FilePath = this.saveFileDialog1.FileName;
            lock (_lockLog)
            {
                saveLogStruct.LogData = new string[this.listBox1.Items.Count];
                for (int i = 0; i < this.listBox1.Items.Count; i++)
                {
                    saveLogStruct.LogData[i] = this.listBox1.Items[i].ToString();
                }
            }
            Thread saveLogThread = new Thread(new ParameterizedThreadStart(this.saveLogThread));
            saveLogThread.IsBackground = true;
            saveLogThread.Start(saveLogStruct);
            // Scans the chosen path from the end for the last backslash and stores everything up
            // to and including it as the new LogPath. For D:\data\run.txt, for example, that gives
            // D:\data\. A name with no backslash leaves LogPath unchanged.
            for (int i = this.saveFileDialog1.FileName.Length - 1; i >= 0; i--)
            {
                if (this.saveFileDialog1.FileName[i] == '\\')
                {
                    this._mainParametrStruct.LogPath = string.Empty;
                    for (int j = 0; j <= i; j++)
                    {
                        this._mainParametrStruct.LogPath += this.saveFileDialog1.FileName[j];
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// WaitOne(TimeSpan.Zero) tests each event without blocking. A thread starts only when the
        /// get, reset and set settings events are all signaled, so a change made while any of them
        /// is unsignaled starts nothing.
        /// </summary>
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                // CheckedChanged fires both for the button being cleared and for the one being
                // chosen; this test lets only the newly checked button start setIPRThread.
                if (this.radioButton3.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    // The rate goes to setIPRThread as a boxed int. radioButton3 to radioButton8
                    // pass 4800, 9600, 19200, 38400, 57600 and 115200, and radioButton9 passes 0.
                    setIPRThread.Start(4800);
                }
            }
        }

        /// <summary>
        /// Passes 9600 to setIPRThread under the same three-event guard and checked test.
        /// </summary>
        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton4.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    setIPRThread.Start(9600);
                }
            }
        }

        /// <summary>
        /// Passes 19200 to setIPRThread under the same guard.
        /// </summary>
        private void radioButton5_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton5.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    setIPRThread.Start(19200);
                }
            }
        }

        /// <summary>
        /// Passes 38400 to setIPRThread under the same guard.
        /// </summary>
        private void radioButton6_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton6.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    setIPRThread.Start(38400);
                }
            }
        }

        /// <summary>
        /// Passes 57600 to setIPRThread under the same guard.
        /// </summary>
        private void radioButton7_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton7.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    setIPRThread.Start(57600);
                }
            }
        }

        /// <summary>
        /// Passes 115200 to setIPRThread under the same guard.
        /// </summary>
        private void radioButton8_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton8.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    setIPRThread.Start(115200);
                }
            }
        }

        /// <summary>
        /// Passes 0 to setIPRThread under the same guard.
        /// </summary>
        private void radioButton9_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton9.Checked)
                {
                    Thread setIPRThread = new Thread(new ParameterizedThreadStart(this.setIPRThread));
                    setIPRThread.IsBackground = true;
                    setIPRThread.Start(0);
                }
            }
        }

        /// <summary>
        /// The CSCS buttons follow the IPR pattern but pass a string to setCSCSThread:
        /// radioButton26 passes "IRA", 25 "GSM", 24 "UCS2", 23 "HEX", 22 "PCCP", 21 "PCDN" and 20
        /// "8859-1".
        /// </summary>
        private void radioButton26_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton26.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("IRA");
                }
            }
        }

        /// <summary>
        /// Passes "GSM" to setCSCSThread under the same guard.
        /// </summary>
        private void radioButton25_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton25.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("GSM");
                }
            }
        }

        /// <summary>
        /// Passes "UCS2" to setCSCSThread under the same guard.
        /// </summary>
        private void radioButton24_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton24.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("UCS2");
                }
            }
        }

        /// <summary>
        /// Passes "HEX" to setCSCSThread under the same guard.
        /// </summary>
        private void radioButton23_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton23.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("HEX");
                }
            }
        }

        /// <summary>
        /// Passes "PCCP" to setCSCSThread under the same guard.
        /// </summary>
        private void radioButton22_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton22.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("PCCP");
                }
            }
        }

        /// <summary>
        /// Passes "PCDN" to setCSCSThread under the same guard.
        /// </summary>
        private void radioButton21_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton21.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("PCDN");
                }
            }
        }

        /// <summary>
        /// Passes "8859-1" to setCSCSThread under the same guard.
        /// </summary>
        private void radioButton20_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton20.Checked)
                {
                    Thread setCSCSThread = new Thread(new ParameterizedThreadStart(this.setCSCSThread));
                    setCSCSThread.IsBackground = true;
                    setCSCSThread.Start("8859-1");
                }
            }
        }

        /// <summary>
        /// setATVThread gets 0 from radioButton10 and 1 from radioButton11, under the same
        /// three-event guard and checked test.
        /// </summary>
        private void radioButton10_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton10.Checked)
                {
                    Thread setATVThread = new Thread(new ParameterizedThreadStart(this.setATVThread));
                    setATVThread.IsBackground = true;
                    setATVThread.Start(0);
                }
            }
        }

        /// <summary>
        /// Passes 1 to setATVThread.
        /// </summary>
        private void radioButton11_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton11.Checked)
                {
                    Thread setATVThread = new Thread(new ParameterizedThreadStart(this.setATVThread));
                    setATVThread.IsBackground = true;
                    setATVThread.Start(1);
                }
            }
        }

        /// <summary>
        /// setCMGFThread gets 0 from radioButton13 and 1 from radioButton12, under the same guard.
        /// </summary>
        private void radioButton13_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton13.Checked)
                {
                    Thread setCMGFThread = new Thread(new ParameterizedThreadStart(this.setCMGFThread));
                    setCMGFThread.IsBackground = true;
                    setCMGFThread.Start(0);
                }
            }
        }

        /// <summary>
        /// Passes 1 to setCMGFThread.
        /// </summary>
        private void radioButton12_CheckedChanged(object sender, EventArgs e)
        {
            if (this._getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) && this._resetSettingsThreadClose.WaitOne(TimeSpan.Zero) && this._setSettingsThreadClose.WaitOne(TimeSpan.Zero))
            {
                if (this.radioButton12.Checked)
                {
                    Thread setCMGFThread = new Thread(new ParameterizedThreadStart(this.setCMGFThread));
                    setCMGFThread.IsBackground = true;
                    setCMGFThread.Start(1);
                }
            }
        }

        /// <summary>
        /// Toggles by the value last stored in _deviceParametrStruct.ATE, not by the check box's
        /// own state: a stored 1 passes 0, and any other value passes 1. Unlike the radio buttons,
        /// this handler does not check the settings-thread events.
        /// </summary>
        private void checkBox1_MouseClick(object sender, MouseEventArgs e)
        {
            Thread setATEThread = new Thread(new ParameterizedThreadStart(this.setATEThread));
            setATEThread.IsBackground = true;
            int ate;
            // ATE is read under lockSettingsDevice, so the read does not overlap with code that
            // updates it under the same lock.
            lock (lockSettingsDevice)
            {
                ate = this._deviceParametrStruct.ATE;
            }
            if (ate == 1)
            {
                setATEThread.Start(0);
            }
            else
            {
                setATEThread.Start(1);
            }
        }

        /// <summary>
        /// Enter gives the same toggle as a mouse click, repeating the locked read and the
        /// inversion.
        /// </summary>
        private void checkBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Thread setATEThread = new Thread(new ParameterizedThreadStart(this.setATEThread));
                setATEThread.IsBackground = true;
                int ate;
                lock (lockSettingsDevice)
                {
                    ate = this._deviceParametrStruct.ATE;
                }
                if (ate == 1)
                {
                    setATEThread.Start(0);
                }
                else
                {
                    setATEThread.Start(1);
                }
            }
        }

        /// <summary>
        /// Same toggle as checkBox1, driven by the stored CLIP value: 1 passes 0 to setCLIPThread,
        /// and any other value passes 1.
        /// </summary>
        private void checkBox2_MouseClick(object sender, MouseEventArgs e)
        {
            Thread setCLIPThread = new Thread(new ParameterizedThreadStart(this.setCLIPThread));
            setCLIPThread.IsBackground = true;
            int clip;
            lock (lockSettingsDevice)
            {
                clip = this._deviceParametrStruct.CLIP;
            }
            if (clip == 1)
            {
                setCLIPThread.Start(0);
            }
            else
            {
                setCLIPThread.Start(1);
            }
        }

        /// <summary>
        /// Enter repeats the CLIP toggle of the mouse click.
        /// </summary>
        private void checkBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Thread setCLIPThread = new Thread(new ParameterizedThreadStart(this.setCLIPThread));
                setCLIPThread.IsBackground = true;
                int clip;
                lock (lockSettingsDevice)
                {
                    clip = this._deviceParametrStruct.CLIP;
                }
                if (clip == 1)
                {
                    setCLIPThread.Start(0);
                }
                else
                {
                    setCLIPThread.Start(1);
                }
            }
        }

        /// <summary>
        /// Same toggle, driven by the stored GSMBUSY value: 1 passes 0 to setGSMBUSYThread, and any
        /// other value passes 1.
        /// </summary>
        private void checkBox3_MouseClick(object sender, MouseEventArgs e)
        {
            Thread setGSMBUSYThread = new Thread(new ParameterizedThreadStart(this.setGSMBUSYThread));
            setGSMBUSYThread.IsBackground = true;
            int gsmbusy;
            lock (lockSettingsDevice)
            {
                gsmbusy = this._deviceParametrStruct.GSMBUSY;
            }
            if (gsmbusy == 1)
            {
                setGSMBUSYThread.Start(0);
            }
            else
            {
                setGSMBUSYThread.Start(1);
            }
        }

        /// <summary>
        /// Enter repeats the GSMBUSY toggle of the mouse click.
        /// </summary>
        private void checkBox3_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Thread setGSMBUSYThread = new Thread(new ParameterizedThreadStart(this.setGSMBUSYThread));
                setGSMBUSYThread.IsBackground = true;
                int gsmbusy;
                lock (lockSettingsDevice)
                {
                    gsmbusy = this._deviceParametrStruct.GSMBUSY;
                }
                if (gsmbusy == 1)
                {
                    setGSMBUSYThread.Start(0);
                }
                else
                {
                    setGSMBUSYThread.Start(1);
                }
            }
        }

        /// <summary>
        /// Same toggle, driven by the stored CSCB value: 1 passes 0 to setCSCBThread, and any other
        /// value passes 1.
        /// </summary>
        private void checkBox4_MouseClick(object sender, MouseEventArgs e)
        {
            Thread setCSCBThread = new Thread(new ParameterizedThreadStart(this.setCSCBThread));
            setCSCBThread.IsBackground = true;
            int cscb;
            lock (lockSettingsDevice)
            {
                cscb = this._deviceParametrStruct.CSCB;
            }
            if (cscb == 1)
            {
                setCSCBThread.Start(0);
            }
            else
            {
                setCSCBThread.Start(1);
            }
        }

        /// <summary>
        /// Enter repeats the CSCB toggle of the mouse click, with the same locked read.
        /// </summary>
        private void checkBox4_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Thread setCSCBThread = new Thread(new ParameterizedThreadStart(this.setCSCBThread));
                setCSCBThread.IsBackground = true;
                int cscb;
                lock (lockSettingsDevice)
                {
                    cscb = this._deviceParametrStruct.CSCB;
                }
                if (cscb == 1)
                {
                    setCSCBThread.Start(0);
                }
                else
                {
                    setCSCBThread.Start(1);
                }
            }
        }
    }
}
