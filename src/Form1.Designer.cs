namespace QUAREMEX
{
    partial class Form1
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label22 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel26 = new System.Windows.Forms.Panel();
            this.panel32 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.radioButton8 = new System.Windows.Forms.RadioButton();
            this.radioButton9 = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.radioButton11 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButton13 = new System.Windows.Forms.RadioButton();
            this.radioButton12 = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.radioButton14 = new System.Windows.Forms.RadioButton();
            this.radioButton15 = new System.Windows.Forms.RadioButton();
            this.radioButton16 = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.radioButton17 = new System.Windows.Forms.RadioButton();
            this.radioButton18 = new System.Windows.Forms.RadioButton();
            this.radioButton19 = new System.Windows.Forms.RadioButton();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioButton26 = new System.Windows.Forms.RadioButton();
            this.radioButton25 = new System.Windows.Forms.RadioButton();
            this.radioButton24 = new System.Windows.Forms.RadioButton();
            this.radioButton23 = new System.Windows.Forms.RadioButton();
            this.radioButton22 = new System.Windows.Forms.RadioButton();
            this.radioButton21 = new System.Windows.Forms.RadioButton();
            this.radioButton20 = new System.Windows.Forms.RadioButton();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.panel18 = new System.Windows.Forms.Panel();
            this.panel19 = new System.Windows.Forms.Panel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.panel21 = new System.Windows.Forms.Panel();
            this.panel22 = new System.Windows.Forms.Panel();
            this.panel23 = new System.Windows.Forms.Panel();
            this.panel24 = new System.Windows.Forms.Panel();
            this.panel27 = new System.Windows.Forms.Panel();
            this.panel28 = new System.Windows.Forms.Panel();
            this.panel29 = new System.Windows.Forms.Panel();
            this.textBox11 = new System.Windows.Forms.TextBox();
            this.textBox12 = new System.Windows.Forms.TextBox();
            this.panel30 = new System.Windows.Forms.Panel();
            this.panel31 = new System.Windows.Forms.Panel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.panel33 = new System.Windows.Forms.Panel();
            this.panel34 = new System.Windows.Forms.Panel();
            this.panel35 = new System.Windows.Forms.Panel();
            this.panel36 = new System.Windows.Forms.Panel();
            this.label38 = new System.Windows.Forms.Label();
            this.textBox13 = new System.Windows.Forms.TextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.textBox14 = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.копироватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.удалитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel26.SuspendLayout();
            this.panel29.SuspendLayout();
            this.panel32.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label22
            // 
            this.label22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label22.Location = new System.Drawing.Point(5, 8);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(95, 25);
            this.label22.Text = "Подключение";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label22.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label22_MouseDown);
            this.label22.MouseEnter += new System.EventHandler(this.label22_MouseEnter);
            this.label22.MouseLeave += new System.EventHandler(this.label22_MouseLeave);
            this.label22.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label22_MouseUp);
            // 
            // label20
            // 
            this.label20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label20.Location = new System.Drawing.Point(100, 8);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(95, 25);
            this.label20.Text = "Настройки";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label20.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label20_MouseDown);
            this.label20.MouseEnter += new System.EventHandler(this.label20_MouseEnter);
            this.label20.MouseLeave += new System.EventHandler(this.label20_MouseLeave);
            this.label20.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label20_MouseUp);
            // 
            // label33
            // 
            this.label33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label33.Location = new System.Drawing.Point(195, 8);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(95, 25);
            this.label33.Text = "СМС";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label33.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label33_MouseDown);
            this.label33.MouseEnter += new System.EventHandler(this.label33_MouseEnter);
            this.label33.MouseLeave += new System.EventHandler(this.label33_MouseLeave);
            this.label33.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label33_MouseUp);
            // 
            // label28
            // 
            this.label28.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label28.Location = new System.Drawing.Point(290, 8);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(95, 25);
            this.label28.Text = "Звонки";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label28.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label28_MouseDown);
            this.label28.MouseEnter += new System.EventHandler(this.label28_MouseEnter);
            this.label28.MouseLeave += new System.EventHandler(this.label28_MouseLeave);
            this.label28.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label28_MouseUp);
            // 
            // label29
            // 
            this.label29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label29.Location = new System.Drawing.Point(385, 8);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(95, 25);
            this.label29.Text = "Терминал";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label29.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label29_MouseDown);
            this.label29.MouseEnter += new System.EventHandler(this.label29_MouseEnter);
            this.label29.MouseLeave += new System.EventHandler(this.label29_MouseLeave);
            this.label29.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label29_MouseUp);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.comboBox1);
            this.panel5.Controls.Add(this.comboBox2);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.checkBox5);
            this.panel5.Controls.Add(this.groupBox1);
            this.panel5.Controls.Add(this.label2);
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(239)))), ((int)(((byte)(235)))));
            this.panel5.Location = new System.Drawing.Point(5, 33);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(490, 420);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.checkBox1);
            this.panel6.Controls.Add(this.checkBox2);
            this.panel6.Controls.Add(this.checkBox3);
            this.panel6.Controls.Add(this.checkBox4);
            this.panel6.Controls.Add(this.groupBox2);
            this.panel6.Controls.Add(this.groupBox3);
            this.panel6.Controls.Add(this.groupBox4);
            this.panel6.Controls.Add(this.groupBox5);
            this.panel6.Controls.Add(this.groupBox6);
            this.panel6.Controls.Add(this.groupBox7);
            this.panel6.Controls.Add(this.groupBox8);
            this.panel6.Controls.Add(this.groupBox9);
            this.panel6.Controls.Add(this.label10);
            this.panel6.Controls.Add(this.label11);
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(239)))), ((int)(((byte)(235)))));
            this.panel6.Location = new System.Drawing.Point(5, 33);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(490, 420);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.textBox10);
            this.panel9.Controls.Add(this.label26);
            this.panel9.Controls.Add(this.panel10);
            this.panel9.Controls.Add(this.panel11);
            this.panel9.Controls.Add(this.panel12);
            this.panel9.Controls.Add(this.panel13);
            this.panel9.Controls.Add(this.panel14);
            this.panel9.Controls.Add(this.panel15);
            this.panel9.Controls.Add(this.panel16);
            this.panel9.Controls.Add(this.panel17);
            this.panel9.Controls.Add(this.panel18);
            this.panel9.Controls.Add(this.panel19);
            this.panel9.Controls.Add(this.panel20);
            this.panel9.Controls.Add(this.panel21);
            this.panel9.Controls.Add(this.panel22);
            this.panel9.Controls.Add(this.panel23);
            this.panel9.Controls.Add(this.panel24);
            this.panel9.Controls.Add(this.panel27);
            this.panel9.Controls.Add(this.panel28);
            this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(239)))), ((int)(((byte)(235)))));
            this.panel9.Location = new System.Drawing.Point(5, 33);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(490, 420);
            // 
            // panel26
            // 
            this.panel26.Controls.Add(this.listBox1);
            this.panel26.Controls.Add(this.textBox1);
            this.panel26.Controls.Add(this.label30);
            this.panel26.Controls.Add(this.label31);
            this.panel26.Controls.Add(this.label32);
            this.panel26.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(239)))), ((int)(((byte)(235)))));
            this.panel26.Location = new System.Drawing.Point(5, 33);
            this.panel26.Name = "panel26";
            this.panel26.Size = new System.Drawing.Size(490, 420);
            // 
            // panel32
            // 
            this.panel32.Controls.Add(this.panel33);
            this.panel32.Controls.Add(this.panel34);
            this.panel32.Controls.Add(this.panel35);
            this.panel32.Controls.Add(this.panel36);
            this.panel32.Controls.Add(this.label38);
            this.panel32.Controls.Add(this.textBox13);
            this.panel32.Controls.Add(this.richTextBox1);
            this.panel32.Controls.Add(this.textBox14);
            this.panel32.Controls.Add(this.label34);
            this.panel32.Controls.Add(this.label35);
            this.panel32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(239)))), ((int)(((byte)(235)))));
            this.panel32.Location = new System.Drawing.Point(5, 33);
            this.panel32.Name = "panel32";
            this.panel32.Size = new System.Drawing.Size(490, 420);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(502, 40);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(190, 110);
            this.label7.Text = "";
            // 
            // comboBox3
            // 
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Items.AddRange(new object[] {
            "1 сек",
            "5 сек",
            "10 сек",
            "15 сек",
            "30 сек"});
            this.comboBox3.Location = new System.Drawing.Point(502, 160);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(190, 21);
            this.comboBox3.Text = "Выберите значение";
            this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.comboBox3_SelectedIndexChanged);
            this.comboBox3.TextUpdate += new System.EventHandler(this.comboBox3_TextUpdate);
            // 
            // panel7
            // 
            this.panel7.Location = new System.Drawing.Point(667, 133);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(25, 25);
            this.panel7.Visible = false;
            // 
            // panel8
            // 
            this.panel8.Location = new System.Drawing.Point(667, 133);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(25, 25);
            this.panel8.Visible = false;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 462);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(490, 20);
            this.label4.Text = "";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(502, 462);
            this.progressBar1.Maximum = 47;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(190, 18);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(10, 10);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(150, 21);
            this.comboBox1.Text = "COM-порт";
            this.comboBox1.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.comboBox1.TextUpdate += new System.EventHandler(this.comboBox1_TextUpdate);
            // 
            // comboBox2
            // 
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Items.AddRange(new object[] {
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.comboBox2.Location = new System.Drawing.Point(170, 10);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(150, 21);
            this.comboBox2.Text = "Baud Rate";
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            this.comboBox2.TextUpdate += new System.EventHandler(this.comboBox2_TextUpdate);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(335, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 0);
            this.label1.Text = "Подключить";
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label1_MouseDown);
            this.label1.MouseEnter += new System.EventHandler(this.label1_MouseEnter);
            this.label1.MouseLeave += new System.EventHandler(this.label1_MouseLeave);
            this.label1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label1_MouseUp);
            // 
            // checkBox5
            // 
            this.checkBox5.Location = new System.Drawing.Point(10, 45);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(310, 17);
            this.checkBox5.Text = "Режим терминала";
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox5_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Location = new System.Drawing.Point(10, 70);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(310, 70);
            this.groupBox1.Text = "Запуск модема";
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(10, 20);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(290, 17);
            this.radioButton1.Text = "Модем уже запущен";
            // 
            // radioButton2
            // 
            this.radioButton2.Checked = true;
            this.radioButton2.Location = new System.Drawing.Point(10, 43);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(290, 17);
            this.radioButton2.Text = "Запустить модем (AT+START)";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 155);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(470, 90);
            this.label2.Text = "";
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(10, 5);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(470, 17);
            this.checkBox1.Text = "Эхо команд (ATE)";
            this.checkBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.checkBox1_KeyPress);
            this.checkBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox1_MouseClick);
            // 
            // checkBox2
            // 
            this.checkBox2.Location = new System.Drawing.Point(10, 25);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(470, 17);
            this.checkBox2.Text = "Определение номера (AT+CLIP)";
            this.checkBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.checkBox2_KeyPress);
            this.checkBox2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox2_MouseClick);
            // 
            // checkBox3
            // 
            this.checkBox3.Location = new System.Drawing.Point(10, 45);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(470, 17);
            this.checkBox3.Text = "Запрет входящих вызовов (AT+GSMBUSY)";
            this.checkBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.checkBox3_KeyPress);
            this.checkBox3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox3_MouseClick);
            // 
            // checkBox4
            // 
            this.checkBox4.Location = new System.Drawing.Point(10, 65);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(470, 17);
            this.checkBox4.Text = "Запрет широковещательных СМС (AT+CSCB)";
            this.checkBox4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.checkBox4_KeyPress);
            this.checkBox4.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox4_MouseClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButton3);
            this.groupBox2.Controls.Add(this.radioButton4);
            this.groupBox2.Controls.Add(this.radioButton5);
            this.groupBox2.Controls.Add(this.radioButton6);
            this.groupBox2.Controls.Add(this.radioButton7);
            this.groupBox2.Controls.Add(this.radioButton8);
            this.groupBox2.Controls.Add(this.radioButton9);
            this.groupBox2.Location = new System.Drawing.Point(10, 88);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(230, 90);
            this.groupBox2.Text = "Скорость порта (AT+IPR)";
            // 
            // radioButton3
            // 
            this.radioButton3.Location = new System.Drawing.Point(10, 18);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(100, 17);
            this.radioButton3.Text = "4800";
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // radioButton4
            // 
            this.radioButton4.Location = new System.Drawing.Point(10, 35);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(100, 17);
            this.radioButton4.Text = "9600";
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // radioButton5
            // 
            this.radioButton5.Location = new System.Drawing.Point(10, 52);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(100, 17);
            this.radioButton5.Text = "19200";
            this.radioButton5.CheckedChanged += new System.EventHandler(this.radioButton5_CheckedChanged);
            // 
            // radioButton6
            // 
            this.radioButton6.Location = new System.Drawing.Point(10, 69);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(100, 17);
            this.radioButton6.Text = "38400";
            this.radioButton6.CheckedChanged += new System.EventHandler(this.radioButton6_CheckedChanged);
            // 
            // radioButton7
            // 
            this.radioButton7.Location = new System.Drawing.Point(120, 18);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(100, 17);
            this.radioButton7.Text = "57600";
            this.radioButton7.CheckedChanged += new System.EventHandler(this.radioButton7_CheckedChanged);
            // 
            // radioButton8
            // 
            this.radioButton8.Location = new System.Drawing.Point(120, 35);
            this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new System.Drawing.Size(100, 17);
            this.radioButton8.Text = "115200";
            this.radioButton8.CheckedChanged += new System.EventHandler(this.radioButton8_CheckedChanged);
            // 
            // radioButton9
            // 
            this.radioButton9.Location = new System.Drawing.Point(120, 52);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(100, 17);
            this.radioButton9.Text = "Авто";
            this.radioButton9.CheckedChanged += new System.EventHandler(this.radioButton9_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton10);
            this.groupBox3.Controls.Add(this.radioButton11);
            this.groupBox3.Location = new System.Drawing.Point(250, 88);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(230, 42);
            this.groupBox3.Text = "Коды ответа (ATV)";
            // 
            // radioButton10
            // 
            this.radioButton10.Location = new System.Drawing.Point(10, 18);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(100, 17);
            this.radioButton10.Text = "Цифровые";
            this.radioButton10.CheckedChanged += new System.EventHandler(this.radioButton10_CheckedChanged);
            // 
            // radioButton11
            // 
            this.radioButton11.Location = new System.Drawing.Point(120, 18);
            this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new System.Drawing.Size(100, 17);
            this.radioButton11.Text = "Текстовые";
            this.radioButton11.CheckedChanged += new System.EventHandler(this.radioButton11_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButton13);
            this.groupBox4.Controls.Add(this.radioButton12);
            this.groupBox4.Location = new System.Drawing.Point(250, 136);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(230, 42);
            this.groupBox4.Text = "Формат СМС (AT+CMGF)";
            // 
            // radioButton13
            // 
            this.radioButton13.Location = new System.Drawing.Point(10, 18);
            this.radioButton13.Name = "radioButton13";
            this.radioButton13.Size = new System.Drawing.Size(100, 17);
            this.radioButton13.Text = "PDU";
            this.radioButton13.CheckedChanged += new System.EventHandler(this.radioButton13_CheckedChanged);
            // 
            // radioButton12
            // 
            this.radioButton12.Location = new System.Drawing.Point(120, 18);
            this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new System.Drawing.Size(100, 17);
            this.radioButton12.Text = "Текст";
            this.radioButton12.CheckedChanged += new System.EventHandler(this.radioButton12_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.radioButton14);
            this.groupBox5.Controls.Add(this.radioButton15);
            this.groupBox5.Controls.Add(this.radioButton16);
            this.groupBox5.Location = new System.Drawing.Point(10, 184);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(230, 42);
            this.groupBox5.Text = "Сообщения об ошибках (AT+CMEE)";
            // 
            // radioButton14
            // 
            this.radioButton14.Location = new System.Drawing.Point(10, 18);
            this.radioButton14.Name = "radioButton14";
            this.radioButton14.Size = new System.Drawing.Size(60, 17);
            this.radioButton14.Text = "0";
            this.radioButton14.CheckedChanged += new System.EventHandler(this.radioButton14_CheckedChanged);
            // 
            // radioButton15
            // 
            this.radioButton15.Location = new System.Drawing.Point(80, 18);
            this.radioButton15.Name = "radioButton15";
            this.radioButton15.Size = new System.Drawing.Size(60, 17);
            this.radioButton15.Text = "1";
            this.radioButton15.CheckedChanged += new System.EventHandler(this.radioButton15_CheckedChanged);
            // 
            // radioButton16
            // 
            this.radioButton16.Location = new System.Drawing.Point(150, 18);
            this.radioButton16.Name = "radioButton16";
            this.radioButton16.Size = new System.Drawing.Size(60, 17);
            this.radioButton16.Text = "2";
            this.radioButton16.CheckedChanged += new System.EventHandler(this.radioButton16_CheckedChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.radioButton17);
            this.groupBox6.Controls.Add(this.radioButton18);
            this.groupBox6.Controls.Add(this.radioButton19);
            this.groupBox6.Location = new System.Drawing.Point(250, 184);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(230, 42);
            this.groupBox6.Text = "Регистрация в сети (AT+CREG)";
            // 
            // radioButton17
            // 
            this.radioButton17.Location = new System.Drawing.Point(10, 18);
            this.radioButton17.Name = "radioButton17";
            this.radioButton17.Size = new System.Drawing.Size(60, 17);
            this.radioButton17.Text = "0";
            this.radioButton17.CheckedChanged += new System.EventHandler(this.radioButton17_CheckedChanged);
            // 
            // radioButton18
            // 
            this.radioButton18.Location = new System.Drawing.Point(80, 18);
            this.radioButton18.Name = "radioButton18";
            this.radioButton18.Size = new System.Drawing.Size(60, 17);
            this.radioButton18.Text = "1";
            this.radioButton18.CheckedChanged += new System.EventHandler(this.radioButton18_CheckedChanged);
            // 
            // radioButton19
            // 
            this.radioButton19.Location = new System.Drawing.Point(150, 18);
            this.radioButton19.Name = "radioButton19";
            this.radioButton19.Size = new System.Drawing.Size(60, 17);
            this.radioButton19.Text = "2";
            this.radioButton19.CheckedChanged += new System.EventHandler(this.radioButton19_CheckedChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.radioButton26);
            this.groupBox7.Controls.Add(this.radioButton25);
            this.groupBox7.Controls.Add(this.radioButton24);
            this.groupBox7.Controls.Add(this.radioButton23);
            this.groupBox7.Controls.Add(this.radioButton22);
            this.groupBox7.Controls.Add(this.radioButton21);
            this.groupBox7.Controls.Add(this.radioButton20);
            this.groupBox7.Location = new System.Drawing.Point(10, 232);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(470, 42);
            this.groupBox7.Text = "Кодировка (AT+CSCS)";
            // 
            // radioButton26
            // 
            this.radioButton26.Location = new System.Drawing.Point(8, 18);
            this.radioButton26.Name = "radioButton26";
            this.radioButton26.Size = new System.Drawing.Size(64, 17);
            this.radioButton26.Text = "IRA";
            this.radioButton26.CheckedChanged += new System.EventHandler(this.radioButton26_CheckedChanged);
            // 
            // radioButton25
            // 
            this.radioButton25.Location = new System.Drawing.Point(74, 18);
            this.radioButton25.Name = "radioButton25";
            this.radioButton25.Size = new System.Drawing.Size(64, 17);
            this.radioButton25.Text = "GSM";
            this.radioButton25.CheckedChanged += new System.EventHandler(this.radioButton25_CheckedChanged);
            // 
            // radioButton24
            // 
            this.radioButton24.Location = new System.Drawing.Point(140, 18);
            this.radioButton24.Name = "radioButton24";
            this.radioButton24.Size = new System.Drawing.Size(64, 17);
            this.radioButton24.Text = "UCS2";
            this.radioButton24.CheckedChanged += new System.EventHandler(this.radioButton24_CheckedChanged);
            // 
            // radioButton23
            // 
            this.radioButton23.Location = new System.Drawing.Point(206, 18);
            this.radioButton23.Name = "radioButton23";
            this.radioButton23.Size = new System.Drawing.Size(64, 17);
            this.radioButton23.Text = "HEX";
            this.radioButton23.CheckedChanged += new System.EventHandler(this.radioButton23_CheckedChanged);
            // 
            // radioButton22
            // 
            this.radioButton22.Location = new System.Drawing.Point(272, 18);
            this.radioButton22.Name = "radioButton22";
            this.radioButton22.Size = new System.Drawing.Size(64, 17);
            this.radioButton22.Text = "PCCP";
            this.radioButton22.CheckedChanged += new System.EventHandler(this.radioButton22_CheckedChanged);
            // 
            // radioButton21
            // 
            this.radioButton21.Location = new System.Drawing.Point(338, 18);
            this.radioButton21.Name = "radioButton21";
            this.radioButton21.Size = new System.Drawing.Size(64, 17);
            this.radioButton21.Text = "PCDN";
            this.radioButton21.CheckedChanged += new System.EventHandler(this.radioButton21_CheckedChanged);
            // 
            // radioButton20
            // 
            this.radioButton20.Location = new System.Drawing.Point(404, 18);
            this.radioButton20.Name = "radioButton20";
            this.radioButton20.Size = new System.Drawing.Size(64, 17);
            this.radioButton20.Text = "8859-1";
            this.radioButton20.CheckedChanged += new System.EventHandler(this.radioButton20_CheckedChanged);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.textBox9);
            this.groupBox8.Location = new System.Drawing.Point(10, 280);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(150, 75);
            this.groupBox8.Text = "Автоответ (ATS0)";
            // 
            // textBox9
            // 
            this.textBox9.Location = new System.Drawing.Point(10, 20);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new System.Drawing.Size(60, 20);
            this.textBox9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox9_KeyPress);
            this.textBox9.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox9_MouseClick);
            this.textBox9.MouseLeave += new System.EventHandler(this.textBox9_MouseLeave);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.textBox3);
            this.groupBox9.Controls.Add(this.comboBox4);
            this.groupBox9.Controls.Add(this.textBox4);
            this.groupBox9.Controls.Add(this.textBox5);
            this.groupBox9.Controls.Add(this.textBox6);
            this.groupBox9.Controls.Add(this.textBox7);
            this.groupBox9.Controls.Add(this.textBox8);
            this.groupBox9.Controls.Add(this.label12);
            this.groupBox9.Controls.Add(this.label9);
            this.groupBox9.Controls.Add(this.label13);
            this.groupBox9.Location = new System.Drawing.Point(170, 280);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(310, 75);
            this.groupBox9.Text = "Дата и время (AT+CCLK)";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(8, 18);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(25, 20);
            this.textBox3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox3_MouseClick);
            // 
            // comboBox4
            // 
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Items.AddRange(new object[] {
            "январь",
            "февраль",
            "март",
            "апрель",
            "май",
            "июнь",
            "июль",
            "август",
            "сентябрь",
            "октябрь",
            "ноябрь",
            "декабрь"});
            this.comboBox4.Location = new System.Drawing.Point(36, 18);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new System.Drawing.Size(80, 21);
            this.comboBox4.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
            this.comboBox4.TextUpdate += new System.EventHandler(this.comboBox4_TextUpdate);
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(119, 18);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(25, 20);
            this.textBox4.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox4_MouseClick);
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(160, 18);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(25, 20);
            this.textBox5.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox5_MouseClick);
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(188, 18);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(25, 20);
            this.textBox6.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox6_MouseClick);
            // 
            // textBox7
            // 
            this.textBox7.Location = new System.Drawing.Point(216, 18);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(25, 20);
            this.textBox7.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox7_MouseClick);
            // 
            // textBox8
            // 
            this.textBox8.Location = new System.Drawing.Point(255, 18);
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new System.Drawing.Size(30, 20);
            this.textBox8.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox8_MouseClick);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 50);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(0, 0);
            this.label12.Text = "Текущее время";
            this.label12.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label12_MouseDown);
            this.label12.MouseEnter += new System.EventHandler(this.label12_MouseEnter);
            this.label12.MouseLeave += new System.EventHandler(this.label12_MouseLeave);
            this.label12.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label12_MouseUp);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(120, 50);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(0, 0);
            this.label9.Text = "Очистить";
            this.label9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label9_MouseDown);
            this.label9.MouseEnter += new System.EventHandler(this.label9_MouseEnter);
            this.label9.MouseLeave += new System.EventHandler(this.label9_MouseLeave);
            this.label9.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label9_MouseUp);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(210, 50);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(0, 0);
            this.label13.Text = "Установить";
            this.label13.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label13_MouseDown);
            this.label13.MouseEnter += new System.EventHandler(this.label13_MouseEnter);
            this.label13.MouseLeave += new System.EventHandler(this.label13_MouseLeave);
            this.label13.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label13_MouseUp);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 370);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(0, 0);
            this.label10.Text = "Заводские настройки (AT&&F0)";
            this.label10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label10_MouseDown);
            this.label10.MouseEnter += new System.EventHandler(this.label10_MouseEnter);
            this.label10.MouseLeave += new System.EventHandler(this.label10_MouseLeave);
            this.label10.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label10_MouseUp);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 392);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0, 0);
            this.label11.Text = "Сброс настроек (ATZ0)";
            this.label11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label11_MouseDown);
            this.label11.MouseEnter += new System.EventHandler(this.label11_MouseEnter);
            this.label11.MouseLeave += new System.EventHandler(this.label11_MouseLeave);
            this.label11.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label11_MouseUp);
            // 
            // textBox10
            // 
            this.textBox10.Location = new System.Drawing.Point(20, 10);
            this.textBox10.Name = "textBox10";
            this.textBox10.ReadOnly = true;
            this.textBox10.Size = new System.Drawing.Size(245, 20);
            this.textBox10.TabStop = false;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(20, 38);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(450, 20);
            this.label26.Text = "Статус: ";
            // 
            // panel10
            // 
            this.panel10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel10.Location = new System.Drawing.Point(20, 65);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(50, 40);
            this.panel10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel10_MouseDown);
            this.panel10.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel10_MouseUp);
            // 
            // panel11
            // 
            this.panel11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel11.Location = new System.Drawing.Point(85, 65);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(50, 40);
            this.panel11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel11_MouseDown);
            this.panel11.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel11_MouseUp);
            // 
            // panel12
            // 
            this.panel12.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel12.Location = new System.Drawing.Point(150, 65);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(50, 40);
            this.panel12.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel12_MouseDown);
            this.panel12.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel12_MouseUp);
            // 
            // panel13
            // 
            this.panel13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel13.Location = new System.Drawing.Point(20, 115);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(50, 40);
            this.panel13.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel13_MouseDown);
            this.panel13.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel13_MouseUp);
            // 
            // panel14
            // 
            this.panel14.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel14.Location = new System.Drawing.Point(85, 115);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(50, 40);
            this.panel14.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel14_MouseDown);
            this.panel14.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel14_MouseUp);
            // 
            // panel15
            // 
            this.panel15.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel15.Location = new System.Drawing.Point(150, 115);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(50, 40);
            this.panel15.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel15_MouseDown);
            this.panel15.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel15_MouseUp);
            // 
            // panel16
            // 
            this.panel16.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel16.Location = new System.Drawing.Point(20, 165);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(50, 40);
            this.panel16.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel16_MouseDown);
            this.panel16.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel16_MouseUp);
            // 
            // panel17
            // 
            this.panel17.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel17.Location = new System.Drawing.Point(85, 165);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(50, 40);
            this.panel17.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel17_MouseDown);
            this.panel17.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel17_MouseUp);
            // 
            // panel18
            // 
            this.panel18.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel18.Location = new System.Drawing.Point(150, 165);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(50, 40);
            this.panel18.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel18_MouseDown);
            this.panel18.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel18_MouseUp);
            // 
            // panel19
            // 
            this.panel19.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel19.Location = new System.Drawing.Point(20, 215);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(50, 40);
            this.panel19.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel19_MouseDown);
            this.panel19.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel19_MouseUp);
            // 
            // panel20
            // 
            this.panel20.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel20.Location = new System.Drawing.Point(85, 215);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(50, 40);
            this.panel20.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel20_MouseDown);
            this.panel20.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel20_MouseUp);
            // 
            // panel21
            // 
            this.panel21.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel21.Location = new System.Drawing.Point(150, 215);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(50, 40);
            this.panel21.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel21_MouseDown);
            this.panel21.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel21_MouseUp);
            // 
            // panel22
            // 
            this.panel22.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel22.Location = new System.Drawing.Point(20, 265);
            this.panel22.Name = "panel22";
            this.panel22.Size = new System.Drawing.Size(50, 40);
            this.panel22.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel22_MouseDown);
            this.panel22.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel22_MouseUp);
            // 
            // panel23
            // 
            this.panel23.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel23.Location = new System.Drawing.Point(85, 265);
            this.panel23.Name = "panel23";
            this.panel23.Size = new System.Drawing.Size(50, 40);
            this.panel23.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel23_MouseDown);
            this.panel23.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel23_MouseUp);
            // 
            // panel24
            // 
            this.panel24.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel24.Location = new System.Drawing.Point(150, 265);
            this.panel24.Name = "panel24";
            this.panel24.Size = new System.Drawing.Size(50, 40);
            this.panel24.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel24_MouseDown);
            this.panel24.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel24_MouseUp);
            // 
            // panel27
            // 
            this.panel27.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel27.Location = new System.Drawing.Point(215, 115);
            this.panel27.Name = "panel27";
            this.panel27.Size = new System.Drawing.Size(50, 40);
            this.panel27.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel27_MouseDown);
            this.panel27.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel27_MouseUp);
            // 
            // panel28
            // 
            this.panel28.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel28.Location = new System.Drawing.Point(215, 165);
            this.panel28.Name = "panel28";
            this.panel28.Size = new System.Drawing.Size(50, 40);
            this.panel28.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel28_MouseDown);
            this.panel28.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel28_MouseUp);
            // 
            // panel29
            // 
            this.panel29.Controls.Add(this.textBox11);
            this.panel29.Controls.Add(this.textBox12);
            this.panel29.Controls.Add(this.panel30);
            this.panel29.Controls.Add(this.panel31);
            this.panel29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(239)))), ((int)(((byte)(235)))));
            this.panel29.Location = new System.Drawing.Point(5, 33);
            this.panel29.Name = "panel29";
            this.panel29.Size = new System.Drawing.Size(490, 420);
            this.panel29.Visible = false;
            // 
            // textBox11
            // 
            this.textBox11.Location = new System.Drawing.Point(20, 10);
            this.textBox11.Name = "textBox11";
            this.textBox11.ReadOnly = true;
            this.textBox11.Size = new System.Drawing.Size(245, 20);
            this.textBox11.TabStop = false;
            // 
            // textBox12
            // 
            this.textBox12.Location = new System.Drawing.Point(20, 38);
            this.textBox12.Name = "textBox12";
            this.textBox12.ReadOnly = true;
            this.textBox12.Size = new System.Drawing.Size(245, 20);
            this.textBox12.TabStop = false;
            // 
            // panel30
            // 
            this.panel30.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel30.Location = new System.Drawing.Point(20, 65);
            this.panel30.Name = "panel30";
            this.panel30.Size = new System.Drawing.Size(50, 40);
            this.panel30.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel30_MouseDown);
            this.panel30.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel30_MouseUp);
            // 
            // panel31
            // 
            this.panel31.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel31.Location = new System.Drawing.Point(150, 65);
            this.panel31.Name = "panel31";
            this.panel31.Size = new System.Drawing.Size(50, 40);
            this.panel31.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel31_MouseDown);
            this.panel31.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel31_MouseUp);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new System.Drawing.Point(10, 10);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox1.Size = new System.Drawing.Size(470, 329);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(10, 350);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(380, 20);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(400, 353);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(0, 0);
            this.label30.Text = "Отправить";
            this.label30.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label30_MouseDown);
            this.label30.MouseEnter += new System.EventHandler(this.label30_MouseEnter);
            this.label30.MouseLeave += new System.EventHandler(this.label30_MouseLeave);
            this.label30.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label30_MouseUp);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(10, 385);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(0, 0);
            this.label31.Text = "Сохранить лог";
            this.label31.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label31_MouseDown);
            this.label31.MouseEnter += new System.EventHandler(this.label31_MouseEnter);
            this.label31.MouseLeave += new System.EventHandler(this.label31_MouseLeave);
            this.label31.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label31_MouseUp);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(150, 385);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(0, 0);
            this.label32.Text = "Очистить лог";
            this.label32.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label32_MouseDown);
            this.label32.MouseEnter += new System.EventHandler(this.label32_MouseEnter);
            this.label32.MouseLeave += new System.EventHandler(this.label32_MouseLeave);
            this.label32.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label32_MouseUp);
            // 
            // panel33
            // 
            this.panel33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.panel33.Location = new System.Drawing.Point(10, 10);
            this.panel33.Name = "panel33";
            this.panel33.Size = new System.Drawing.Size(440, 250);
            // 
            // panel34
            // 
            this.panel34.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel34.Location = new System.Drawing.Point(455, 10);
            this.panel34.Name = "panel34";
            this.panel34.Size = new System.Drawing.Size(25, 25);
            this.panel34.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel34_MouseDown);
            this.panel34.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel34_MouseUp);
            // 
            // panel35
            // 
            this.panel35.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel35.Location = new System.Drawing.Point(455, 235);
            this.panel35.Name = "panel35";
            this.panel35.Size = new System.Drawing.Size(25, 25);
            this.panel35.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel35_MouseDown);
            this.panel35.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel35_MouseUp);
            // 
            // panel36
            // 
            this.panel36.Location = new System.Drawing.Point(462, 117);
            this.panel36.Name = "panel36";
            this.panel36.Size = new System.Drawing.Size(25, 25);
            this.panel36.Visible = false;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.label38.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.label38.Location = new System.Drawing.Point(10, 266);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(0, 0);
            this.label38.Text = "Удалить все сообщения";
            this.label38.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label38_MouseDown);
            this.label38.MouseEnter += new System.EventHandler(this.label38_MouseEnter);
            this.label38.MouseLeave += new System.EventHandler(this.label38_MouseLeave);
            this.label38.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label38_MouseUp);
            // 
            // textBox13
            // 
            this.textBox13.Location = new System.Drawing.Point(10, 290);
            this.textBox13.Name = "textBox13";
            this.textBox13.Size = new System.Drawing.Size(200, 20);
            this.textBox13.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox13_MouseClick);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(10, 315);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(440, 70);
            this.richTextBox1.Text = "";
            this.richTextBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.richTextBox1_MouseClick);
            this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
            // 
            // textBox14
            // 
            this.textBox14.Location = new System.Drawing.Point(455, 315);
            this.textBox14.Name = "textBox14";
            this.textBox14.ReadOnly = true;
            this.textBox14.Size = new System.Drawing.Size(30, 20);
            this.textBox14.Visible = false;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(10, 392);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(0, 0);
            this.label34.Text = "Отправить";
            this.label34.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label34_MouseDown);
            this.label34.MouseEnter += new System.EventHandler(this.label34_MouseEnter);
            this.label34.MouseLeave += new System.EventHandler(this.label34_MouseLeave);
            this.label34.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label34_MouseUp);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(120, 392);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(0, 0);
            this.label35.Text = "Очистить";
            this.label35.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label35_MouseDown);
            this.label35.MouseEnter += new System.EventHandler(this.label35_MouseEnter);
            this.label35.MouseLeave += new System.EventHandler(this.label35_MouseLeave);
            this.label35.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label35_MouseUp);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.копироватьToolStripMenuItem,
            this.удалитьToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(140, 48);
            // 
            // копироватьToolStripMenuItem
            // 
            this.копироватьToolStripMenuItem.Name = "копироватьToolStripMenuItem";
            this.копироватьToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.копироватьToolStripMenuItem.Text = "Копировать";
            this.копироватьToolStripMenuItem.Click += new System.EventHandler(this.копироватьToolStripMenuItem_Click);
            // 
            // удалитьToolStripMenuItem
            // 
            this.удалитьToolStripMenuItem.Name = "удалитьToolStripMenuItem";
            this.удалитьToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.удалитьToolStripMenuItem.Text = "Удалить";
            this.удалитьToolStripMenuItem.Click += new System.EventHandler(this.удалитьToolStripMenuItem_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Текстовые файлы (*.txt)|*.txt";
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(700, 490);
            this.Controls.Add(this.panel29);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.comboBox3);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.panel32);
            this.Controls.Add(this.panel26);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.label22);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Конфигуратор [Не подключен]";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.VisibleChanged += new System.EventHandler(this.Form1_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel26.ResumeLayout(false);
            this.panel26.PerformLayout();
            this.panel29.ResumeLayout(false);
            this.panel29.PerformLayout();
            this.panel32.ResumeLayout(false);
            this.panel32.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel26;
        private System.Windows.Forms.Panel panel32;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton6;
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.RadioButton radioButton8;
        private System.Windows.Forms.RadioButton radioButton9;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton11;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton radioButton13;
        private System.Windows.Forms.RadioButton radioButton12;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton radioButton14;
        private System.Windows.Forms.RadioButton radioButton15;
        private System.Windows.Forms.RadioButton radioButton16;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton radioButton17;
        private System.Windows.Forms.RadioButton radioButton18;
        private System.Windows.Forms.RadioButton radioButton19;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton radioButton26;
        private System.Windows.Forms.RadioButton radioButton25;
        private System.Windows.Forms.RadioButton radioButton24;
        private System.Windows.Forms.RadioButton radioButton23;
        private System.Windows.Forms.RadioButton radioButton22;
        private System.Windows.Forms.RadioButton radioButton21;
        private System.Windows.Forms.RadioButton radioButton20;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.Panel panel21;
        private System.Windows.Forms.Panel panel22;
        private System.Windows.Forms.Panel panel23;
        private System.Windows.Forms.Panel panel24;
        private System.Windows.Forms.Panel panel27;
        private System.Windows.Forms.Panel panel28;
        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.TextBox textBox11;
        private System.Windows.Forms.TextBox textBox12;
        private System.Windows.Forms.Panel panel30;
        private System.Windows.Forms.Panel panel31;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel panel33;
        private System.Windows.Forms.Panel panel34;
        private System.Windows.Forms.Panel panel35;
        private System.Windows.Forms.Panel panel36;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBox13;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.TextBox textBox14;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem копироватьToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem удалитьToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
