using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    public class StartTests
    {
        [Fact]
        public void Window_opens_on_the_connection_page_with_the_device_port_listed()
        {
            using (App app = new App())
            {
                Assert.True(app.Ui(() => app.Get<Panel>("panel5").Visible));
                Assert.False(app.Ui(() => app.Get<Panel>("panel6").Visible));
                Assert.Equal(new object[] { "COM3" }, app.Ui(() => new object[] { app.Get<ComboBox>("comboBox1").Items[0] }));
                Assert.Equal("Подключить", app.Text("label1"));
                Assert.False(app.Enabled("label20"));
            }
        }

        [Fact]
        public void Connect_and_initialise()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                Assert.Equal("Отключить", app.Text("label1"));
                Assert.Contains("IMEI: 351756051523999", app.Text("label2"));
                Assert.Equal(47, app.Ui(() => app.Get<ProgressBar>("progressBar1").Value));
            }
        }
    }
}
