/*
 * Drives the running application through App to shorten the statistics polling interval. It then
 * checks that every device reading lands in the stored arrays and the summary label. Signal levels
 * and voltages are parsed back out of the terminal log, which serves as the record of what the
 * device sent.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace QUAREMEX.Tests
{
    public class StatisticsTests
    {
        /// <summary>
        /// Reads the private parameter field afresh on each call, so the polling loops below always
        /// see current values.
        /// </summary>
        private static Form1.MainParametrStruct Main(App app)
        {
            return app.Get<Form1.MainParametrStruct>("_mainParametrStruct");
        }

        [Fact]
        public void Chosen_interval_polls_the_device_and_label_and_graph_data_follow_its_readings()
        {
            using (App app = new App())
            {
                app.ConnectReady();
                Assert.Equal(TimeSpan.FromSeconds(5), Main(app).TimeSpanStatisticsThread);
                app.Ui(() => app.Get<ComboBox>("comboBox3").SelectedIndex = 0);
                Assert.Equal(TimeSpan.FromSeconds(1), Main(app).TimeSpanStatisticsThread);
                App.WaitFor(() => Main(app).IndexStatArray >= 3, "three readings");
                // 30 s: one more reading at once, then none while the test looks.
                int taken = Main(app).IndexStatArray;
                app.Ui(() => app.Get<ComboBox>("comboBox3").SelectedIndex = 4);
                App.WaitFor(() => Main(app).IndexStatArray > taken, "the reading on demand");
                App.WaitFor(() => app.Text("label7").Length > 0, "the statistics text");
                // The checks below need the log, arrays and label to describe the same readings,
                // so the pause lets them settle first.
                System.Threading.Thread.Sleep(700);

                string log = app.Log();
                // Each +CSQ reply ending in ,0 yields one level, and each +CBC reply yields one
                // voltage whose four digits are read as millivolts, so 4120 becomes 4.12.
                int[] levels = Regex.Matches(log, @"\+CSQ: (\d+),0").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                float[] volts = Regex.Matches(log, @"\+CBC: 0,\d+,(\d{4})").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value) / 1000f).ToArray();
                int count = Main(app).IndexStatArray;
                Assert.Equal(count, levels.Length);
                Assert.Equal(levels, Main(app).Level.Take(count).ToArray());
                Assert.Equal(volts, Main(app).Voltage.Take(count).ToArray());
                // With a last level of 20 this gives -115 + 40.6, shown as -74.4.
                string dbm = (-115f + 2.03f * levels.Last()).ToString("0.0", CultureInfo.InvariantCulture);
                string v = volts.Last().ToString("0.00", CultureInfo.InvariantCulture);
                Assert.Equal("Уровень сигнала: " + dbm + " дБм\nНапряжение питания: " + v + " В", app.Text("label7"));
            }
        }
    }
}
