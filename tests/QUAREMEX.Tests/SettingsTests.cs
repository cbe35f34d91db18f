/*
 * Drives the settings page of a connected window against the modem stub and checks both sides of
 * each change: the control's state or colour on the form, and the command and reply in the modem
 * log. Every test connects, opens the page with label20, then acts through controls or handlers.
 * Results are polled with App.WaitFor rather than read at once. Field feedback is judged by
 * background colour, compared as ARGB values with the three colours below.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    /// <summary>The settings page: check boxes, radio groups, ATS0, resets and the clock.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Colours are compared as ToArgb integers because Color equality also compares whether a
        /// colour is a named one, so a named colour and the same RGB value need not be equal.
        /// </summary>
        private static readonly int Error = Color.FromArgb(255, 170, 170).ToArgb();
        private static readonly int Success = Color.FromArgb(190, 240, 190).ToArgb();
        private static readonly int White = Color.White.ToArgb();

        private static bool Checked(App app, string control)
        {
            // dynamic reaches Checked on both CheckBox and RadioButton, which share no base type
            // that exposes it.
            return app.Ui(() => ((dynamic)app.Get<Control>(control)).Checked);
        }

        private static int Back(App app, string control)
        {
            return app.Ui(() => app.Get<Control>(control).BackColor.ToArgb());
        }

        /// <summary>A value of the device as the program has stored it.</summary>
        private static object Device(App app, string name)
        {
            // Reads the private field by reflection, then one property of its value by name. An
            // unknown name gives a null PropertyInfo, and the call then throws.
            object values = app.Get<object>("_deviceParametrStruct");
            return values.GetType().GetProperty(name).GetValue(values);
        }

        [Fact]
        public void Check_box_toggles_the_device_setting()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                // Initialisation leaves caller ID on, so the first toggle turns it off.
                Assert.True(Checked(app, "checkBox2"));
                app.Handle("checkBox2_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                // The check mark is polled rather than asserted at once; the reply check that
                // follows ties the change on the form to the device.
                App.WaitFor(() => !Checked(app, "checkBox2"), "AT+CLIP off shown");
                Assert.Contains("OK", app.LastReply("AT+CLIP=0"));
                // Enter pressed on the box toggles the setting back, just as the mouse click did.
                app.Handle("checkBox2_KeyPress", new KeyPressEventArgs('\r'));
                App.WaitFor(() => Checked(app, "checkBox2"), "AT+CLIP on shown");
                Assert.Contains("OK", app.LastReply("AT+CLIP=1"));
            }
        }

        [Fact]
        public void Radio_group_changes_the_result_codes_and_the_program_goes_on_in_numeric_form()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                // Setting Checked fires the group's change handler as a user's choice would. The
                // stored ATV value reaching 0 shows the device took numeric result codes.
                app.Ui(() => app.Get<RadioButton>("radioButton10").Checked = true);
                App.WaitFor(() => (int)Device(app, "ATV") == 0, "ATV0 answered");
                Assert.True(Checked(app, "radioButton10"));
                Assert.False(Checked(app, "radioButton11"));
                // In numeric form "0\r" is OK: the next setting still succeeds.
                app.Set("textBox9", "7");
                app.Enter("textBox9");
                App.WaitFor(() => Back(app, "textBox9") == Success, "ATS0 success colour");
                Assert.Equal("7", app.Text("textBox9"));
                Assert.Contains("ATS0=7", app.Log());
                // A query (rule 0, as the SMS list read uses) that fails gives the numeric ERROR, "4".
                object[] args = { "AT+CFUN?", 1, 10, 0, null };
                // The types array picks the send overload that takes a string, three ints and a
                // by-reference string[]. Invoke then writes the out reply into args[4], whose
                // second entry holds the numeric result code.
                Assert.True((bool)typeof(Form1).GetMethod("send", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                    new[] { typeof(string), typeof(int), typeof(int), typeof(int), typeof(string[]).MakeByRefType() }, null).Invoke(app.Form, args));
                Assert.Equal("4", ((string[])args[4])[1]);
            }
        }

        [Fact]
        public void Ats0_out_of_range_or_not_a_number_is_refused_without_a_command()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                // Each value is either out of range (256, -1) or not a number. The loop waits for
                // white again before the next value, so each error flash is seen on its own.
                foreach (string value in new[] { "256", "-1", "x" })
                {
                    app.Set("textBox9", value);
                    app.Enter("textBox9");
                    App.WaitFor(() => Back(app, "textBox9") == Error, "the error colour for " + value);
                    App.WaitFor(() => Back(app, "textBox9") == White, "the colour back");
                }
                // None of the three refused values reached the device.
                Assert.DoesNotContain("ATS0=", app.Log());
                app.Set("textBox9", "");
                // Leaving an emptied box puts 0 back in it instead of keeping it empty.
                app.Handle("textBox9_MouseLeave");
                Assert.Equal("0", app.Text("textBox9"));
            }
        }

        [Fact]
        public void Atz0_and_atf0_bring_the_settings_back_to_their_defaults()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                app.Ui(() => app.Get<RadioButton>("radioButton16").Checked = true);
                // The ?? turns a null reply into an empty string, so the poll keeps waiting
                // instead of throwing.
                App.WaitFor(() => (app.LastReply("AT+CMEE=2") ?? "").Contains("OK"), "CMEE 2 set");
                app.Click("label11");
                Assert.Equal("Настройки сброшены в значения по умолчанию", app.MessageBox());
                App.WaitFor(() => Checked(app, "radioButton14"), "CMEE 0 shown");
                // Polling until panel6 and label33 are enabled again keeps the next change from
                // being made while the reset is still running.
                App.WaitFor(() => app.Enabled("panel6") && app.Enabled("label33"), "the page enabled again");

                app.Ui(() => app.Get<RadioButton>("radioButton24").Checked = true);
                App.WaitFor(() => (app.LastReply("AT+CSCS=\"UCS2\"") ?? "").Contains("OK"), "UCS2 set");
                // label10 sends AT&F0, and the character set choice goes back from UCS2 to IRA.
                app.Click("label10");
                Assert.Equal("Настройки сброшены до заводских значений", app.MessageBox());
                App.WaitFor(() => Checked(app, "radioButton26"), "IRA shown");
                Assert.Contains("AT&F0", app.Log());
            }
        }

        [Fact]
        public void Text_mode_off_disables_the_sms_page()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                app.Ui(() => app.Get<RadioButton>("radioButton13").Checked = true);
                App.WaitFor(() => !app.Enabled("label33"), "the SMS page disabled");
                // The page link goes off before the setter ends, and a click while it runs sends nothing.
                App.WaitFor(() => app.Get<System.Threading.ManualResetEvent>("_setSettingsThreadClose").WaitOne(0), "text mode off set");
                app.Ui(() => app.Get<RadioButton>("radioButton12").Checked = true);
                App.WaitFor(() => app.Enabled("label33"), "the SMS page enabled");
            }
        }

        [Fact]
        public void Auto_rate_keeps_the_port_rate()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                app.Ui(() => app.Get<RadioButton>("radioButton4").Checked = true);
                Assert.Equal("OK", app.MessageBox());
                // The port object is fetched once, and its BaudRate is read through reflection
                // after each change; it reads 9600 after both the fixed and the auto choice.
                object port = app.Get<object>("_comPort");
                App.WaitFor(() => app.Get<System.Threading.ManualResetEvent>("_setSettingsThreadClose").WaitOne(0), "the rate set");
                Assert.Equal(9600, (int)port.GetType().GetProperty("BaudRate").GetValue(port));
                app.Ui(() => app.Get<RadioButton>("radioButton9").Checked = true);
                Assert.Equal("OK", app.MessageBox());
                App.WaitFor(() => app.Get<System.Threading.ManualResetEvent>("_setSettingsThreadClose").WaitOne(0), "the auto rate set");
                Assert.Equal(9600, (int)port.GetType().GetProperty("BaudRate").GetValue(port));
                Assert.True(Checked(app, "radioButton9"));
                // label1 still shows the caption it has while connected, so the rate change did
                // not disconnect.
                Assert.Equal("Отключить", app.Text("label1"));
            }
        }

        [Fact]
        public void Clock_is_filled_with_the_current_time_cleared_and_set_on_the_device()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                app.Click("label12");
                System.DateTime now = System.DateTime.Now;
                // Day and year are compared in two-digit form. The month is compared with the
                // combo box item at Month - 1, so item 0 is the first month.
                Assert.Equal(now.Day.ToString("00"), app.Text("textBox3"));
                Assert.Equal(now.ToString("yy"), app.Text("textBox4"));
                Assert.Equal(app.Ui(() => app.Get<ComboBox>("comboBox4").Items[now.Month - 1]), app.Text("comboBox4"));
                app.Click("label9");
                Assert.Equal("", app.Text("textBox3") + app.Text("textBox4") + app.Text("textBox5") + app.Text("comboBox4"));

                // Worked example: day 05, month март, year 21, time 10:20:30 and zone 03 go out as
                // AT+CCLK="21/03/05,10:20:30+03". The month is sent as 03, and an unsigned zone
                // gains a plus.
                app.Set("textBox3", "05");
                app.Set("comboBox4", "март");
                app.Set("textBox4", "21");
                app.Set("textBox5", "10");
                app.Set("textBox6", "20");
                app.Set("textBox7", "30");
                app.Set("textBox8", "03");
                app.Click("label13");
                App.WaitFor(() => Back(app, "textBox5") == Success, "the clock's success colour");
                Assert.Contains("OK", app.LastReply("AT+CCLK=\"21/03/05,10:20:30+03\""));
                // The device's clock runs on from the time set: read back after a reset.
                App.WaitFor(() => Back(app, "textBox5") == White, "the colour back");
                app.Click("label11");
                Assert.Equal("Настройки сброшены в значения по умолчанию", app.MessageBox());
                // The seconds box textBox7 is left out of the comparison because the device clock
                // has run on since it was set.
                Assert.Equal("05 март 21 10 20 03", string.Join(" ", new[] { "textBox3", "comboBox4", "textBox4", "textBox5", "textBox6", "textBox8" }.Select(app.Text)));

                // A zone west of UTC goes out with its own sign.
                App.WaitFor(() => app.Get<System.Threading.ManualResetEvent>("_resetSettingsThreadClose").WaitOne(0), "the reset to end");
                // The other fields now hold the time read back by the reset, so the pattern lets
                // minutes and seconds vary and checks the date and the -04 suffix.
                app.Set("textBox8", "-04");
                app.Click("label13");
                App.WaitFor(() => Back(app, "textBox5") == Success, "the success colour for zone -04");
                Assert.Matches("^AT\\+CCLK=\"21/03/05,10:2\\d:\\d\\d-04\"\\s+OK", app.LastReply("AT+CCLK=\""));
            }
        }

        [Fact]
        public void A_bad_clock_field_is_refused_and_flashed()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                app.Click("label12");
                app.Set("textBox5", "25");
                app.Click("label13");
                App.WaitFor(() => Back(app, "textBox5") == Error, "the hour flashed");
                App.WaitFor(() => Back(app, "textBox5") == White, "the colour back");
                // Filling the fields again restores a valid hour, so the emptied month is the only
                // bad field in the second try.
                app.Click("label12");
                app.Set("comboBox4", "");
                app.Click("label13");
                App.WaitFor(() => Back(app, "comboBox4") == Error, "the month flashed");
                // Neither refused try sent a clock command.
                Assert.DoesNotContain("AT+CCLK=", app.Log());
            }
        }
    }
}
