/*
 * Handles the settings, call and SMS controls of the form: settings options, the clock form, the
 * dialer keypad and the SMS composer. Radio buttons start setCREGThread or setCMEEThread with the
 * option's position 0, 1 or 2, but only when three shared events are already signaled. The clock
 * fields are filled from the local time or cleared; on send they are checked field by field, and
 * the first bad one flashes in the error color before anything is sent. Keypad panels swap their
 * images from files under ApplicationPath on press and release and append characters to textBox10,
 * which the call button sends either as a call or as a request through ussdThread. The SMS send
 * handler checks the number and text, transliterates non-ASCII text, and starts sendSMSThread or
 * flags an error.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Media;

namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// radioButton17, 18 and 19 form one group, and each starts setCREGThread with its own
        /// position 0, 1 or 2, so the chosen option reaches the thread as a boxed int.
        /// </summary>
        private void radioButton17_CheckedChanged(object sender, EventArgs e)
        {
            // WaitOne with TimeSpan.Zero only polls: it returns true if the event is already
            // signaled and never blocks the UI thread. CheckedChanged fires both for the button
            // being cleared and the one being set, and the Checked test lets only the newly
            // selected button start a thread, so one change starts one thread.
            if (_getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) &&
                _resetSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                radioButton17.Checked)
            {
                Thread setCREGThread = new Thread(new ParameterizedThreadStart(this.setCREGThread));
                // IsBackground lets the process exit without waiting for this thread to end.
                setCREGThread.IsBackground = true;
                setCREGThread.Start(0);
            }
        }

        /// <summary>
        /// Same guard as radioButton17, passing position 1 to setCREGThread.
        /// </summary>
        private void radioButton18_CheckedChanged(object sender, EventArgs e)
        {
            if (_getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) &&
                _resetSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                radioButton18.Checked)
            {
                Thread setCREGThread = new Thread(new ParameterizedThreadStart(this.setCREGThread));
                setCREGThread.IsBackground = true;
                setCREGThread.Start(1);
            }
        }

        /// <summary>
        /// Same guard as radioButton17, passing position 2 to setCREGThread.
        /// </summary>
        private void radioButton19_CheckedChanged(object sender, EventArgs e)
        {
            if (_getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) &&
                _resetSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                radioButton19.Checked)
            {
                Thread setCREGThread = new Thread(new ParameterizedThreadStart(this.setCREGThread));
                setCREGThread.IsBackground = true;
                setCREGThread.Start(2);
            }
        }

        /// <summary>
        /// radioButton14, 15 and 16 use the same guard as the group above, but start setCMEEThread
        /// with 0, 1 or 2.
        /// </summary>
        private void radioButton14_CheckedChanged(object sender, EventArgs e)
        {
            if (_getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) &&
                _resetSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                radioButton14.Checked)
            {
                Thread setCMEEThread = new Thread(new ParameterizedThreadStart(this.setCMEEThread));
                setCMEEThread.IsBackground = true;
                setCMEEThread.Start(0);
            }
        }

        /// <summary>
        /// Same guard as radioButton14, passing position 1 to setCMEEThread.
        /// </summary>
        private void radioButton15_CheckedChanged(object sender, EventArgs e)
        {
            if (_getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) &&
                _resetSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                radioButton15.Checked)
            {
                Thread setCMEEThread = new Thread(new ParameterizedThreadStart(this.setCMEEThread));
                setCMEEThread.IsBackground = true;
                setCMEEThread.Start(1);
            }
        }

        /// <summary>
        /// Same guard as radioButton14, passing position 2 to setCMEEThread.
        /// </summary>
        private void radioButton16_CheckedChanged(object sender, EventArgs e)
        {
            if (_getSettingsDeviceThreadClose.WaitOne(TimeSpan.Zero) &&
                _resetSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                _setSettingsThreadClose.WaitOne(TimeSpan.Zero) &&
                radioButton16.Checked)
            {
                Thread setCMEEThread = new Thread(new ParameterizedThreadStart(this.setCMEEThread));
                setCMEEThread.IsBackground = true;
                setCMEEThread.Start(2);
            }
        }

        /// <summary>
        /// Any click in the day box clears it, including a click made only to place the cursor, so
        /// the user retypes the whole value.
        /// </summary>
        private void textBox3_MouseClick(object sender, MouseEventArgs e)
        {
            textBox3.Clear();
        }

        /// <summary>
        /// Remembers the last selected month index so comboBox4_TextUpdate can restore it; -1 means
        /// no item is selected.
        /// </summary>
        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
        {
            _interfaceParametrStruct.ComboBox4Index = comboBox4.SelectedIndex;
        }

        /// <summary>
        /// TextUpdate fires when the user types into the combo box. The text is put back to the
        /// remembered item, or emptied when nothing is selected. This keeps comboBox4.Text equal to
        /// an item name or empty, which the month switch in label13_MouseUp depends on.
        /// </summary>
        private void comboBox4_TextUpdate(object sender, EventArgs e)
        {
            if (_interfaceParametrStruct.ComboBox4Index != -1)
            {
                comboBox4.Text = comboBox4.Items[_interfaceParametrStruct.ComboBox4Index].ToString();
            }
            else
            {
                comboBox4.Text = string.Empty;
            }
        }

        /// <summary>
        /// Clicking the year box clears it, as for textBox3.
        /// </summary>
        private void textBox4_MouseClick(object sender, MouseEventArgs e)
        {
            textBox4.Clear();
        }

        private void textBox5_MouseClick(object sender, MouseEventArgs e)
        {
            textBox5.Clear();
        }

        private void textBox6_MouseClick(object sender, MouseEventArgs e)
        {
            textBox6.Clear();
        }

        private void textBox7_MouseClick(object sender, MouseEventArgs e)
        {
            textBox7.Clear();
        }

        private void textBox8_MouseClick(object sender, MouseEventArgs e)
        {
            textBox8.Clear();
        }

        /// <summary>
        /// label12 acts as a link-style button: hover color on enter, black on leave, a darker
        /// color while pressed, and the hover color again on release. Labels 9, 10, 11, 13, 34 and
        /// 35 repeat this pattern.
        /// </summary>
        private void label12_MouseEnter(object sender, EventArgs e)
        {
            label12.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label12_MouseLeave(object sender, EventArgs e)
        {
            label12.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label12_MouseDown(object sender, MouseEventArgs e)
        {
            label12.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// On release, fills every clock field from the local clock so the user can send the
        /// current time without typing it.
        /// </summary>
        private void label12_MouseUp(object sender, MouseEventArgs e)
        {
            label12.ForeColor = Color.FromArgb(147, 214, 249);
            string yearString = string.Empty;
            TimeZone timeZone = TimeZone.CurrentTimeZone;
            DateTime now = DateTime.Now;
            textBox3.Text = now.Day.ToString("00");
            yearString = now.Year.ToString();
            textBox4.Text = string.Empty;
            // Starts at index 2, so a four-digit year keeps only its last two digits, which fits
            // the 0 to 99 year check in label13_MouseUp.
            for (int i = 2; i < yearString.Length; i++)
            {
                textBox4.Text += yearString[i];
            }
            textBox5.Text = now.Hour.ToString("00");
            textBox6.Text = now.Minute.ToString("00");
            textBox7.Text = now.Second.ToString("00");
            // Only the whole-hour part of the UTC offset is kept, so an offset of +5:30 gives 5,
            // shown as "05". A negative offset gives a leading minus, such as "-03", which
            // int.Parse in label13_MouseUp still reads.
            textBox8.Text = timeZone.GetUtcOffset(now).Hours.ToString("00");
            // Month - 1 turns the 1-based month into a 0-based index, so comboBox4 must hold
            // twelve items in calendar order.
            comboBox4.Text = comboBox4.Items[now.Month - 1].ToString();
        }

        private void label9_MouseEnter(object sender, EventArgs e)
        {
            label9.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label9_MouseLeave(object sender, EventArgs e)
        {
            label9.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label9_MouseDown(object sender, MouseEventArgs e)
        {
            label9.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Clears every clock field. Pressing label13 afterwards fails on the empty day box first.
        /// </summary>
        private void label9_MouseUp(object sender, MouseEventArgs e)
        {
            label9.ForeColor = Color.FromArgb(147, 214, 249);
            textBox3.Text = string.Empty;
            textBox4.Text = string.Empty;
            textBox5.Text = string.Empty;
            textBox6.Text = string.Empty;
            textBox7.Text = string.Empty;
            textBox8.Text = string.Empty;
            comboBox4.Text = string.Empty;
        }

        private void label13_MouseEnter(object sender, EventArgs e)
        {
            label13.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label13_MouseLeave(object sender, EventArgs e)
        {
            label13.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label13_MouseDown(object sender, MouseEventArgs e)
        {
            label13.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Validates the clock fields in a fixed order: day, month, year, hour, minute, second,
        /// time zone. The first invalid field flashes the error color for 800 ms and the handler
        /// returns, so setCCLKThread starts only when every field passed.
        /// </summary>
        private void label13_MouseUp(object sender, MouseEventArgs e)
        {
            label13.ForeColor = Color.FromArgb(147, 214, 249);

            int index;
            // One flash thread serves every field. Each Start is followed by a return, so it is
            // started at most once, which matters because a Thread object cannot be started twice.
            Thread textBoxBackColorThread = new Thread(new ParameterizedThreadStart(this.textBoxBackColorThread));
            textBoxBackColorThread.IsBackground = true;
            TextBoxBackColorStruct textBoxBackColorStruct = new TextBoxBackColorStruct();
            textBoxBackColorStruct.TextBox = textBox3;
            textBoxBackColorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);
            textBoxBackColorStruct.DefaultColor = _interfaceParametrStruct.DefaultColor;
            textBoxBackColorStruct.NewColor = _interfaceParametrStruct.ErrorColor;
            SetCCLKStruct cclkStruct = new SetCCLKStruct();
            try
            {
                // int.Parse throws on empty or non-numeric text or a value outside int range, and
                // the catch treats that the same as an out-of-range value. For example, "07" gives
                // day 7, while "32" or "" flashes textBox3.
                index = int.Parse(textBox3.Text);
                if (index >= 1 && index <= 31)
                {
                    cclkStruct.Day = index;
                }
                else
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
            catch
            {
                textBoxBackColorThread.Start(textBoxBackColorStruct);
                return;
            }
            // An empty month flashes the combo box through its own flash thread instead of
            // textBox3's, then returns.
            if (comboBox4.Text != string.Empty)
            {
                switch (comboBox4.Text)
                {
                    // Maps each month name to its number, 1 to 12 in calendar order, matching the
                    // item order that label12_MouseUp relies on.
                    case @"январь":
                        cclkStruct.Month = 1;
                        break;
                    case @"февраль":
                        cclkStruct.Month = 2;
                        break;
                    case @"март":
                        cclkStruct.Month = 3;
                        break;
                    case @"апрель":
                        cclkStruct.Month = 4;
                        break;
                    case @"май":
                        cclkStruct.Month = 5;
                        break;
                    case @"июнь":
                        cclkStruct.Month = 6;
                        break;
                    case @"июль":
                        cclkStruct.Month = 7;
                        break;
                    case @"август":
                        cclkStruct.Month = 8;
                        break;
                    case @"сентябрь":
                        cclkStruct.Month = 9;
                        break;
                    case @"октябрь":
                        cclkStruct.Month = 10;
                        break;
                    case @"ноябрь":
                        cclkStruct.Month = 11;
                        break;
                    case @"декабрь":
                        cclkStruct.Month = 12;
                        break;
                }
            }
            else
            {
                Thread comboBoxBackColorThread = new Thread(new ParameterizedThreadStart(this.comboBoxBackColorThread));
                comboBoxBackColorThread.IsBackground = true;
                ComboBoxBackColorStruct comboBoxBackColorStruct = new ComboBoxBackColorStruct();
                comboBoxBackColorStruct.ComboBox = comboBox4;
                comboBoxBackColorStruct.DefaultColor = _interfaceParametrStruct.DefaultColor;
                comboBoxBackColorStruct.NewColor = _interfaceParametrStruct.ErrorColor;
                comboBoxBackColorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);
                comboBoxBackColorThread.Start(comboBoxBackColorStruct);
                return;
            }
            // The flash struct's TextBox is re-pointed before each field is checked, so a failure
            // flashes the box that was just read and not an earlier one.
            textBoxBackColorStruct.TextBox = textBox4;
            try
            {
                index = int.Parse(textBox4.Text);
                // The year is kept as two digits, 0 to 99.
                if (index >= 0 && index < 100)
                {
                    cclkStruct.Year = index;
                }
                else
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
            catch
            {
                textBoxBackColorThread.Start(textBoxBackColorStruct);
                return;
            }
            textBoxBackColorStruct.TextBox = textBox5;
            try
            {
                index = int.Parse(textBox5.Text);
                // Hours run 0 to 23; "24" is rejected.
                if (index >= 0 && index < 24)
                {
                    cclkStruct.Hour = index;
                }
                else
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
            catch
            {
                textBoxBackColorThread.Start(textBoxBackColorStruct);
                return;
            }
            textBoxBackColorStruct.TextBox = textBox6;
            try
            {
                index = int.Parse(textBox6.Text);
                // Minutes and, below, seconds run 0 to 59.
                if (index >= 0 && index < 60)
                {
                    cclkStruct.Minute = index;
                }
                else
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
            catch
            {
                textBoxBackColorThread.Start(textBoxBackColorStruct);
                return;
            }
            textBoxBackColorStruct.TextBox = textBox7;
            try
            {
                index = int.Parse(textBox7.Text);
                if (index >= 0 && index < 60)
                {
                    cclkStruct.Second = index;
                }
                else
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
            catch
            {
                textBoxBackColorThread.Start(textBoxBackColorStruct);
                return;
            }
            textBoxBackColorStruct.TextBox = textBox8;
            try
            {
                index = int.Parse(textBox8.Text);
                // The time zone is a whole number of hours from -13 to 13. For example, "-14"
                // flashes textBox8.
                if (index >= -13 && index <= 13)
                {
                    cclkStruct.TimeZone = index;
                }
                else
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
            catch
            {
                textBoxBackColorThread.Start(textBoxBackColorStruct);
                return;
            }
            // Reached only after all seven fields passed, so cclkStruct holds a value for each of
            // them when it is handed to setCCLKThread.
            Thread setCCLKThread = new Thread(new ParameterizedThreadStart(this.setCCLKThread));
            setCCLKThread.IsBackground = true;
            setCCLKThread.Start(cclkStruct);
        }

        private void label10_MouseEnter(object sender, EventArgs e)
        {
            label10.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label10_MouseLeave(object sender, EventArgs e)
        {
            label10.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label10_MouseDown(object sender, MouseEventArgs e)
        {
            label10.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// On release, starts ATandFThread with no argument.
        /// </summary>
        private void label10_MouseUp(object sender, MouseEventArgs e)
        {
            label10.ForeColor = Color.FromArgb(147, 214, 249);

            Thread ATandFThread = new Thread(this.ATandFThread);
            ATandFThread.IsBackground = true;
            ATandFThread.Start();
        }

        private void label11_MouseEnter(object sender, EventArgs e)
        {
            label11.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label11_MouseLeave(object sender, EventArgs e)
        {
            label11.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label11_MouseDown(object sender, MouseEventArgs e)
        {
            label11.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// On release, starts ATZThread with no argument.
        /// </summary>
        private void label11_MouseUp(object sender, MouseEventArgs e)
        {
            label11.ForeColor = Color.FromArgb(147, 214, 249);

            Thread ATZThread = new Thread(this.ATZThread);
            ATZThread.IsBackground = true;
            ATZThread.Start();
        }

        /// <summary>
        /// Every new value is sent only if it parses into the range 0 to 255. Anything else flashes
        /// textBox9 for 800 ms.
        /// </summary>
        private void textBox9_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is Enter, so the value is checked and sent only when Enter is pressed, not on
            // every keystroke.
            if (e.KeyChar == '\r')
            {
                int index;
                Thread textBoxBackColorThread = new Thread(new ParameterizedThreadStart(this.textBoxBackColorThread));
                textBoxBackColorThread.IsBackground = true;
                TextBoxBackColorStruct textBoxBackColorStruct = new TextBoxBackColorStruct();
                textBoxBackColorStruct.TextBox = textBox9;
                textBoxBackColorStruct.DefaultColor = _interfaceParametrStruct.DefaultColor;
                textBoxBackColorStruct.NewColor = _interfaceParametrStruct.ErrorColor;
                textBoxBackColorStruct.TimeSpan = TimeSpan.FromMilliseconds(800);
                try
                {
                    index = int.Parse(textBox9.Text);
                    // For example, "3" starts setATS0Thread with 3, while "300" or "abc" only
                    // flashes the box.
                    if (index >= 0 && index <= 255)
                    {
                        Thread setATS0Thread = new Thread(new ParameterizedThreadStart(this.setATS0Thread));
                        setATS0Thread.IsBackground = true;
                        setATS0Thread.Start(index);
                    }
                    else
                    {
                        textBoxBackColorThread.Start(textBoxBackColorStruct);
                    }
                }
                catch
                {
                    textBoxBackColorThread.Start(textBoxBackColorStruct);
                    return;
                }
            }
        }

        private void textBox9_MouseClick(object sender, MouseEventArgs e)
        {
            textBox9.Clear();
        }

        /// <summary>
        /// If the user leaves the box empty, it is refilled with the stored ATS0 value, so the
        /// field never stays blank.
        /// </summary>
        private void textBox9_MouseLeave(object sender, EventArgs e)
        {
            if (textBox9.Text == string.Empty)
            {
                // _deviceParametrStruct is read under lockSettingsDevice, so this read is
                // serialized with any other code that takes the same lock.
                lock(lockSettingsDevice)
                {
                    textBox9.Text = _deviceParametrStruct.ATS0.ToString();
                }
            }
        }

        /// <summary>
        /// Image paths are built by plain string concatenation, so ApplicationPath must end with a
        /// path separator. Image.FromFile reads the file from disk on every press and release.
        /// </summary>
        private void panel10_MouseDown(object sender, MouseEventArgs e)
        {
            panel10.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\up_active.PNG");
        }

        /// <summary>
        /// Routes the number typed in textBox10: a '#' or '*' anywhere sends the text to
        /// ussdThread, otherwise it goes to outCallThread as a call. An empty box only sets a
        /// status message.
        /// </summary>
        private void panel10_MouseUp(object sender, MouseEventArgs e)
        {
            panel10.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\up.PNG");
            if (textBox10.Text.Length > 0)
            {
                // The scan returns at the first '#' or '*', so "*100#" goes to ussdThread, while
                // "+123" falls through to outCallThread.
                for (int i = 0; i < textBox10.Text.Length; i++)
                {
                    if (textBox10.Text[i] == '#' || textBox10.Text[i] == '*')
                    {
                        Thread ussdThread = new Thread(new ParameterizedThreadStart(this.ussdThread));
                        ussdThread.IsBackground = true;
                        ussdThread.Start(textBox10.Text);
                        return;
                    }
                }
                Thread outCallThread = new Thread(new ParameterizedThreadStart(this.outCallThread));
                outCallThread.IsBackground = true;
                outCallThread.Start(textBox10.Text);
            }
            else
            {
                label26.Text = @"Статус: введите номер";
            }
        }

        private void panel11_MouseDown(object sender, MouseEventArgs e)
        {
            panel11.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\clear_active.PNG");
        }

        /// <summary>
        /// The clear key empties the whole number at once.
        /// </summary>
        private void panel11_MouseUp(object sender, MouseEventArgs e)
        {
            panel11.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\clear.PNG");
            textBox10.Text = string.Empty;
        }

        private void panel28_MouseDown(object sender, MouseEventArgs e)
        {
            panel28.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\backspace_active.PNG");
        }

        /// <summary>
        /// The backspace key rebuilds the text without its last character. An empty box is left
        /// unchanged.
        /// </summary>
        private void panel28_MouseUp(object sender, MouseEventArgs e)
        {
            panel28.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\backspace.PNG");
            if (textBox10.Text.Length > 0)
            {
                string text = string.Empty;
                for (int i = 0; i < textBox10.Text.Length - 1; i++)
                {
                    text += textBox10.Text[i];
                }
                textBox10.Text = text;
            }
        }

        private void panel12_MouseDown(object sender, MouseEventArgs e)
        {
            panel12.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down_active.PNG");
        }

        /// <summary>
        /// Each WaitOne blocks the UI thread for up to TimeAsyncResult, and because &amp;&amp;
        /// short-circuits, the second event is waited on only if the first was signaled. If both
        /// are signaled, the button just resets its image. Otherwise it is disabled and
        /// _buttonCallDownFlag is set.
        /// </summary>
        private void panel12_MouseUp(object sender, MouseEventArgs e)
        {
            if (_outCallThreadClose.WaitOne(_interfaceParametrStruct.TimeAsyncResult) &&
                _ussdThreadClose.WaitOne(_interfaceParametrStruct.TimeAsyncResult))
            {
                panel12.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down.PNG");
            }
            else
            {
                panel12.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down_nonactive.PNG");
                panel12.Enabled = false;
                _buttonCallDownFlag.Set();
            }
        }

        /// <summary>
        /// Keypad panels 13 to 24 and 27 each append one character to textBox10 on release; nothing
        /// is sent until panel10 is pressed.
        /// </summary>
        private void panel13_MouseDown(object sender, MouseEventArgs e)
        {
            panel13.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\1_active.PNG");
        }

        private void panel13_MouseUp(object sender, MouseEventArgs e)
        {
            panel13.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\1.PNG");
            textBox10.Text += "1";
        }

        private void panel14_MouseDown(object sender, MouseEventArgs e)
        {
            panel14.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\2_active.PNG");
        }

        private void panel14_MouseUp(object sender, MouseEventArgs e)
        {
            panel14.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\2.PNG");
            textBox10.Text += "2";
        }

        private void panel15_MouseDown(object sender, MouseEventArgs e)
        {
            panel15.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\3_active.PNG");
        }

        private void panel15_MouseUp(object sender, MouseEventArgs e)
        {
            panel15.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\3.PNG");
            textBox10.Text += "3";
        }

        private void panel16_MouseDown(object sender, MouseEventArgs e)
        {
            panel16.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\4_active.PNG");
        }

        private void panel16_MouseUp(object sender, MouseEventArgs e)
        {
            panel16.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\4.PNG");
            textBox10.Text += "4";
        }

        private void panel17_MouseDown(object sender, MouseEventArgs e)
        {
            panel17.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\5_active.PNG");
        }

        private void panel17_MouseUp(object sender, MouseEventArgs e)
        {
            panel17.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\5.PNG");
            textBox10.Text += "5";
        }

        private void panel18_MouseDown(object sender, MouseEventArgs e)
        {
            panel18.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\6_active.PNG");
        }

        private void panel18_MouseUp(object sender, MouseEventArgs e)
        {
            panel18.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\6.PNG");
            textBox10.Text += "6";
        }

        private void panel19_MouseDown(object sender, MouseEventArgs e)
        {
            panel19.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\7_active.PNG");
        }

        private void panel19_MouseUp(object sender, MouseEventArgs e)
        {
            panel19.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\7.PNG");
            textBox10.Text += "7";
        }

        private void panel20_MouseDown(object sender, MouseEventArgs e)
        {
            panel20.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\8_active.PNG");
        }

        private void panel20_MouseUp(object sender, MouseEventArgs e)
        {
            panel20.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\8.PNG");
            textBox10.Text += "8";
        }

        private void panel21_MouseDown(object sender, MouseEventArgs e)
        {
            panel21.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\9_active.PNG");
        }

        private void panel21_MouseUp(object sender, MouseEventArgs e)
        {
            panel21.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\9.PNG");
            textBox10.Text += "9";
        }

        private void panel22_MouseDown(object sender, MouseEventArgs e)
        {
            panel22.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\star_active.PNG");
        }

        private void panel22_MouseUp(object sender, MouseEventArgs e)
        {
            panel22.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\star.PNG");
            textBox10.Text += "*";
        }

        private void panel23_MouseDown(object sender, MouseEventArgs e)
        {
            panel23.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\0_active.PNG");
        }

        private void panel23_MouseUp(object sender, MouseEventArgs e)
        {
            panel23.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\0.PNG");
            textBox10.Text += "0";
        }

        private void panel27_MouseDown(object sender, MouseEventArgs e)
        {
            panel27.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\plus_active.PNG");
        }

        /// <summary>
        /// '+' is appended like any digit and does not route to ussdThread; only '#' and '*' do.
        /// </summary>
        private void panel27_MouseUp(object sender, MouseEventArgs e)
        {
            panel27.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\plus.PNG");
            textBox10.Text += "+";
        }

        private void panel24_MouseDown(object sender, MouseEventArgs e)
        {
            panel24.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\resh_active.PNG");
        }

        private void panel24_MouseUp(object sender, MouseEventArgs e)
        {
            panel24.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\resh.PNG");
            textBox10.Text += "#";
        }

        private void panel30_MouseDown(object sender, MouseEventArgs e)
        {
            panel30.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\up_active.PNG");
        }

        /// <summary>
        /// Disables the panel and sets _buttonCallUpFlag. Nothing in this handler enables the panel
        /// again, so a second press cannot set the flag twice.
        /// </summary>
        private void panel30_MouseUp(object sender, MouseEventArgs e)
        {
            panel30.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\up_nonactive.PNG");
            panel30.Enabled = false;
            _buttonCallUpFlag.Set();
        }

        private void panel31_MouseDown(object sender, MouseEventArgs e)
        {
            panel31.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down_active.PNG");
        }

        /// <summary>
        /// Sets the same _buttonCallDownFlag as panel12's else branch, and disables the panel the
        /// same way.
        /// </summary>
        private void panel31_MouseUp(object sender, MouseEventArgs e)
        {
            panel31.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + @"Data\Image\down_nonactive.PNG");
            panel31.Enabled = false;
            _buttonCallDownFlag.Set();
        }

        /// <summary>
        /// Shows the SMS character count in textBox14 and hides the counter when the text is empty.
        /// </summary>
        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {
            int length = richTextBox1.Text.Length;
            if (length == 0)
            {
                textBox14.Visible = false;
            }
            else
            {
                textBox14.Text = length.ToString();
                textBox14.Visible = true;
            }
        }

        private void label34_MouseEnter(object sender, EventArgs e)
        {
            label34.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label34_MouseLeave(object sender, EventArgs e)
        {
            label34.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label34_MouseDown(object sender, MouseEventArgs e)
        {
            label34.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Sends an SMS only when textBox13 is non-empty and contains only digits, '#' or '*', and
        /// the message is non-empty. Every other case falls through to the error flash and message
        /// box.
        /// </summary>
        private void label34_MouseUp(object sender, MouseEventArgs e)
        {
            label34.ForeColor = Color.FromArgb(147, 214, 249);

            SendSMSStruct sendSMSStruct = new SendSMSStruct();
            // Both buttons are disabled before validation. Only the error path enables them again
            // in this handler; after a successful send they are still disabled when it returns.
            label34.Enabled = false;
            label35.Enabled = false;
            if(textBox13.Text.Length > 0)
            {
                // The loop breaks at the first bad character. The send code runs only when the
                // index reaches the last character, which happens only if every character passed,
                // so "12a4" breaks at 'a' and fails.
                for (int i = 0; i < textBox13.Text.Length; i++)
                {
                    if (!(textBox13.Text[i] >= '0' && textBox13.Text[i] <= '9') && 
                         (textBox13.Text[i] != '#' && textBox13.Text[i] != '*'))
                    {
                        break;
                    }
                    if (i == textBox13.Text.Length - 1)
                    {
                        sendSMSStruct.PhoneNumber = textBox13.Text;
                        // An empty message skips the send and return, so control leaves the loop
                        // and reaches the error path.
                        if (richTextBox1.Text.Length > 0)
                        {
                            bool unicode = false;
                            for (int i1 = 0; i1 < richTextBox1.Text.Length; i1++)
                            {
                                // Any character above 127 has the text transliterated before it
                                // is sent. Pure ASCII text is sent exactly as typed.
                                if (richTextBox1.Text[i1] > 127)
                                {
                                    unicode = true;
                                    break;
                                }
                            }
                            if (unicode)
                            {
                                sendSMSStruct.Message = transliterate(richTextBox1.Text);
                            }
                            else
                            {
                                sendSMSStruct.Message = richTextBox1.Text;
                            }
                            Thread sendSMSThread = new Thread(new ParameterizedThreadStart(this.sendSMSThread));
                            sendSMSThread.IsBackground = true;
                            sendSMSThread.Start(sendSMSStruct);
                            return;
                        }
                    }
                }
            }
            // The error flash runs on its own thread, so it proceeds while the message box below
            // is open.
            Thread sendSMSBackColorThread = new Thread(new ParameterizedThreadStart(this.sendSMSBackColorThread));
            sendSMSBackColorThread.IsBackground = true;
            sendSMSBackColorThread.Start(_interfaceParametrStruct.ErrorColor);
            // This runs on the UI thread, so the box is shown at once; the labels are re-enabled
            // once it is closed.
            messageBoxInterface(@"Сообщение не отправлено, проверьте корректность введенных данных",
                                @"Ошибка", MessageBoxButtons.OK);
            label34.Enabled = true;
            label35.Enabled = true;
        }

        private void label35_MouseEnter(object sender, EventArgs e)
        {
            label35.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label35_MouseLeave(object sender, EventArgs e)
        {
            label35.ForeColor = Color.FromArgb(0, 0, 0);
        }

        private void label35_MouseDown(object sender, MouseEventArgs e)
        {
            label35.ForeColor = Color.FromArgb(41, 92, 147);
        }

        /// <summary>
        /// Clears both the number and the message. Through richTextBox1_TextChanged, clearing the
        /// message also hides the counter.
        /// </summary>
        private void label35_MouseUp(object sender, MouseEventArgs e)
        {
            label35.ForeColor = Color.FromArgb(147, 214, 249);
            textBox13.Clear();
            richTextBox1.Clear();
        }

        /// <summary>
        /// Clears the number box only while it still shows its prompt text, so clicking into a
        /// typed number keeps it.
        /// </summary>
        private void textBox13_MouseClick(object sender, MouseEventArgs e)
        {
            if(textBox13.Text == @"Номер получателя")
            {
                textBox13.Clear();
            }
        }

        /// <summary>
        /// Clears the message only while it still shows its prompt text.
        /// </summary>
        private void richTextBox1_MouseClick(object sender, MouseEventArgs e)
        {
            if (richTextBox1.Text == @"Текст СМС")
            {
                richTextBox1.Clear();
            }
        }

        /// <summary>
        /// Shared MouseEnter handler for each SMS row's panel, label and list box. The sender is
        /// matched against the three arrays at each index below _listSMSStruct.Count, so the arrays
        /// must be at least that long. The matching row is highlighted and its index stored as
        /// ActiveMessageIndex. Other rows' colors are not reset here.
        /// </summary>
        private void SMS_MouseEnter(object sender, EventArgs e)
        {
            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                if (sender == panelSMS[i] || sender == labelSMS[i] || sender == listBoxSMS[i])
                {
                    panelSMS[i].BackColor = Color.FromArgb(194, 232, 252);
                    labelSMS[i].BackColor = Color.FromArgb(194, 232, 252);
                    listBoxSMS[i].BackColor = Color.FromArgb(194, 232, 252);
                    _listSMSStruct.ActiveMessageIndex = i;
                }
            }
        }
    }
}
