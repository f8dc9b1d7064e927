namespace Dallefen
{
    partial class Form_SeriellKom
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_Port = new System.Windows.Forms.ComboBox();
            this.comboBox_Baudrate = new System.Windows.Forms.ComboBox();
            this.btn_Init = new System.Windows.Forms.Button();
            this.btn_Uhr = new System.Windows.Forms.Button();
            this.btn_Info = new System.Windows.Forms.Button();
            this.btn_Update = new System.Windows.Forms.Button();
            this.txtAnlagenInfo = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Schnittstelle";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(230, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Baudrate";
            // 
            // comboBox_Port
            // 
            this.comboBox_Port.Location = new System.Drawing.Point(90, 12);
            this.comboBox_Port.Name = "comboBox_Port";
            this.comboBox_Port.Size = new System.Drawing.Size(130, 21);
            this.comboBox_Port.TabIndex = 1;
            this.comboBox_Port.TextChanged += new System.EventHandler(this.comboBox_Port_TextChanged);
            // 
            // comboBox_Baudrate
            // 
            this.comboBox_Baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Baudrate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.comboBox_Baudrate.Location = new System.Drawing.Point(290, 12);
            this.comboBox_Baudrate.Name = "comboBox_Baudrate";
            this.comboBox_Baudrate.Size = new System.Drawing.Size(90, 21);
            this.comboBox_Baudrate.TabIndex = 3;
            // 
            // btn_Init
            // 
            this.btn_Init.Location = new System.Drawing.Point(12, 45);
            this.btn_Init.Name = "btn_Init";
            this.btn_Init.Size = new System.Drawing.Size(180, 27);
            this.btn_Init.TabIndex = 4;
            this.btn_Init.Text = "Anlage initialisieren";
            this.btn_Init.UseVisualStyleBackColor = true;
            this.btn_Init.Click += new System.EventHandler(this.btn_Init_Click);
            // 
            // btn_Uhr
            // 
            this.btn_Uhr.Location = new System.Drawing.Point(200, 45);
            this.btn_Uhr.Name = "btn_Uhr";
            this.btn_Uhr.Size = new System.Drawing.Size(180, 27);
            this.btn_Uhr.TabIndex = 5;
            this.btn_Uhr.Text = "Uhr stellen";
            this.btn_Uhr.UseVisualStyleBackColor = true;
            this.btn_Uhr.Click += new System.EventHandler(this.btn_Uhr_Click);
            // 
            // btn_Info
            // 
            this.btn_Info.Location = new System.Drawing.Point(12, 78);
            this.btn_Info.Name = "btn_Info";
            this.btn_Info.Size = new System.Drawing.Size(180, 27);
            this.btn_Info.TabIndex = 6;
            this.btn_Info.Text = "Geräte-Info";
            this.btn_Info.UseVisualStyleBackColor = true;
            this.btn_Info.Click += new System.EventHandler(this.btn_Info_Click);
            // 
            // btn_Update
            // 
            this.btn_Update.Location = new System.Drawing.Point(200, 78);
            this.btn_Update.Name = "btn_Update";
            this.btn_Update.Size = new System.Drawing.Size(180, 27);
            this.btn_Update.TabIndex = 7;
            this.btn_Update.Text = "Firmware-Update";
            this.btn_Update.UseVisualStyleBackColor = true;
            this.btn_Update.Click += new System.EventHandler(this.btn_Update_Click);
            // 
            // txtAnlagenInfo
            // 
            this.txtAnlagenInfo.Location = new System.Drawing.Point(12, 115);
            this.txtAnlagenInfo.Multiline = true;
            this.txtAnlagenInfo.Name = "txtAnlagenInfo";
            this.txtAnlagenInfo.ReadOnly = true;
            this.txtAnlagenInfo.Size = new System.Drawing.Size(368, 70);
            this.txtAnlagenInfo.TabIndex = 8;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 195);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(368, 15);
            this.progressBar1.TabIndex = 9;
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(12, 218);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(368, 95);
            this.listBox1.TabIndex = 10;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Firmware (*.bin)|*.bin|Alle Dateien (*.*)|*.*";
            this.openFileDialog1.Title = "Firmware-Datei";
            // 
            // Form_SeriellKom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 325);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.txtAnlagenInfo);
            this.Controls.Add(this.btn_Update);
            this.Controls.Add(this.btn_Info);
            this.Controls.Add(this.btn_Uhr);
            this.Controls.Add(this.btn_Init);
            this.Controls.Add(this.comboBox_Baudrate);
            this.Controls.Add(this.comboBox_Port);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_SeriellKom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Serielle Kommunikation";
            this.Load += new System.EventHandler(this.Form_SeriellKom_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_SeriellKom_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox_Port;
        private System.Windows.Forms.ComboBox comboBox_Baudrate;
        private System.Windows.Forms.Button btn_Init;
        private System.Windows.Forms.Button btn_Uhr;
        private System.Windows.Forms.Button btn_Info;
        private System.Windows.Forms.Button btn_Update;
        private System.Windows.Forms.TextBox txtAnlagenInfo;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
