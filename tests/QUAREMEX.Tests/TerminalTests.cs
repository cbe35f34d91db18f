/*
 * Drives the terminal view of the running application: opening it, sending a command, saving the
 * log through the save dialog, clearing it, and rejecting an empty command. Each test first
 * connects a ready device through App and reaches controls by their field names.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    public class TerminalTests
    {
        [Fact]
        public void Command_and_reply_in_the_log_saved_to_a_file_and_cleared()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label29");
                Assert.Contains("Открытие терминала, работа с устройством приостановлена", app.Log());
                app.Set("textBox1", "AT+CSQ");
                app.Enter("textBox1");
                // LastReply can be null before any reply arrives, so it falls back to an empty
                // string.
                App.WaitFor(() => (app.LastReply("AT+CSQ") ?? "").Contains("+CSQ:"), "the reply in the log");

                // Save: the dialog proposes log__HH-MM-SS_DD-MM-YYYY.txt; the user names a file.
                string path = Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid().ToString("N") + ".txt");
                app.Click("label31");
                SaveFileDialog dialog = app.Get<SaveFileDialog>("saveFileDialog1");
                // The proposed name is checked right after the click, before waiting for the
                // dialog window to appear.
                Assert.Matches(@"log__\d\d-\d\d-\d\d_\d\d-\d\d-\d{4}\.txt$", dialog.FileName);
                App.WaitFor(() => App.OpenForms().Any(f => f.GetType().Name == "DialogForm"), "the save dialog");
                app.Ui(() =>
                {
                    // The path is typed into the dialog's name box, and its save button is pressed
                    // through non-public FileDialog fields on the UI thread.
                    BindingFlags fields = BindingFlags.Instance | BindingFlags.NonPublic;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", fields).GetValue(dialog)).Text = path;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", fields).GetValue(dialog)).PerformClick();
                });
                Assert.Equal("Файл лога успешно сохранен по адресу: " + path, app.MessageBox());
                string[] lines = app.Ui(() => app.Get<ListBox>("listBox1").Items.Cast<object>().Select(o => o.ToString()).ToArray());
                // The saved file must hold exactly the list box lines, in the same order.
                Assert.Equal(lines, File.ReadAllLines(path));
                File.Delete(path);

                app.Click("label32");
                Assert.Equal("", app.Log());
                // Once the log is cleared, saving shows a message instead of the dialog.
                app.Click("label31");
                Assert.Equal("Лог пуст", app.MessageBox());

                app.Click("label22");
                Assert.Contains("Выход из терминала, работа с устройством возобновлена", app.Log());
            }
        }

        [Fact]
        public void Empty_command_is_not_sent_and_flashes_the_error_colour()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                app.Click("label29");
                // Clearing the log first means the final empty-log check sees only what the send
                // attempt writes.
                app.Click("label32");
                app.Set("textBox1", "");
                app.Click("label30");
                // Polls on the UI thread until the box turns the error colour.
                App.WaitFor(() => app.Ui(() => app.Get<TextBox>("textBox1").BackColor.ToArgb()) == System.Drawing.Color.FromArgb(255, 170, 170).ToArgb(), "the error colour");
                Assert.Equal("", app.Log());
            }
        }
    }
}
