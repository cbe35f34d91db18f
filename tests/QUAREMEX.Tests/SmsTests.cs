/*
 * Tests the SMS page against a modem stub preloaded with messages: reading the list into cards,
 * scrolling, copying, deleting one or all, sending with transliteration, and the notice of a new
 * message. Each card is a panel, a header label and a list box of wrapped text lines, held in the
 * form's parallel arrays panelSMS, labelSMS and listBoxSMS. The helpers read these arrays by
 * index. A list read is tracked by the _readSMSThreadClose event, which OpenList uses to wait for
 * a full read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    /// <summary>The SMS page: list, scrolling, copy, delete, send and the new-message notice.</summary>
    public class SmsTests
    {
        private static App WithMessages(int count)
        {
            App app = new App();
            for (int i = 1; i <= count; i++)
            {
                // Numbers are +7900000000 followed by the index, for example +79000000001 for 1.
                // Past 9 the number gains a digit.
                app.Modem.ReceiveSms("+7900000000" + i, Text(i));
            }
            // The notices go nowhere while the port is closed.
            System.Threading.Thread.Sleep(300);
            app.ConnectReady();
            return app;
        }

        private static string Text(int i)
        {
            // The text is long enough to wrap, so each card's list box holds two lines.
            return "Message " + i + ", long enough for its card to take two lines of the list on the page";
        }

        private static void OpenList(App app)
        {
            System.Threading.ManualResetEvent read = app.Get<System.Threading.ManualResetEvent>("_readSMSThreadClose");
            app.Click("label33");
            // Waiting first for the event to go unsignalled proves this click started a read.
            // Otherwise the event, still signalled from before, would end the second wait at once.
            App.WaitFor(() => !read.WaitOne(0), "the list read started");
            App.WaitFor(() => read.WaitOne(0) && app.Enabled("label20"), "the list read", 40);
        }

        private static Panel[] Cards(App app)
        {
            // Disposed panels are skipped, so a deleted card no longer counts even while the array
            // still holds it.
            return app.Ui(() => app.Get<Panel[]>("panelSMS").Where(p => !p.IsDisposed).ToArray());
        }

        private static int Top(App app)
        {
            // The first card's Top is 0 at the start of the list and negative once the list is
            // scrolled.
            return app.Ui(() => app.Get<Panel[]>("panelSMS")[0].Top);
        }

        /// <summary>A card's header and its text lines joined again.</summary>
        private static string Card(App app, int index)
        {
            // The wrapped lines are joined with spaces, which gives back the original text when it
            // was wrapped at spaces.
            return app.Ui(() => app.Get<Label[]>("labelSMS")[index].Text + "|" +
                                string.Join(" ", app.Get<ListBox[]>("listBoxSMS")[index].Items.Cast<object>()));
        }

        [Fact]
        public void List_is_read_scrolled_and_a_message_copied()
        {
            using (App app = WithMessages(5))
            {
                OpenList(app);
                Assert.Equal(5, Cards(app).Length);
                Assert.StartsWith("Отправитель: +79000000001\nПолучено: ", Card(app, 0));
                Assert.EndsWith("|" + Text(1), Card(app, 0));
                Assert.Equal(2, app.Ui(() => app.Get<ListBox[]>("listBoxSMS")[0].Items.Count));
                Assert.True(app.Enabled("label38"));
                Assert.True(app.Enabled("panel35"));
                // At the start, scrolling down (panel35) is enabled and scrolling up (panel34) is
                // not.
                Assert.False(app.Enabled("panel34"));

                app.Click("panel35");
                Assert.True(Top(app) < 0);
                Assert.True(app.Enabled("panel34"));
                // Up is pressed until panel34 disables, which happens once the list is back at the
                // top.
                while (app.Enabled("panel34"))
                {
                    app.Key(Keys.Up);
                }
                Assert.Equal(0, Top(app));
                Assert.True(app.Enabled("panel35"));

                // Hovering over the second card's header makes it the card the following copy acts
                // on.
                app.Handle("SMS_MouseEnter", null, app.Ui(() => app.Get<Label[]>("labelSMS")[1]));
                app.Handle("копироватьToolStripMenuItem_Click");
                string copied = app.Ui(() => Clipboard.GetText());
                // The copy holds three lines: the sender, the time stamp as yy/MM/dd,hh:mm:ss with
                // a signed zone, and the text.
                string[] lines = copied.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                Assert.Equal("+79000000002", lines[0]);
                Assert.Matches(@"^\d\d/\d\d/\d\d,\d\d:\d\d:\d\d[+-]\d\d$", lines[1]);
                Assert.Equal(Text(2), lines[2]);
            }
        }

        [Fact]
        public void One_message_and_then_all_are_deleted_from_the_device()
        {
            using (App app = WithMessages(3))
            {
                OpenList(app);
                app.Handle("SMS_MouseEnter", null, app.Ui(() => app.Get<Panel[]>("panelSMS")[0]));
                app.Handle("удалитьToolStripMenuItem_Click");
                App.WaitFor(() => Cards(app).Length == 2, "the card removed");
                Assert.StartsWith("Отправитель: +79000000002", Card(app, 0));
                // The first message was at storage index 1 on the device.
                Assert.Contains("AT+CMGD=1", app.Log());

                app.Click("label38");
                // The confirmation is answered Yes; then every card goes and the delete-all link
                // disables.
                Assert.Equal("Вы действительно хотите удалить все сообщения из памяти устройства?", app.MessageBox(DialogResult.Yes));
                App.WaitFor(() => Cards(app).Length == 0, "all cards removed", 40);
                Assert.False(app.Enabled("label38"));

                // Reading the list again shows the device memory was emptied, not just the page.
                OpenList(app);
                Assert.Empty(Cards(app));
            }
        }

        [Fact]
        public void A_good_message_goes_out_transliterated_a_bad_number_or_empty_text_is_refused()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                OpenList(app);
                // Console output is captured to find the sent message's line, and finally restores
                // the writer even when an assertion fails.
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                try
                {
                    app.Handle("textBox13_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                    app.Handle("richTextBox1_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                    Assert.Equal("", app.Text("textBox13") + app.Text("richTextBox1"));
                    app.Set("textBox13", "89001234567");
                    app.Set("richTextBox1", "Щука, привет!");
                    // textBox14 counts characters: "Щука, привет!" is 13.
                    Assert.Equal("13", app.Text("textBox14"));
                    app.Click("label34");
                    // The sent text is transliterated, so "Щука, привет!" goes out as "Zchuka,
                    // privet!".
                    App.WaitFor(() => output.ToString().Contains("СМС на 89001234567: Zchuka, privet!"), "the message sent");
                    App.WaitFor(() => app.Enabled("label34") && app.Enabled("label35"), "send enabled again");
                    Assert.Contains("+CMGS:", app.Log());

                    app.Set("textBox13", "+79001234567");
                    app.Click("label34");
                    // A number with a leading plus is refused here, while 89001234567 was
                    // accepted.
                    Assert.Equal("Сообщение не отправлено, проверьте корректность введенных данных", app.MessageBox());
                    app.Set("textBox13", "89001234567");
                    app.Click("label35");
                    // label35 clears both fields, and with the text then empty a send is refused
                    // as well.
                    Assert.Equal("", app.Text("textBox13") + app.Text("richTextBox1"));
                    app.Set("textBox13", "89001234567");
                    app.Click("label34");
                    Assert.Equal("Сообщение не отправлено, проверьте корректность введенных данных", app.MessageBox());
                    // Only one message went out across the three attempts.
                    Assert.Equal(1, output.ToString().Split('\n').Count(l => l.StartsWith("СМС на")));
                }
                finally
                {
                    Console.SetOut(console);
                }
            }
        }

        [Fact]
        public void New_message_is_announced_and_on_the_sms_page_added_to_the_top()
        {
            using (App app = WithMessages(9))
            {
                // Storage index 10: a notice whose index has a zero.
                Assert.True(app.Modem.ReceiveSms("+79005550000", "Ещё одно"));
                Assert.Equal("Получено новое сообщение", app.MessageBox());
                Assert.DoesNotContain("AT+CMGR=10", app.Log());

                // In UCS2 the text comes as hex and the program decodes it; a comma stays in it.
                app.Click("label20");
                app.Ui(() => app.Get<RadioButton>("radioButton24").Checked = true);
                App.WaitFor(() => app.Log().Contains("AT+CSCS=\"UCS2\""), "UCS2 set");
                OpenList(app);
                Assert.Equal(10, Cards(app).Length);
                Assert.True(app.Modem.ReceiveSms("+79006660000", "Привет, мир"));
                Assert.Equal("Получено новое сообщение", app.MessageBox());
                // With the page open, the new message is read and added as an eleventh card.
                App.WaitFor(() => Cards(app).Length == 11, "the new card");
                Assert.StartsWith("Отправитель: +79006660000\nПолучено: ", Card(app, 0));
                Assert.EndsWith("|Привет, мир", Card(app, 0));
                // The new card goes first with its own background colour, and the earlier tenth
                // message is the last card.
                Assert.Equal(Color.FromArgb(240, 239, 235).ToArgb(), app.Ui(() => app.Get<Panel[]>("panelSMS")[0].BackColor.ToArgb()));
                Assert.EndsWith("|Ещё одно", Card(app, 10));
            }
        }
    }
}
