namespace QUAREMEX
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Windows.Forms;
    using QUAREMEX;

    public partial class Form2 : Form
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private IContainer components;
        public Label label2;
        public Label label3;
        public Panel panel1;
        public TextBox textBox1;
        public Panel panel2;
        public Label label1;
        public TextBox textBox2;
        public Panel panel3;
        public Panel panel4;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">true, если управляемый ресурс должен быть удален; иначе false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Form2));
            this.panel1 = new Panel();
            this.textBox1 = new TextBox();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.textBox2 = new TextBox();
            this.label3 = new Label();
            this.panel3 = new Panel();
            this.panel4 = new Panel();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            base.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BackgroundImage = (Image) manager.GetObject("panel1.BackgroundImage");
            this.panel1.Location = new Point(0x89, 0x15);
            this.panel1.Margin = new Padding(2, 3, 2, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(30, 30);
            this.panel1.TabIndex = 12;
            this.panel1.MouseClick += new MouseEventHandler(this.panel1_MouseClick);
            this.textBox1.BackColor = Color.White;
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.textBox1.Location = new Point(5, 9);
            this.textBox1.Margin = new Padding(2, 3, 2, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(120, 13);
            this.textBox1.TabIndex = 7;
            this.textBox1.UseSystemPasswordChar = true;
            this.textBox1.KeyPress += new KeyPressEventHandler(this.textBox1_KeyPress);
            this.panel2.BackColor = Color.White;
            this.panel2.BackgroundImage = (Image) manager.GetObject("panel2.BackgroundImage");
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Location = new Point(7, 0x15);
            this.panel2.Margin = new Padding(2, 3, 2, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(130, 30);
            this.panel2.TabIndex = 13;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0xcc);
            this.label1.Location = new Point(0x4a, 0x76);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x20, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Ввод";
            this.label1.MouseDown += new MouseEventHandler(this.label1_MouseDown);
            this.label1.MouseEnter += new EventHandler(this.label1_MouseEnter);
            this.label1.MouseLeave += new EventHandler(this.label1_MouseLeave);
            this.label1.MouseUp += new MouseEventHandler(this.label1_MouseUp);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(4, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x23, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "label2";
            this.textBox2.BackColor = Color.White;
            this.textBox2.BorderStyle = BorderStyle.None;
            this.textBox2.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.textBox2.Location = new Point(5, 9);
            this.textBox2.Margin = new Padding(2, 3, 2, 3);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(120, 13);
            this.textBox2.TabIndex = 7;
            this.textBox2.UseSystemPasswordChar = true;
            this.textBox2.KeyPress += new KeyPressEventHandler(this.textBox2_KeyPress);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(4, 0x3b);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x23, 13);
            this.label3.TabIndex = 0x12;
            this.label3.Text = "label3";
            this.panel3.BackColor = Color.White;
            this.panel3.BackgroundImage = (Image) manager.GetObject("panel3.BackgroundImage");
            this.panel3.Location = new Point(0x89, 0x4b);
            this.panel3.Margin = new Padding(2, 3, 2, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(30, 30);
            this.panel3.TabIndex = 0x10;
            this.panel3.MouseClick += new MouseEventHandler(this.panel3_MouseClick);
            this.panel4.BackColor = Color.White;
            this.panel4.BackgroundImage = (Image) manager.GetObject("panel4.BackgroundImage");
            this.panel4.Controls.Add(this.textBox2);
            this.panel4.Location = new Point(7, 0x4b);
            this.panel4.Margin = new Padding(2, 3, 2, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(130, 30);
            this.panel4.TabIndex = 0x11;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0xae, 0x92);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.panel3);
            base.Controls.Add(this.panel4);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.panel2);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Form2";
            this.Text = "Form2";
            base.FormClosed += new FormClosedEventHandler(this.Form2_FormClosed);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        #endregion
    }
}
