/*
 * Drives the main form's SMS list, its two statistics charts and the incoming-call fields. The SMS
 * list is a column of panels that the back and next buttons scroll by changing each panel's Top.
 * Copy and delete act on the active message, and deletion is handed to background threads. The
 * charts are drawn with a Graphics object built in graphInitialization and released in
 * graphDispose, and graphDrawThread redraws them whenever _graphRefresh is set, first stopping the
 * waitDrawThread animation it started. getPhoneNumberThread polls the shared read buffer for a
 * caller line and then starts inCallThread, inCallTimeThread shows the elapsed call time, and all
 * these worker loops also watch _threadExit.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Media;
using Microsoft.Win32;

namespace QUAREMEX
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Обработка события ухода мышки с группы смс
        /// </summary>
        #region SMS_MouseLeave
        private void SMS_MouseLeave(object sender, EventArgs e)
        {          
            // Scans every loaded message to find the group that raised the event. A group's panel,
            // label and list box share one index, so leaving any of the three restores the whole
            // group. The three control arrays must hold at least _listSMSStruct.Count entries.
            for (int i = 0; i < _listSMSStruct.Count; i++)
            {
                if (sender == panelSMS[i] || sender == labelSMS[i] || sender == listBoxSMS[i])
                {
                    // The same light-blue colour is applied to all three parts of the group.
                    panelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    labelSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                    listBoxSMS[i].BackColor = Color.FromArgb(147, 214, 249);
                }                
            }           
        }
        #endregion
        /// <summary>
        /// Перемотка вперёд списка смс
        /// </summary>
        #region rewindNext
        private void rewindNext()
        {
            int height = 0; //общая высота группы смс
            int quantity = _listSMSStruct.Count; // количество смс на экране
            // end is negative while the last panel still reaches below panel33. For example, a
            // frame height of 300 with the last panel at Top 280 and Height 60 gives end = -40,
            // the distance still to scroll. At least one message is needed, because quantity - 1
            // indexes the last panel.
            int end = panel33.Height - panelSMS[quantity - 1].Top - panelSMS[quantity - 1].Height; //расстояние между концом панели смс и низом панели рамки
           
            for (int i = 0; i < quantity; i++)
            {
                height += panelSMS[i].Height + 5;
            }
            // The step is half the average pitch, where pitch is panel height plus the 5 px gap.
            // Four 45 px panels give 200 / 8 = 25 px per click.
            height = height / (quantity * 2);

            // With end = -40 and a step of 25, the list moves up 25. On the next click end = -15
            // is below the step, so the else branch moves up exactly 15 and the last panel's
            // bottom lands on the frame's bottom.
            if (Math.Abs(end) >= height)
            {
                for (int i = 0; i < quantity; i++)
                {
                    panelSMS[i].Top -= height;
                }
            }
            else
            {
                for (int i = 0; i < quantity; i++)
                {
                    panelSMS[i].Top += end;
                }
                // At the end of the list the next button is blanked and disabled, so it cannot
                // scroll further.
                panel35.BackgroundImage = null;
                panel35.Enabled = false;
            }
            // A forward scroll always leaves room to go back, so the back button is shown and
            // enabled on every call.
            panel34.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\back.PNG");
            panel34.Enabled = true;
        }
        #endregion
        /// <summary>
        /// Перемотка назад списка смс
        /// </summary>
        #region rewindBack
        private void rewindBack()
        {
            int height = 0; //общая высота группы смс
            int quantity = _listSMSStruct.Count; // количество смс на экране
            // begin is negative once the list has scrolled up; its magnitude is how far the first
            // panel sits above the frame top.
            int begin = panelSMS[0].Top; //расстояние между началом панели смс и началом панели рамки
            for (int i = 0; i < quantity; i++)
            {
                height += panelSMS[i].Height + 5;
            }
            // This uses the same step as rewindNext, so back and next clicks move the list by
            // equal distances.
            height = height / (quantity * 2);

            // Scrolling stays in whole steps until less than one step remains above the frame.
            if (Math.Abs(begin) >= height)
            {                
                for (int i = 0; i < quantity; i++)
                {
                    panelSMS[i].Top += height;
                }
            }
            else
            {
                for (int i = 0; i < quantity; i++)
                {
                    // Subtracting a negative begin moves every panel down by the remainder,
                    // leaving the first panel's Top at exactly 0. For example, begin -15 with a
                    // step of 25 moves the list down 15.
                    panelSMS[i].Top -= begin;
                }
                // At the top of the list the back button is disabled and blanked. The next button
                // is re-enabled below, because any backward scroll leaves content below the frame.
                panel34.Enabled = false;
                panel34.BackgroundImage = null;
            }           
            panel35.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\next.PNG");
            panel35.Enabled = true;
        }

        #endregion
        /// <summary>
        /// Обработка события копирования смс
        /// </summary>
        #region КопироватьToolStripMenuItem_Click
        private void копироватьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string str = string.Empty;
            // The clipboard text is three lines, each ending with a newline: the number, the date
            // and the text of the active message.
            str += _listSMSStruct.PhoneNumber[_listSMSStruct.ActiveMessageIndex] + Environment.NewLine;
            str += _listSMSStruct.Date[_listSMSStruct.ActiveMessageIndex] + Environment.NewLine;
            str += _listSMSStruct.Message[_listSMSStruct.ActiveMessageIndex] + Environment.NewLine;
            // Any clipboard failure is swallowed, including a failure on the last retry, so the
            // copy then silently does nothing.
            try
            {
                Clipboard.Clear();
                // copy=true keeps the text on the clipboard after the application exits. The call
                // retries 5 times, 200 ms apart, while another process holds the clipboard.
                Clipboard.SetDataObject(str, true, 5, 200);
            }
            catch { }    
        }
        #endregion
        /// <summary>
        /// Обработка события удаления смс
        /// </summary>
        #region удалитьToolStripMenuItem_Click
        private void удалитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletion runs off the UI thread. The active index is read now and passed as the
            // thread's start argument, so a later change of selection does not change the value
            // the thread receives.
            Thread deleteSMSThread = new Thread(this.deleteSMSThread);
            // A background thread does not keep the process alive after the form closes.
            deleteSMSThread.IsBackground = true;
            deleteSMSThread.Start(_listSMSStruct.ActiveMessageIndex);          
        }
        #endregion        
        #region Обработка изображений полосы прокрутки
        /// <summary>
        /// On the back button, MouseDown shows the pressed image, and MouseUp restores the normal
        /// image and then scrolls, so the scroll happens on release.
        /// </summary>
        private void panel34_MouseUp(object sender, MouseEventArgs e)
        {
            // Image.FromFile keeps the file open and holds GDI resources until the image is
            // disposed, so the old image is released before it is replaced.
            panel34.BackgroundImage?.Dispose();
            panel34.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\back.PNG");
            // rewindBack may then blank and disable this same panel if the list has reached its
            // top.
            rewindBack();
        }
        private void panel34_MouseDown(object sender, MouseEventArgs e)
        {
            panel34.BackgroundImage?.Dispose();
            panel34.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\back_active.PNG");
        }

        /// <summary>
        /// This mirrors the back button for forward scrolling. rewindNext may blank and disable
        /// this panel once the end of the list is reached.
        /// </summary>
        private void panel35_MouseUp(object sender, MouseEventArgs e)
        {
            panel35.BackgroundImage?.Dispose();
            panel35.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\next.PNG");
            rewindNext();
        }
        private void panel35_MouseDown(object sender, MouseEventArgs e)
        {
            panel35.BackgroundImage?.Dispose();
            panel35.BackgroundImage = Image.FromFile(_mainParametrStruct.ApplicationPath + "Data\\Image\\next_active.PNG");
        }
        #endregion
        /// <summary>
        /// Обработка события удаления всех смс
        /// </summary>
        #region DeleteAllMessage

        private void label38_MouseEnter(object sender, EventArgs e)
        {
            // The hover colour of the delete-all label matches the colour it returns to after
            // release.
            label38.ForeColor = Color.FromArgb(147, 214, 249);
        }

        private void label38_MouseLeave(object sender, EventArgs e)
        {
            label38.ForeColor = Color.FromArgb(230, 230, 230);
        }

        private void label38_MouseDown(object sender, MouseEventArgs e)
        {
            // A darker colour shows while the button is held down.
            label38.ForeColor = Color.FromArgb(41, 92, 147);
        }

        private void label38_MouseUp(object sender, MouseEventArgs e)
        {
            label38.ForeColor = Color.FromArgb(147, 214, 249);
            // Deletion starts only on an explicit Yes. Any other answer leaves the label enabled
            // and does nothing.
            if (MessageBox.Show("Вы действительно хотите удалить все сообщения из памяти устройства?", "Внимание", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // Disabling the label stops a second delete-all thread from starting while the
                // first one runs. This method never re-enables it.
                label38.Enabled = false;
                Thread deleteAllSMSThread = new Thread(this.deleteAllSMSThread);
                deleteAllSMSThread.IsBackground = true;
                deleteAllSMSThread.Start();
            }  
        }
        #endregion
        /// <summary>
        /// Обработка графика
        /// </summary>
        #region Графики
        private void graphInitialization()
        {
            // CreateGraphics draws straight onto the form's surface, outside any Paint handler. A
            // repaint of the form can erase the charts until draw runs again.
            _graph = SelfRefForm1.CreateGraphics();
            // Both charts are 190 x 94 px with a left edge at 502. draw fills Height + 15 = 109 px
            // for each, so tops of 199 and 309 leave a 1 px gap between the two backgrounds.
            _graphParametrStruct.Width = 190;
            _graphParametrStruct.Height = 94;
            _graphParametrStruct.Left = 502;

            _graphParametrStruct.TopGraph1 = 199;
            _graphParametrStruct.TopGraph2 = 309;

            // LineVertical is the number of samples shown at once. draw switches to a sliding
            // window when CurrentPosition exceeds it.
            _graphParametrStruct.LineVertical = 5;
            _graphParametrStruct.CurrentPosition = 0;

            _graphParametrStruct.NameValueGraph1 = "дБм";
            _graphParametrStruct.NameValueGraph2 = "В";
            _graphParametrStruct.AxisColor = Color.FromArgb(150, 150, 150);
            _graphParametrStruct.GridColor = Color.FromArgb(200, 200, 200);
            _graphParametrStruct.LineColor = Color.FromArgb(147, 214, 249);
            _graphParametrStruct.BackgroundColor = Color.FromArgb(81, 81, 81);
            _graphParametrStruct.TextColor = Color.FromArgb(230, 230, 230);

            // The brushes, pens and font created here are released in graphDispose. This method
            // must run before any call to draw, and graphDispose must not run before the last one.
            _graphParametrStruct.AxisBrush = new SolidBrush(_graphParametrStruct.AxisColor);
            _graphParametrStruct.GridBrush = new SolidBrush(_graphParametrStruct.GridColor);
            _graphParametrStruct.LineBrush = new SolidBrush(_graphParametrStruct.LineColor);
            _graphParametrStruct.BackgroundBrush = new SolidBrush(_graphParametrStruct.BackgroundColor);
            _graphParametrStruct.TextBrush = new SolidBrush(_graphParametrStruct.TextColor);

            _graphParametrStruct.AxisPen = new Pen(_graphParametrStruct.AxisColor, 2);
            _graphParametrStruct.GridPen = new Pen(_graphParametrStruct.GridColor, 1);
            _graphParametrStruct.LinePen = new Pen(_graphParametrStruct.LineColor, 1);


            _graphParametrStruct.FontText = new Font(Control.DefaultFont, FontStyle.Regular);              
        }

        //Высвобождение ресурсов графика
        private void graphDispose()
        {
            // Frees every GDI object made in graphInitialization, plus the Graphics itself. draw
            // must not run after this call, because it would use the disposed objects.
            _graphParametrStruct.AxisBrush.Dispose();
            _graphParametrStruct.GridBrush.Dispose();
            _graphParametrStruct.LineBrush.Dispose();
            _graphParametrStruct.BackgroundBrush.Dispose();

            _graphParametrStruct.AxisPen.Dispose();
            _graphParametrStruct.GridPen.Dispose();
            _graphParametrStruct.LinePen.Dispose();

            _graphParametrStruct.TextBrush.Dispose();
            _graphParametrStruct.FontText.Dispose();
            _graph.Dispose();
        }


        //Функция для построения 
        private void draw(GraphParametrStruct _graphParametrStruct, int[] graph1, float[] graph2)
        {
            // The parameter _graphParametrStruct hides the field of the same name, so all layout
            // values come from the argument. Both backgrounds are filled first, which erases the
            // previous frame. Each is Height + 15 px tall, so the step caption at Top + 86 falls
            // inside it.
            _graph.FillRectangle(_graphParametrStruct.BackgroundBrush, _graphParametrStruct.Left, _graphParametrStruct.TopGraph1, _graphParametrStruct.Width, _graphParametrStruct.Height + 15);  //Фон для первого графика
            _graph.FillRectangle(_graphParametrStruct.BackgroundBrush, _graphParametrStruct.Left, _graphParametrStruct.TopGraph2, _graphParametrStruct.Width, _graphParametrStruct.Height + 15); //Фон для второго графика
            // The axes meet at (Left + 28, Top + Height - 10), which is (530, Top + 84). The 28 px
            // on the left are left free for the scale labels.
            _graph.DrawLine(_graphParametrStruct.AxisPen, _graphParametrStruct.Left + 28, _graphParametrStruct.TopGraph1 + 5, _graphParametrStruct.Left + 28, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10);// вертикальная ось первого графика                       
            _graph.DrawLine(_graphParametrStruct.AxisPen, _graphParametrStruct.Left + 28, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10, _graphParametrStruct.Left + _graphParametrStruct.Width, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10);//горизонтальная ось первого графика                       
            _graph.DrawString(_graphParametrStruct.NameValueGraph1, _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left, _graphParametrStruct.TopGraph1 + 5); //подпись оси первого графика
            // Seconds is the seconds component (0 to 59) of TimeSpanStatisticsThread, so a 90 s
            // interval is captioned 30.
            _graph.DrawString("шаг: " + _mainParametrStruct.TimeSpanStatisticsThread.Seconds.ToString() + " сек", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left + 130, _graphParametrStruct.TopGraph1 + 86); //подпись шага первого графика

            _graph.DrawString("шаг: " + _mainParametrStruct.TimeSpanStatisticsThread.Seconds.ToString() + " сек", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left + 130, _graphParametrStruct.TopGraph2 + 86); //подпись шага второго графика

            // Chart 1 maps 31 units onto 79 px, about 2.548 px per unit. Grid lines at 10 and 20
            // units are labelled -94.7 and -74.4 and the baseline -115, which is about 2.03 label
            // units per sample unit.
            float ver_factor = (_graphParametrStruct.Height - 15) / 31f;
            // The grid line at 20 units sits at y = Top + 83 - 50.97, about Top + 32.
            _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 29, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 11 - ver_factor * 20, _graphParametrStruct.Left + _graphParametrStruct.Width - 5, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 11 - ver_factor * 20); //горизонтальная линия первого графика
            _graph.DrawString("-74.4", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left - 1, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 17 - ver_factor * 20); //подпись горизонтальной линии первого графика

            _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 29, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 11 - ver_factor * 10, _graphParametrStruct.Left + _graphParametrStruct.Width - 5, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 11 - ver_factor * 10); //горизонтальная линия первого графика
            _graph.DrawString("-94.7", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left - 1, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 17 - ver_factor * 10); //подпись горизонтальной линии первого графика
            // The baseline label needs no grid line, because the horizontal axis is drawn there.
            _graph.DrawString("-115", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left - 1, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 17); //подпись горизонтальной линии первого графика

            _graph.DrawLine(_graphParametrStruct.AxisPen, _graphParametrStruct.Left + 28, _graphParametrStruct.TopGraph2 + 5, _graphParametrStruct.Left + 28, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10);// вертикальная ось второго графика                       
            _graph.DrawLine(_graphParametrStruct.AxisPen, _graphParametrStruct.Left + 28, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10, _graphParametrStruct.Left + _graphParametrStruct.Width, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10);//горизонтальная ось второго графика                       
            _graph.DrawString(_graphParametrStruct.NameValueGraph2, _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left + 8, _graphParametrStruct.TopGraph2 + 5); //подпись оси второго графика

            // Chart 2 spreads 16 units over the same 79 px, 4.9375 px per unit. Samples are
            // converted to (value - 3.2) * 10 units, so 3.2 sits on the axis, 3.7 at 5 units, 4.2
            // at 10, and the top of the scale is 4.8.
            ver_factor = (_graphParametrStruct.Height - 15) / 16f;
            _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 29, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 11 - ver_factor * 10, _graphParametrStruct.Left + _graphParametrStruct.Width - 5, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 11 - ver_factor * 10); //горизонтальная линия второго графика
            _graph.DrawString("4.2", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left + 3, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 17 - ver_factor * 10); //подпись горизонтальной линии второго графика

            // This grid line offsets by -12 rather than -11. The 3.7 line lands at y = Top + 82 -
            // 24.69, about Top + 57.
            _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 29, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 12 - ver_factor * 5, _graphParametrStruct.Left + _graphParametrStruct.Width - 5, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 12 - ver_factor * 5); //горизонтальная линия второго графика
            _graph.DrawString("3.7", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left + 3, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 17 - ver_factor * 5); //подпись горизонтальной линии второго графика

            _graph.DrawString("3.2", _graphParametrStruct.FontText, _graphParametrStruct.TextBrush, _graphParametrStruct.Left + 3, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 17); //подпись горизонтальной линии второго графика

            // Once there are more samples than LineVertical, only the newest window is plotted.
            // When CurrentPosition equals LineVertical, the else branch shows all of them at the
            // same spacing.
            if (_graphParametrStruct.CurrentPosition > _graphParametrStruct.LineVertical)
            {
                // The point arrays only hold scratch endpoints, because each segment is drawn as
                // soon as it is computed.
                Point[] firstPoint = new Point[_graphParametrStruct.LineVertical];
                Point[] secondPoint = new Point[_graphParametrStruct.LineVertical];
                // Divided as float, as in the else branch: (190-33)/(5-1) = 157/4 = 39.25 px
                // between samples.
                float hor_factor = ((float)_graphParametrStruct.Width - 33) / ((float)_graphParametrStruct.LineVertical - 1);

                // Vertical grid lines for i = 1..4 sit at Left + 28 + 39.25 i. The last one is at
                // Left + 185, the same x where the horizontal grid lines end (Width - 5).
                for (int i = 1; i < _graphParametrStruct.LineVertical; i++)
                {
                    _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph1 + 5, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 12);//вертикальная сетка первого графика
                    _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph2 + 5, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 12);//вертикальная сетка второго графика
                }

                ver_factor = (_graphParametrStruct.Height - 15) / 31f;

                for (int i = 0; i < _graphParametrStruct.LineVertical - 1; i++)
                {
                    // index walks the last LineVertical samples, ending at CurrentPosition - 1.
                    // For CurrentPosition 8 and i from 0 to 3, the segments join samples 3-4, 4-5,
                    // 5-6 and 6-7.
                    int index = _graphParametrStruct.CurrentPosition - _graphParametrStruct.LineVertical + i;

                    firstPoint[i].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * i);
                    firstPoint[i + 1].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * (i + 1));

                    // The offset is the truncated f*v, and then the truncated fraction times f is
                    // subtracted again. For v = 20, 50.968 truncates to 50, and 0.968 × 2.548 =
                    // 2.47 truncates to 2, so y = Top + 84 - 52 = Top + 32, on the -74.4 grid
                    // line.
                    firstPoint[i].Y = _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10 - (int)(ver_factor * graph1[index]) - (int)(((ver_factor * graph1[index]) - (int)(ver_factor * graph1[index])) * ver_factor);
                    firstPoint[i + 1].Y = _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10 - (int)(ver_factor * graph1[index + 1]) - (int)(((ver_factor * graph1[index + 1]) - (int)(ver_factor * graph1[index + 1])) * ver_factor);

                    _graph.DrawLine(_graphParametrStruct.LinePen, firstPoint[i].X, firstPoint[i].Y, firstPoint[i + 1].X, firstPoint[i + 1].Y);                       
                }

                // This switches to the chart 2 scale. The x positions repeat chart 1's, so the two
                // series line up sample for sample.
                ver_factor = (_graphParametrStruct.Height - 15) / 16f;
                for (int i = 0; i < _graphParametrStruct.LineVertical - 1; i++)
                {
                    int index = _graphParametrStruct.CurrentPosition - _graphParametrStruct.LineVertical + i;

                    secondPoint[i].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * i);
                    secondPoint[i + 1].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * (i + 1));

                    // For 3.7, (0.5)*10*4.9375 = 24.69 truncates to 24, and 0.69 × 4.9375 ≈ 3.4
                    // truncates to 3. That gives y = Top + 84 - 27 = Top + 57, on the 3.7 grid
                    // line.
                    secondPoint[i].Y = _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10 - (int)(ver_factor * (graph2[index] - 3.2f) * 10) - (int)(((ver_factor * (graph2[index] - 3.2f) * 10) - (int)(ver_factor * (graph2[index] - 3.2f) * 10)) * ver_factor);
                    secondPoint[i + 1].Y = _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10 - (int)(ver_factor * (graph2[index + 1] - 3.2f) * 10) - (int)(((ver_factor * (graph2[index + 1] - 3.2f) * 10) - (int)(ver_factor * (graph2[index + 1] - 3.2f) * 10)) * ver_factor);

                    _graph.DrawLine(_graphParametrStruct.LinePen, secondPoint[i].X, secondPoint[i].Y, secondPoint[i + 1].X, secondPoint[i + 1].Y);              
                }

            }
            else
            {
                // Before the window is full, all CurrentPosition samples from index 0 are
                // stretched across the whole 157 px. Three samples give 157 / 2 = 78.5 px between
                // points.
                Point[] firstPoint = new Point[_graphParametrStruct.CurrentPosition];
                Point[] secondPoint = new Point[_graphParametrStruct.CurrentPosition];
                float hor_factor = ((float)_graphParametrStruct.Width - 33) / ((float)_graphParametrStruct.CurrentPosition - 1);
                for (int i = 1; i < _graphParametrStruct.CurrentPosition; i++)
                {
                    _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph1 + 5, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 12);//вертикальная сетка первого графика
                    _graph.DrawLine(_graphParametrStruct.GridPen, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph2 + 5, _graphParametrStruct.Left + 28 + hor_factor * i, _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 12);//вертикальная сетка второго графика
                }
               
                ver_factor = (_graphParametrStruct.Height - 15) / 31f;
                for (int i = 0; i < _graphParametrStruct.CurrentPosition - 1; i++)
                {
                    firstPoint[i].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * i);
                    firstPoint[i + 1].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * (i + 1));

                    // This is the same formula as in the windowed branch, but it indexes from the
                    // first sample.
                    firstPoint[i].Y = _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10 - (int)(ver_factor * graph1[i]) - (int)(((ver_factor * graph1[i]) - (int)(ver_factor * graph1[i])) * ver_factor);
                    firstPoint[i + 1].Y = _graphParametrStruct.TopGraph1 + _graphParametrStruct.Height - 10 - (int)(ver_factor * graph1[i + 1]) - (int)(((ver_factor * graph1[i + 1]) - (int)(ver_factor * graph1[i + 1])) * ver_factor);

                    _graph.DrawLine(_graphParametrStruct.LinePen, firstPoint[i].X, firstPoint[i].Y, firstPoint[i + 1].X, firstPoint[i + 1].Y);                       
                }

                ver_factor = (_graphParametrStruct.Height - 15) / 16f;
                for (int i = 0; i < _graphParametrStruct.CurrentPosition - 1; i++)
                {
                    secondPoint[i].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * i);
                    secondPoint[i + 1].X = _graphParametrStruct.Left + 28 + (int)(hor_factor * (i + 1));

                    secondPoint[i].Y = _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10 - (int)(ver_factor * (graph2[i] - 3.2f) * 10) - (int)(((ver_factor * (graph2[i] - 3.2f) * 10) - (int)(ver_factor * (graph2[i] - 3.2f) * 10)) * ver_factor);
                    secondPoint[i + 1].Y = _graphParametrStruct.TopGraph2 + _graphParametrStruct.Height - 10 - (int)(ver_factor * (graph2[i + 1] - 3.2f) * 10) - (int)(((ver_factor * (graph2[i + 1] - 3.2f) * 10) - (int)(ver_factor * (graph2[i + 1] - 3.2f) * 10)) * ver_factor);

                    _graph.DrawLine(_graphParametrStruct.LinePen, secondPoint[i].X, secondPoint[i].Y, secondPoint[i + 1].X, secondPoint[i + 1].Y);                           
                }
            }       
        }

        //Поток обработки графика
        private void graphDrawThread()
        {
            // The close event is cleared at the start and set only on exit, so code waiting on
            // _graphDrawThreadClose learns when this loop has ended.
            _graphDrawThreadClose.Reset();
            ManualResetEvent[] threadCollectionSignal = {_threadExit, _graphRefresh};
            // The animation thread starts together with the chart thread. It runs until the first
            // real draw or until _threadExit.
            Thread waitDrawThread = new Thread(this.waitDrawThread);
            waitDrawThread.IsBackground = true;
            waitDrawThread.Start();
            bool lockTaken = false;
            
            while (true)
            {
                // When both events are set, WaitAny returns the lower index, so _threadExit wins.
                // After the one-hour timeout it returns WaitHandle.WaitTimeout, which matches no
                // case, and the loop simply waits again.
                int index = ManualResetEvent.WaitAny(threadCollectionSignal, TimeSpan.FromHours(1)); //Ожидание сигналов потоков
                switch (index)
                {
                    //Сигнал завершения от начальной формы
                    case 0:
                        _graphDrawThreadClose.Set();
                        return;
                    //Сигнал, который говорит о том, что пора обновить график
                    case 1:
                        // _graphRefresh is manual-reset and stays set, so it is cleared before
                        // drawing; otherwise WaitAny would return 1 at once, again and again. A
                        // refresh set during the draw is kept and triggers the next pass.
                        _graphRefresh.Reset();
                        // Monitor.Enter(object, ref bool) requires the flag to be false on entry,
                        // so it is cleared on each pass.
                        lockTaken = false;
                        try
                        {
                            // Holding _lockGraph during the draw excludes any other code that
                            // takes the same lock.
                            Monitor.Enter(_lockGraph, ref lockTaken);
                            // Drawing is skipped until more than one statistics sample exists, and
                            // the animation keeps running meanwhile.
                            if (_mainParametrStruct.IndexStatArray > 1)
                            {
                                // This stops the animation and waits up to 1 s for its final panel
                                // call, so that call cannot land after the chart. Once the
                                // animation thread has ended, _waitDrawThreadClose stays set and
                                // later passes do not wait.
                                _waitDrawThreadExit.Set();
                                _waitDrawThreadClose.WaitOne(TimeSpan.FromSeconds(1));
                                // Level feeds chart 1 and Voltage feeds chart 2.
                                draw(_graphParametrStruct, _mainParametrStruct.Level, _mainParametrStruct.Voltage);
                            }
                        }
                        finally
                        {                            
                            if (lockTaken)
                                Monitor.Exit(_lockGraph);
                        }
                            break;
                }                
            }
        }
        #endregion
        //Поток обработки статуса
        #region Статус
        private void waitDrawThread()
        {
            // Both events start cleared each time the animation starts.
            _waitDrawThreadClose.Reset();
            _waitDrawThreadExit.Reset();
            // count selects the frame file, from 1 to 8.
            int count = 1;
            string str = string.Empty;
            ManualResetEvent[] threadCollectionSignal = { _threadExit, _waitDrawThreadExit };
            while (true)
            {
                // The 200 ms timeout is the frame interval. A timeout returns
                // WaitHandle.WaitTimeout, which is neither 0 nor 1, so a frame is drawn.
                int index = ManualResetEvent.WaitAny(threadCollectionSignal, TimeSpan.FromMilliseconds(200)); //Ожидание сигнала завершения потоков
                if (index == 0 || index == 1) break;
                str = _mainParametrStruct.ApplicationPath + "Data\\Image\\wait" + count + ".png";
                // Controls belong to the UI thread, so each frame is handed over with BeginInvoke.
                // The frame path and 1 are the last two arguments passed to
                // waitDrawPanelInterface.
                IAsyncResult resultW = SelfRefForm1.BeginInvoke(new WaitDrawPanel_Delegate(waitDrawPanelInterface), panel7, panel8, 587, 587, 240, 350, str, 1);
                // Waiting up to TimeAsyncResult for the UI call keeps frames from queuing while
                // the UI thread is busy. After the timeout the loop continues anyway.
                resultW.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                count++;
                // After wait8.png the sequence restarts at wait1.png.
                if (count == 9)
                {
                    count = 1;
                    
                }
            }
            // On exit, one more call is made with different numbers, a null path and 0.
            // _waitDrawThreadClose, which graphDrawThread waits on, is set only after that call
            // has run or timed out.
            IAsyncResult result = SelfRefForm1.BeginInvoke(new WaitDrawPanel_Delegate(waitDrawPanelInterface), panel7, panel8, 667, 667, 133, 133, null, 0);
            result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            _waitDrawThreadClose.Set();
        }
        #endregion
        /// <summary>
        /// Обработка входящего звонка
        /// </summary>
        #region Входящий звонок
        private void getPhoneNumberThread()
        {
            // The close event is set on both exits, so another thread can wait for the number
            // lookup to finish.
            _getPhoneNumberThreadClose.Reset();
            // inCallThread is created here but started only after textBox11 has been filled, on
            // both the success and the failure path.
            Thread inCallThread = new Thread(this.inCallThread);
            inCallThread.IsBackground = true;
                             
            _pauseActive.Set();
            string source;
            string phone;
            // Polls at most 15 times at 100 ms intervals, about 1.5 s in all.
            for (int i = 0; i < 15; i++)
            {
                // _threadExit ends polling early, but it still falls through to the failure path
                // below, which writes "Ошибка" and starts inCallThread.
                if (_threadExit.WaitOne(TimeSpan.FromMilliseconds(100))) break;               
                bool lockTaken = false;
                try
                {
                    // The shared buffer is copied under lockBufferRead, so the search works on a
                    // snapshot that code holding the same lock cannot change mid-search.
                    Monitor.Enter(lockBufferRead, ref lockTaken);
                    source = _bufferRead;
                }
                finally
                {                    
                    if (lockTaken)
                        Monitor.Exit(lockBufferRead);
                }
                
                // "+CLIP:" marks a modem caller-ID result line. If parseCLIP fails, the loop keeps
                // polling.
                if (findInString(source, "+CLIP:"))
                {
                    if (parseCLIP(source, out phone))
                    {
                        bool lockTaken1 = false;
                        try
                        {
                            Monitor.Enter(lockBufferRead, ref lockTaken1);
                            // Clearing the whole buffer after a successful parse stops the same
                            // line from being found again. Any text added between the snapshot and
                            // this point is discarded as well.
                            _bufferRead = string.Empty;
                        }
                        finally
                        {                            
                            if (lockTaken1)
                                Monitor.Exit(lockBufferRead);
                        }

                        // The number is posted to textBox11 on the UI thread and awaited, up to
                        // TimeAsyncResult, before inCallThread starts.
                        IAsyncResult result = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox11, phone);
                        result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
                        inCallThread.Start();
                        _getPhoneNumberThreadClose.Set();
                        return;
                    }
                }
            }
            // Reached after 15 polls without a parsed number, or on _threadExit.
            IAsyncResult result1 = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox11, "Ошибка");
            result1.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            inCallThread.Start();
            _getPhoneNumberThreadClose.Set();
        }
        #endregion
        /// <summary>
        /// Счет времени входящего звонка
        /// </summary>
        #region Входящий звонок
        private void inCallTimeThread()
        {
            // Only the close event is reset here. If _inCallTimeThreadExit is still set when this
            // starts, the first WaitAny returns 1 and the timer stops at once.
            _inCallTimeThreadClose.Reset();
            ManualResetEvent[] threadCollectionSignal = { _threadExit, _inCallTimeThreadExit };
            // The start time is taken before "00:00" is shown, so the display counts from the
            // start of this thread.
            DateTime t1 = DateTime.Now;
            DateTime t2;

            IAsyncResult result = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, "00:00");
            result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            while (true)
            {
                // The one-second timeout is the tick. The elapsed time is recomputed from t1 on
                // every tick, so late ticks do not add up to drift.
                int index = ManualResetEvent.WaitAny(threadCollectionSignal, TimeSpan.FromSeconds(1)); //Ожидание сигнала завершения потоков
                if (index == 0 || index == 1) break;
                t2 = DateTime.Now;
                // Minutes and Seconds are components of the elapsed span, so hours are dropped: 1
                // h 2 min 5 s displays as 02:05.
                result = SelfRefForm1.BeginInvoke(new TextBoxText_Delegate(textBoxTextInterface), textBox12, (t2 - t1).Minutes.ToString("00") + ":" + (t2 - t1).Seconds.ToString("00"));
                result.AsyncWaitHandle.WaitOne(_interfaceParametrStruct.TimeAsyncResult);
            }
            // Set after the loop, so a waiting thread knows the timer has stopped.
            _inCallTimeThreadClose.Set();
        }
        #endregion
    }
}
