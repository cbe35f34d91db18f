/*
 * These tests drive the calls page of Form1 through App, which opens the window on the shared UI
 * thread behind a new GsmModem and, when disposed, waits for the form's threads and closes it.
 * Each test dials or rings, then waits on the status text in label26 or the call overlay fields,
 * because the modem answers on its own thread. The sent AT commands are read back from the
 * terminal log. The modem's own calls (Busy, NoAnswer, HangUp, Ring) stand for the other side of
 * the line.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    /// <summary>Outgoing calls and USSD from the keypad, incoming calls on the overlay.</summary>
    public class CallTests
    {
        /// <summary>
        /// The timer shows whole seconds, and its one-second wait may end a little early, so it can
        /// go from 00:00 to 00:02: any running time counts.
        /// </summary>
        private static void WaitForCallTimer(App app)
        {
            // The pattern accepts 00:01 to 00:09 but not 00:00, so it passes only once the timer
            // has counted at least one second and has not yet passed nine.
            App.WaitFor(() => Regex.IsMatch(app.Text("textBox12"), "^00:0[1-9]$"), "the call timer");
        }

        private static App CallsPage()
        {
            // Each test gets its own App and with it a new GsmModem, so no call state from an
            // earlier test stays on the line.
            App app = new App();
            app.ConnectReady();
            app.Click("label28");
            return app;
        }

        private static void Dial(App app, params string[] keys)
        {
            foreach (string key in keys)
            {
                app.Click(key);
            }
            // Every dial ends with panel10; the same key sends ATD for a number and AT+CUSD for a
            // code ending in '#'.
            app.Click("panel10");
        }

        [Fact]
        public void Outgoing_call_is_dialled_and_hung_up()
        {
            using (App app = CallsPage())
            {
                Dial(app, "panel13", "panel14", "panel15");
                app.WaitText("label26", "Статус: набор номера");
                // The keys panel13, panel14 and panel15 produced 123, and the trailing semicolon
                // in ATD marks a voice call.
                Assert.Contains("ATD123;", app.Log());
                app.Click("panel12");
                app.WaitText("label26", "Статус: вызов отменен");
                Assert.Contains("ATH0", app.Log());
                Assert.True(app.Enabled("panel12"));
            }
        }

        [Fact]
        public void Outgoing_call_ends_busy_or_by_the_other_side_and_keys_edit_the_number()
        {
            using (App app = CallsPage())
            {
                app.Key(Keys.D5);
                app.Key(Keys.NumPad7);
                app.Key(Keys.Back);
                app.Key(Keys.D9);
                // D5 and NumPad7 give "57", Back removes the 7 and D9 adds a 9, so top-row and
                // keypad digits both count.
                Assert.Equal("59", app.Text("textBox10"));
                app.Key(Keys.Return);
                app.WaitText("label26", "Статус: набор номера");
                // The status wait before this line makes sure the modem already holds the dialled
                // call when it is asked to answer it busy.
                Assert.True(app.Modem.Busy());
                app.WaitText("label26", "Статус: занято");

                app.Click("panel10");
                app.WaitText("label26", "Статус: набор номера");
                Assert.True(app.Modem.NoAnswer());
                app.WaitText("label26", "Статус: нет ответа");

                app.Click("panel10");
                app.WaitText("label26", "Статус: набор номера");
                Assert.True(app.Modem.HangUp());
                app.WaitText("label26", "Статус: вызов отменен");
            }
        }

        [Fact]
        public void An_empty_number_is_not_dialled()
        {
            using (App app = CallsPage())
            {
                app.Click("panel13");
                app.Click("panel11");
                app.Click("panel10");
                // panel13 followed by panel11 leaves the number empty, which is why no ATD appears
                // in the log.
                Assert.Equal("Статус: введите номер", app.Text("label26"));
                Assert.DoesNotContain("ATD", app.Log());
            }
        }

        [Fact]
        public void Ussd_request_shows_the_decoded_reply()
        {
            using (App app = CallsPage())
            {
                // As the logged command shows, these five keys spell *100#.
                Dial(app, "panel22", "panel13", "panel23", "panel23", "panel24");
                app.WaitText("label26", "Статус: ожидание");
                Assert.Contains("AT+CUSD=1,\"*100#\",15", app.Log());
                // MessageBox waits for the reply box, answers it with OK and returns its text.
                Assert.Equal("Ответ на запрос *100#", app.MessageBox());
                Assert.Equal("Статус: запрос выполнен", app.Text("label26"));
            }
        }

        [Fact]
        public void Ussd_request_is_cancelled_with_the_hang_up_key()
        {
            using (App app = CallsPage())
            {
                Dial(app, "panel22", "panel13", "panel23", "panel23", "panel24");
                app.WaitText("label26", "Статус: ожидание");
                app.Click("panel12");
                app.WaitText("label26", "Статус: запрос отменен");
                Assert.Contains("AT+CUSD=2", app.Log());
                // The pause leaves a late reply time to open a message box, and after the cancel
                // none may appear.
                System.Threading.Thread.Sleep(2500);
                Assert.Empty(App.Boxes());
            }
        }

        [Fact]
        public void Incoming_call_shows_the_caller_is_answered_and_hung_up()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                Assert.True(app.Modem.Ring("+79001234567"));
                App.WaitFor(() => app.Ui(() => app.Get<Panel>("panel29").Visible), "the incoming call");
                app.WaitText("textBox11", "+79001234567");
                Assert.Equal("Входящий вызов", app.Text("textBox12"));
                app.Click("panel30");
                WaitForCallTimer(app);
                Assert.False(app.Enabled("panel30"));
                app.Click("panel31");
                app.WaitText("textBox12", "Завершение вызова");
                App.WaitFor(() => !app.Ui(() => app.Get<Panel>("panel29").Visible), "the overlay hidden");
                Assert.Equal("", app.Text("textBox11"));
                Assert.Contains("ATA", app.Log());
                Assert.Contains("ATH0", app.Log());
            }
        }

        [Fact]
        public void Incoming_call_without_caller_id_is_ended_by_the_other_side()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                // The handler is called directly and the test waits until the box is unchecked,
                // because only then does a ring show the caller id as off.
                app.Handle("checkBox2_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                App.WaitFor(() => !app.Ui(() => app.Get<CheckBox>("checkBox2").Checked), "caller id off");
                Assert.True(app.Modem.Ring("+79001234567"));
                app.WaitText("textBox11", "АОН отключен");
                App.WaitFor(() => app.Ui(() => app.Get<Panel>("panel29").Visible), "the incoming call");
                // Return answers the ringing call here, where the previous test used panel30.
                app.Key(Keys.Return);
                WaitForCallTimer(app);
                Assert.True(app.Modem.HangUp());
                app.WaitText("textBox12", "Завершение вызова");
                App.WaitFor(() => !app.Ui(() => app.Get<Panel>("panel29").Visible), "the overlay hidden");
            }
        }
    }
}
