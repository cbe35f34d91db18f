/*
 * Covers the window from start to disconnection against a modem stub on COM3. The tests check the
 * unconnected layout, connecting and initialisation, refusal without port and rate, terminal-only
 * mode, manual disconnection, closing the window, and a device that stops answering. Connection
 * state is read from label1's caption, label4's status and the port's IsOpen, which PortOpen
 * fetches by reflection from the private _comPort. Page links and controls are checked through
 * their Enabled state.
 */
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    /// <summary>Start, connection and initialisation, terminal mode, disconnection.</summary>
    public class StartTests
    {
        /// <summary>
        /// Status shown in label4 once initialisation has ended; several tests wait for it.
        /// </summary>
        private const string Ready = "Инициализация устройства окончена, устройство готово к работе";

        private static bool PortOpen(App app)
        {
            object port = app.Get<object>("_comPort");
            return (bool)port.GetType().GetProperty("IsOpen").GetValue(port);
        }

        [Fact]
        public void Window_opens_on_the_connection_page_with_the_device_port_listed()
        {
            using (App app = new App())
            {
                Assert.True(app.Ui(() => app.Get<Panel>("panel5").Visible));
                Assert.False(app.Ui(() => app.Get<Panel>("panel6").Visible));
                // The port is listed but not selected, so the box shows its prompt text until a
                // choice is made.
                Assert.Equal("COM3", app.Ui(() => app.Get<ComboBox>("comboBox1").Items[0]));
                Assert.Equal("COM-порт", app.Text("comboBox1"));
                Assert.Equal("Подключить", app.Text("label1"));
                Assert.False(app.Enabled("label20"));
                Assert.True(app.Enabled("label29"));
            }
        }

        [Fact]
        public void Connect_starts_the_modem_and_initialises_the_device()
        {
            using (App app = new App())
            {
                app.Connect();
                Assert.Equal("Отключить", app.Text("label1"));
                Assert.False(app.Enabled("comboBox1"));
                app.WaitText("label4", Ready, 40);
                Assert.Equal(47, app.Ui(() => app.Get<ProgressBar>("progressBar1").Value));
                // The lines of label2 come from the stub's answers, joined with \n; the last line
                // gives the network state.
                Assert.Equal("IMEI: 351756051523999\nМодуль: GSM MODEM STUB\nРевизия: STUB01M01\nОператор: STUB GSM\nСеть: Домашний оператор",
                             app.Text("label2"));
                App.WaitFor(() => app.Enabled("label33") && app.Enabled("label28") && app.Enabled("label29") && app.Enabled("textBox1"), "the pages enabled");
                // Initialisation leaves caller ID, the auto rate choice and the IRA character set
                // selected.
                Assert.True(app.Ui(() => app.Get<CheckBox>("checkBox2").Checked));
                Assert.True(app.Ui(() => app.Get<RadioButton>("radioButton9").Checked));
                Assert.True(app.Ui(() => app.Get<RadioButton>("radioButton26").Checked));
                Assert.Contains("AT+START", app.Log());
            }
        }

        [Fact]
        public void Connect_without_port_and_rate_is_refused()
        {
            using (App app = new App())
            {
                app.Click("label1");
                Assert.Equal("Выберите COM-порт и скорость передачи", app.MessageBox());
                app.Ui(() => app.Get<ComboBox>("comboBox1").SelectedIndex = 0);
                app.Click("label1");
                // A port alone is not enough: without a rate, connecting is still refused and the
                // port stays closed.
                Assert.Equal("Выберите COM-порт и скорость передачи", app.MessageBox());
                Assert.Equal("Подключить", app.Text("label1"));
                Assert.False(PortOpen(app));
            }
        }

        [Fact]
        public void Terminal_mode_connection_enables_only_the_terminal()
        {
            using (App app = new App())
            {
                // Terminal mode is chosen before connecting. Initialisation then skips the PIN
                // query and fills no device details.
                app.Ui(() => app.Get<CheckBox>("checkBox5").Checked = true);
                app.Ui(() => app.Get<RadioButton>("radioButton1").Checked = true);
                app.Connect();
                app.WaitText("label4", Ready, 40);
                Assert.Equal(47, app.Ui(() => app.Get<ProgressBar>("progressBar1").Value));
                Assert.True(app.Enabled("label29") && app.Enabled("textBox1") && app.Enabled("label30"));
                Assert.False(app.Enabled("label20") || app.Enabled("label28") || app.Enabled("label33"));
                Assert.DoesNotContain("AT+CPIN?", app.Log());
                Assert.Equal("", app.Text("label2"));
            }
        }

        [Fact]
        public void Disconnect_closes_the_port_and_returns_to_the_unconnected_state()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label20");
                app.Click("label22");
                app.Click("label1");
                // The caption returns to its connect form once disconnection is done. After that
                // every page link is off, the port settings are editable again, and a fresh
                // connect works.
                app.WaitText("label1", "Подключить");
                Assert.False(PortOpen(app));
                Assert.False(app.Enabled("label20") || app.Enabled("label28") || app.Enabled("label33"));
                Assert.True(app.Enabled("comboBox1") && app.Enabled("comboBox2") && app.Enabled("checkBox5"));
                Assert.False(app.Enabled("textBox1"));
                Assert.Equal("Подключение не установлено", app.Text("label4"));
                Assert.Equal(0, app.Ui(() => app.Get<ProgressBar>("progressBar1").Value));
                Assert.EndsWith("[Не подключен]", app.Ui(() => app.Form.Text));
                app.ConnectReady();
            }
        }

        [Fact]
        public void Closing_the_window_while_connected_closes_the_port()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                // BeginInvoke queues Close on the window's thread without waiting, and the test
                // then polls for the port to close and the form to be disposed.
                app.Form.BeginInvoke(new System.Action(app.Form.Close));
                App.WaitFor(() => !PortOpen(app), "the port closed");
                App.WaitFor(() => app.Form.IsDisposed, "the window closed");
            }
        }

        [Fact]
        public void A_device_that_stops_answering_is_reported_and_disconnected()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label29");
                // The modem is switched to a fixed rate behind the program's back.
                app.Set("textBox1", "AT+IPR=9600");
                app.Enter("textBox1");
                App.WaitFor(() => (app.LastReply("AT+IPR=9600") ?? "").Contains("OK"), "the modem's OK");
                app.Click("label22");
                app.Ui(() => app.Get<ComboBox>("comboBox3").SelectedIndex = 0);
                // After the first entry of comboBox3 is chosen, the device no longer answers. The
                // program reports it, with the message box waited for up to 30, and then
                // disconnects.
                Assert.Equal("Устройство не отвечает", app.MessageBox(DialogResult.OK, 30));
                app.WaitText("label1", "Подключить");
                Assert.False(PortOpen(app));
            }
        }
    }
}
