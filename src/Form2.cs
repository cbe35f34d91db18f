/*
 * Collects one or two numeric codes for Form1 and starts Form1's authorization thread on a
 * background thread. Clicking the "Ввод" label, or pressing Enter in either text box, runs the
 * same checks: the upper field must be non-empty and contain only '0'–'9'. When the lower field is
 * visible, it must pass the same checks. On success, both texts go into a Form1.CPINCodeStruct,
 * the thread is started, _enterCode is set and the form closes. If the form closes any other way,
 * Form1's _autorizationQuit is set instead. The eye panels next to each field switch its password
 * masking on and off.
 */
namespace QUAREMEX
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Form2 : Form
    {
        /// <summary>
        /// Set to true only after the authorization thread has been started. Form2_FormClosed reads
        /// it to tell a submit-and-close apart from the user simply closing the dialog.
        /// </summary>
        private bool _enterCode;
        /// <summary>
        /// The application's base directory. The eye-icon image paths are built by appending to it
        /// with plain string concatenation.
        /// </summary>
        private string _applicationPath;

        /// <summary>
        /// Sets the path only after InitializeComponent, so the designer-created controls exist
        /// before any instance state that handlers read is filled in.
        /// </summary>
        public Form2()
        {
            this._applicationPath = string.Empty;
            this.InitializeComponent();
            // The static reference is overwritten by every new Form2. The submit paths close
            // whichever instance was constructed last.
            SelfRefForm2 = this;
            this._applicationPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Runs on every close. When no code was submitted, Form1's _autorizationQuit is set so
        /// Form1 can stop waiting for authorization.
        /// </summary>
        private void Form2_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!this._enterCode)
            {
                Form1.SelfRefForm1._autorizationQuit.Set();
            }
        }

        /// <summary>
        /// Pressed state uses a dark blue (41, 92, 147). Hover uses a light blue (147, 214, 249),
        /// and leaving the label restores black.
        /// </summary>
        private void label1_MouseDown(object sender, MouseEventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(0x29, 0x5c, 0x93);
        }

        private void label1_MouseEnter(object sender, EventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(0x93, 0xd6, 0xf9);
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
            this.label1.ForeColor = Color.FromArgb(0, 0, 0);
        }

        /// <summary>
        /// Submit handler for the "Ввод" label. Its checks and submit steps match the Enter-key
        /// handlers below.
        /// </summary>
        private void label1_MouseUp(object sender, MouseEventArgs e)
        {
            int index;
            // Goes back to the hover colour rather than black, because the pointer is still over
            // the label when the button is released.
            this.label1.ForeColor = Color.FromArgb(0x93, 0xd6, 0xf9);
            // When the lower field is hidden, only one code is expected, so the messages drop the
            // "upper field" wording.
            if (this.textBox1.Text.Length == 0)
            {
                if (this.textBox2.Visible)
                {
                    MessageBox.Show("Введите код в верхнее поле", "Внимание", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("Введите код", "Внимание", MessageBoxButtons.OK);
                }
                return;
            }
            // Ordinal character check, so only ASCII digits pass. For example, "12a4" is rejected
            // at index 2, and full-width or other script digits are rejected too.
            for (index = 0; index < this.textBox1.Text.Length; index++)
            {
                if ((this.textBox1.Text[index] < '0') || (this.textBox1.Text[index] > '9'))
                {
                    if (this.textBox2.Visible)
                    {
                        MessageBox.Show("Введен некорректный код в верхнее поле", "Ошибка", MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show("Введен некорректный код", "Ошибка", MessageBoxButtons.OK);
                    }
                    return;
                }
            }
            // The lower field is checked only while it is visible. An empty lower field gets the
            // "incorrect code" message, not the "enter code" one.
            if (this.textBox2.Visible)
            {
                if (this.textBox2.Text.Length != 0)
                {
                    for (index = 0; index < this.textBox2.Text.Length; index++)
                    {
                        if ((this.textBox2.Text[index] < '0') || (this.textBox2.Text[index] > '9'))
                        {
                            MessageBox.Show("Введен некорректный код в нижнее поле", "Ошибка", MessageBoxButtons.OK);
                            return;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Введен некорректный код в нижнее поле", "Ошибка", MessageBoxButtons.OK);
                    return;
                }
            }
            // When the lower field is hidden, its text is still copied into SecondCode as-is,
            // without the digit check.
            Form1.CPINCodeStruct parameter = new Form1.CPINCodeStruct();
            parameter.FirstCode = this.textBox1.Text;
            parameter.SecondCode = this.textBox2.Text;
            Thread thread = new Thread(new ParameterizedThreadStart(Form1.SelfRefForm1.autorizationThread));
            // As a background thread, it does not keep the process alive once the foreground
            // threads end.
            thread.IsBackground = true;
            thread.Start(parameter);
            // Must be set before Close, because Close raises FormClosed synchronously. Otherwise
            // Form2_FormClosed would also set Form1's quit signal right after authorization
            // started.
            this._enterCode = true;
            SelfRefForm2.Close();
        }

        /// <summary>
        /// Toggles masking of the upper field and swaps the eye icon to match: pin_show while the
        /// text is visible, pin_hide while it is masked.
        /// </summary>
        private void panel1_MouseClick(object sender, MouseEventArgs e)
        {
            // The old image is disposed before it is replaced, so each click does not leave a
            // loaded Image undisposed.
            this.panel1.BackgroundImage?.Dispose();
            if (this.textBox1.UseSystemPasswordChar)
            {
                this.textBox1.UseSystemPasswordChar = false;
                this.panel1.BackgroundImage = Image.FromFile(this._applicationPath + @"Data\Image\pin_show.png");
            }
            else
            {
                this.textBox1.UseSystemPasswordChar = true;
                this.panel1.BackgroundImage = Image.FromFile(this._applicationPath + @"Data\Image\pin_hide.png");
            }
        }

        /// <summary>
        /// Same toggle as panel1_MouseClick, applied to the lower field and its eye panel.
        /// </summary>
        private void panel3_MouseClick(object sender, MouseEventArgs e)
        {
            this.panel3.BackgroundImage?.Dispose();
            if (this.textBox2.UseSystemPasswordChar)
            {
                this.textBox2.UseSystemPasswordChar = false;
                this.panel3.BackgroundImage = Image.FromFile(this._applicationPath + @"Data\Image\pin_show.png");
            }
            else
            {
                this.textBox2.UseSystemPasswordChar = true;
                this.panel3.BackgroundImage = Image.FromFile(this._applicationPath + @"Data\Image\pin_hide.png");
            }
        }

        /// <summary>
        /// Static handle to the current dialog, assigned in the constructor.
        /// </summary>
        public static Form2 SelfRefForm2 { get; set; }

        /// <summary>
        /// Pressing Enter in the upper field submits the form. Other keys pass through untouched,
        /// since e.Handled is never set.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter arrives in KeyPress as a carriage return character.
            if (e.KeyChar == '\r')
            {
                int index;
                if (this.textBox1.Text.Length == 0)
                {
                    if (this.textBox2.Visible)
                    {
                        MessageBox.Show("Введите код в верхнее поле", "Внимание", MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show("Введите код", "Внимание", MessageBoxButtons.OK);
                    }
                    return;
                }
                for (index = 0; index < this.textBox1.Text.Length; index++)
                {
                    if ((this.textBox1.Text[index] < '0') || (this.textBox1.Text[index] > '9'))
                    {
                        if (this.textBox2.Visible)
                        {
                            MessageBox.Show("Введен некорректный код в верхнее поле", "Ошибка", MessageBoxButtons.OK);
                        }
                        else
                        {
                            MessageBox.Show("Введен некорректный код", "Ошибка", MessageBoxButtons.OK);
                        }
                        return;
                    }
                }
                if (this.textBox2.Visible)
                {
                    if (this.textBox2.Text.Length != 0)
                    {
                        for (index = 0; index < this.textBox2.Text.Length; index++)
                        {
                            if ((this.textBox2.Text[index] < '0') || (this.textBox2.Text[index] > '9'))
                            {
                                MessageBox.Show("Введен некорректный код в нижнее поле", "Ошибка", MessageBoxButtons.OK);
                                return;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Введен некорректный код в нижнее поле", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                }
                Form1.CPINCodeStruct parameter = new Form1.CPINCodeStruct();
                parameter.FirstCode = this.textBox1.Text;
                parameter.SecondCode = this.textBox2.Text;
                Thread thread = new Thread(new ParameterizedThreadStart(Form1.SelfRefForm1.autorizationThread));
                thread.IsBackground = true;
                thread.Start(parameter);
                this._enterCode = true;
                SelfRefForm2.Close();
            }
        }

        /// <summary>
        /// Pressing Enter in the lower field submits the form. The upper field is still validated
        /// first, so its errors are reported before any error in the lower field.
        /// </summary>
        private void textBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                int index;
                if (this.textBox1.Text.Length == 0)
                {
                    if (this.textBox2.Visible)
                    {
                        MessageBox.Show("Введите код в верхнее поле", "Внимание", MessageBoxButtons.OK);
                    }
                    else
                    {
                        MessageBox.Show("Введите код", "Внимание", MessageBoxButtons.OK);
                    }
                    return;
                }
                for (index = 0; index < this.textBox1.Text.Length; index++)
                {
                    if ((this.textBox1.Text[index] < '0') || (this.textBox1.Text[index] > '9'))
                    {
                        if (this.textBox2.Visible)
                        {
                            MessageBox.Show("Введен некорректный код в верхнее поле", "Ошибка", MessageBoxButtons.OK);
                        }
                        else
                        {
                            MessageBox.Show("Введен некорректный код", "Ошибка", MessageBoxButtons.OK);
                        }
                        return;
                    }
                }
                if (this.textBox2.Visible)
                {
                    if (this.textBox2.Text.Length != 0)
                    {
                        for (index = 0; index < this.textBox2.Text.Length; index++)
                        {
                            if ((this.textBox2.Text[index] < '0') || (this.textBox2.Text[index] > '9'))
                            {
                                MessageBox.Show("Введен некорректный код в нижнее поле", "Ошибка", MessageBoxButtons.OK);
                                return;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Введен некорректный код в нижнее поле", "Ошибка", MessageBoxButtons.OK);
                        return;
                    }
                }
                Form1.CPINCodeStruct parameter = new Form1.CPINCodeStruct();
                parameter.FirstCode = this.textBox1.Text;
                parameter.SecondCode = this.textBox2.Text;
                Thread thread = new Thread(new ParameterizedThreadStart(Form1.SelfRefForm1.autorizationThread));
                thread.IsBackground = true;
                thread.Start(parameter);
                this._enterCode = true;
                SelfRefForm2.Close();
            }
        }
    }
}
