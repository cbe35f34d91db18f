/*
 * Walks a window through SIM authentication against a modem stub created with the code 1234,
 * entering codes in the code dialog Form2. Each test checks the main form's status label, the
 * message boxes and the logged commands. Submit fills the dialog's fields and calls its private
 * label1 MouseUp handler. The tests cover the right PIN, three wrong PINs leading to PUK entry
 * with a new PIN, codes the dialog rejects, and cancelling by closing it.
 */
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    public class SimTests
    {
        private static void Submit(App app, Form2 dialog, string code, string newPin = null)
        {
            app.Ui(() =>
            {
                dialog.textBox1.Text = code;
                // The new-PIN box is set to empty when no new PIN is given, so a dialog used for
                // several submits does not keep an earlier value.
                dialog.textBox2.Text = newPin ?? string.Empty;
            });
            // The handler is private, so it is found by reflection and called with a left-button
            // mouse event.
            app.Post(dialog, dialog, typeof(Form2).GetMethod("label1_MouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic),
                     new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        }

        [Fact]
        public void Right_pin_unlocks_and_registers()
        {
            using (App app = new App("1234"))
            {
                app.Connect();
                Form2 dialog = app.CodeDialog();
                Assert.Equal("Ожидание ввода PIN-кода", app.Text("label4"));
                Assert.Equal("Введите PIN-код", app.Ui(() => dialog.label2.Text));
                // panel4, which asks for the new PIN, stays hidden while only a PIN is requested.
                Assert.False(app.Ui(() => dialog.panel4.Visible));
                Submit(app, dialog, "1234");
                Assert.Equal("Аутентификация пройдена успешно", app.MessageBox());
                app.WaitText("label4", "Инициализация устройства окончена, устройство готово к работе", 40);
                Assert.Contains("Сеть: Домашний оператор", app.Text("label2"));
            }
        }

        [Fact]
        public void Wrong_pin_is_reported_and_asked_again_then_three_lock_to_puk_and_puk_sets_a_new_pin()
        {
            using (App app = new App("1234"))
            {
                app.Ui(() => app.Get<RadioButton>("radioButton1").Checked = true);
                app.Connect();
                // Each wrong PIN brings a fresh dialog, so it is fetched again on every pass;
                // after the third, the status asks for the PUK.
                for (int i = 0; i < 3; i++)
                {
                    Submit(app, app.CodeDialog(), "0000");
                    Assert.Equal("Введен неверный код", app.MessageBox());
                }
                Form2 dialog = app.CodeDialog();
                Assert.Equal("Ожидание ввода PUK-кода", app.Text("label4"));
                Assert.True(app.Ui(() => dialog.panel4.Visible));
                Assert.Equal("Введите новый PIN-код", app.Ui(() => dialog.label3.Text));
                // The PUK and the new PIN go out in one command, AT+CPIN=12345678,4321.
                Submit(app, dialog, "12345678", "4321");
                Assert.Equal("Аутентификация пройдена успешно", app.MessageBox());
                app.WaitText("label4", "Инициализация устройства окончена, устройство готово к работе", 40);
                Assert.Contains("AT+CPIN=12345678,4321", app.Log());
            }
        }

        [Fact]
        public void Dialog_refuses_empty_and_non_digit_codes()
        {
            using (App app = new App("1234"))
            {
                app.Ui(() => app.Get<RadioButton>("radioButton1").Checked = true);
                app.Connect();
                Form2 dialog = app.CodeDialog();
                Submit(app, dialog, "");
                Assert.Equal("Введите код", app.MessageBox());
                Submit(app, dialog, "12a4");
                Assert.Equal("Введен некорректный код", app.MessageBox());
                // After both refusals the same dialog stays open and no AT+CPIN was sent, so the
                // right code is still accepted from it.
                Assert.True(app.Ui(() => dialog.Visible));
                Assert.DoesNotContain("AT+CPIN=", app.Log());
                Submit(app, dialog, "1234");
                Assert.Equal("Аутентификация пройдена успешно", app.MessageBox());
                app.WaitText("label4", "Инициализация устройства окончена, устройство готово к работе", 40);
            }
        }

        [Fact]
        public void Closing_the_dialog_cancels_authentication()
        {
            using (App app = new App("1234"))
            {
                app.Ui(() => app.Get<RadioButton>("radioButton1").Checked = true);
                app.Connect();
                Form2 dialog = app.CodeDialog();
                app.Ui(() => dialog.Close());
                // Cancelling sets the progress bar to 0 and leaves the settings link disabled.
                app.WaitText("label4", "Аутентификация отменена");
                Assert.Equal(0, app.Ui(() => app.Get<ProgressBar>("progressBar1").Value));
                Assert.False(app.Enabled("label20"));
            }
        }
    }
}
