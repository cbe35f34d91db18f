using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QUAREMEX.Stubs;
using Xunit;

namespace QUAREMEX.Tests
{
    /// <summary>
    /// Form1 as Program starts it, with a new device behind the port, on the one UI thread that all
    /// tests share, as the program has one: under Mono, two threads that read the X events at once
    /// can leave a list box's scrolling waiting for ever. The test drives the form through its own
    /// handlers and reads its controls.
    /// </summary>
    public sealed class App : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public Form1 Form { get; private set; }
        internal GsmModem Modem { get; private set; }

        private static readonly Control UiThread;
        private static App _current;

        static App()
        {
            // The test host names the test folder without the closing separator that the program,
            // like a started .exe, takes for granted.
            string _base = AppDomain.CurrentDomain.BaseDirectory;
            if (!_base.EndsWith("/"))
            {
                AppDomainSetup _setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", Members).GetValue(AppDomain.CurrentDomain);
                _setup.ApplicationBase = _base + "/";
            }

            ManualResetEvent _ready = new ManualResetEvent(false);
            Control _ui = null;
            Thread _thread = new Thread(() =>
            {
                Application.ThreadException += (s, e) => _current._failure = e.Exception;
                Application.EnableVisualStyles();
                _ui = new Control();
                IntPtr _handle = _ui.Handle;
                _ready.Set();
                Application.Run();
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.IsBackground = true;
            _thread.Start();
            _ready.WaitOne();
            UiThread = _ui;
        }

        private Exception _failure;

        public App(string pin = null)
        {
            Modem = GsmModem.Device = new GsmModem(pin);
            _current = this;
            ManualResetEvent _shown = new ManualResetEvent(false);
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    Form = new Form1();
                    Form.Shown += (s, e) => _shown.Set();
                    Form.Show();
                }
                catch (Exception ex)
                {
                    _failure = ex;
                    _shown.Set();
                }
            }));
            Assert.True(_shown.WaitOne(TimeSpan.FromSeconds(30)), "the main window did not open");
            Assert.Null(_failure);
        }

        /// <summary>
        /// Runs on the UI thread and returns what it read; fails, rather than hangs, when the UI
        /// thread does not come to it.
        /// </summary>
        public T Ui<T>(Func<T> read)
        {
            IAsyncResult _call = Form.BeginInvoke(read);
            Assert.True(_call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)), "the UI thread did not answer");
            return (T)Form.EndInvoke(_call);
        }

        public void Ui(Action act)
        {
            Ui<object>(() =>
            {
                act();
                return null;
            });
        }

        /// <summary>A control or other field of Form1, by its name in the code.</summary>
        public T Get<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, Members).GetValue(Form);
        }

        public string Text(string control)
        {
            return Ui(() => Get<Control>(control).Text);
        }

        public bool Enabled(string control)
        {
            return Ui(() => Get<Control>(control).Enabled);
        }

        /// <summary>
        /// Runs Form1's own handler, e.g. "label1_MouseUp", on the UI thread, as an event would;
        /// returns once it has ended or opened a modal window.
        /// </summary>
        public void Handle(string handler, EventArgs e = null, object sender = null)
        {
            Post(Form, sender ?? Form, typeof(Form1).GetMethod(handler, Members), e);
        }

        /// <summary>The same for a handler of another form, such as Form2.</summary>
        public void Post(object form, object sender, MethodInfo handler, EventArgs e)
        {
            Form.BeginInvoke(new Action(() => handler.Invoke(form, new[] { sender, e ?? EventArgs.Empty })));
            Ui(() => { });
        }

        /// <summary>A mouse click on a link label or key panel: its MouseDown, then MouseUp.</summary>
        public void Click(string control)
        {
            MouseEventArgs _e = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);
            if (typeof(Form1).GetMethod(control + "_MouseDown", Members) != null)
            {
                Handle(control + "_MouseDown", _e);
            }
            Handle(control + "_MouseUp", _e);
        }

        /// <summary>A key pressed and released with the form in front (KeyPreview).</summary>
        public void Key(Keys key)
        {
            Handle("Form1_KeyDown", new KeyEventArgs(key));
            Handle("Form1_KeyUp", new KeyEventArgs(key));
        }

        public void Enter(string textBox)
        {
            Handle(textBox + "_KeyPress", new KeyPressEventArgs('\r'));
        }

        public void Set(string control, string text)
        {
            Ui(() => Get<Control>(control).Text = text);
        }

        /// <summary>A private method of Form1, called on the UI thread.</summary>
        public object Call(string method, params object[] args)
        {
            return Ui(() => typeof(Form1).GetMethod(method, Members).Invoke(Form, args));
        }

        /// <summary>The terminal log, one line a row.</summary>
        public string Log()
        {
            return Ui(() => string.Join("\n", Get<ListBox>("listBox1").Items.Cast<object>()));
        }

        /// <summary>The log from the last line that names the command on, or null.</summary>
        public string LastReply(string command)
        {
            string _log = Log();
            int _at = _log.LastIndexOf(command);
            return _at < 0 ? null : _log.Substring(_at);
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime _end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < _end, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        public void WaitText(string control, string text, int seconds = 20)
        {
            WaitFor(() => Text(control) == text, control + " = \"" + text + "\" (it is \"" + Text(control) + "\")", seconds);
        }

        /// <summary>
        /// Waits for a message box, from the UI thread or a worker, answers it and returns its text.
        /// </summary>
        public string MessageBox(DialogResult answer = DialogResult.OK, int seconds = 20)
        {
            Form _box = null;
            WaitFor(() => (_box = Boxes().FirstOrDefault()) != null, "a message box", seconds);
            string _text = (string)_box.GetType().GetField("msgbox_text", Members).GetValue(_box);
            _box.Invoke(new Action(() => _box.DialogResult = answer));
            WaitFor(() => !Boxes().Contains(_box), "the message box to close");
            return _text;
        }

        /// <summary>
        /// The open message boxes, read without the UI thread, which a worker may keep waiting while
        /// its own message box is open.
        /// </summary>
        public static Form[] Boxes()
        {
            return OpenForms().Where(f => f.GetType().Name == "MessageBoxForm").ToArray();
        }

        /// <summary>Application.OpenForms, read again when the UI thread changes it meanwhile.</summary>
        public static Form[] OpenForms()
        {
            while (true)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>The SIM code dialog, once it is open.</summary>
        public Form2 CodeDialog(int seconds = 20)
        {
            Form2 _dialog = null;
            WaitFor(() => (_dialog = OpenForms().OfType<Form2>().FirstOrDefault(f => f.Visible)) != null, "the SIM code dialog", seconds);
            return _dialog;
        }

        /// <summary>Connects as a user does: port and rate chosen, then "Подключить".</summary>
        public void Connect(string rate = "115200")
        {
            Ui(() => Get<ComboBox>("comboBox1").SelectedIndex = 0);
            Ui(() => Get<ComboBox>("comboBox2").SelectedItem = rate);
            Click("label1");
        }

        /// <summary>
        /// Connects to a device already started (no AT+START) and waits until it is ready.
        /// </summary>
        public void ConnectReady()
        {
            Ui(() => Get<RadioButton>("radioButton1").Checked = true);
            Connect();
            WaitText("label4", "Инициализация устройства окончена, устройство готово к работе", 40);
            WaitFor(() => Enabled("label20"), "the pages enabled");
        }

        /// <summary>
        /// Waits until the form's worker threads have ended: each signals its *Close event then.
        /// </summary>
        private void Settle(params string[] running)
        {
            foreach (FieldInfo _field in typeof(Form1).GetFields(Members))
            {
                if (_field.FieldType == typeof(ManualResetEvent) && _field.Name.EndsWith("Close") && !running.Contains(_field.Name))
                {
                    ManualResetEvent _event = (ManualResetEvent)_field.GetValue(Form);
                    WaitFor(() => _event.WaitOne(0), _field.Name + " (the thread to end)", 30);
                }
            }
        }

        /// <summary>
        /// Closes the window as a user does, once the jobs' threads have ended, so that none of them
        /// reaches the next test's window through Form1.SelfRefForm1; message boxes that come up
        /// meanwhile are closed too. The window is closed even when a thread does not end, so that
        /// it stays behind for no later test.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!Form.IsDisposed)
                {
                    Settle("_statisticsThreadClose", "_graphDrawThreadClose", "_waitDrawThreadClose");
                }
            }
            finally
            {
                Close();
            }
            Settle();
            Assert.Null(_failure);
        }

        private void Close()
        {
            if (Form.IsDisposed)
            {
                return;
            }
            Form.BeginInvoke(new Action(() =>
            {
                foreach (Form2 _dialog in Application.OpenForms.OfType<Form2>().ToArray())
                {
                    _dialog.Close();
                }
                Form.Close();
            }));
            // closeConnectionThread, run by FormClosing, waits up to a second for each of its threads.
            DateTime _end = DateTime.Now.AddSeconds(40);
            while (!Form.IsDisposed && _failure == null)
            {
                foreach (Form _box in Boxes())
                {
                    _box.BeginInvoke(new Action(_box.Close));
                }
                Assert.True(DateTime.Now < _end, "timed out waiting for the window to close; open: " +
                            string.Join(", ", OpenForms().Select(f => f.GetType().Name + " \"" + f.Text + "\"")));
                Thread.Sleep(50);
            }
        }
    }
}
