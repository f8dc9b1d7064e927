namespace Dallefen
{
    partial class Form_Datalogger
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
            this.btn_KarteLesen = new System.Windows.Forms.Button();
            this.btn_KarteErstellen = new System.Windows.Forms.Button();
            this.btn_Diagnose = new System.Windows.Forms.Button();
            this.radio_PMS410 = new System.Windows.Forms.RadioButton();
            this.radio_Andere = new System.Windows.Forms.RadioButton();
            this.listView_Daten = new System.Windows.Forms.ListView();
            this.columnAnlagenNr = new System.Windows.Forms.ColumnHeader();
            this.columnZStand = new System.Windows.Forms.ColumnHeader();
            this.columnDatum = new System.Windows.Forms.ColumnHeader();
            this.dataGridView_Diagnose = new System.Windows.Forms.DataGridView();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Diagnose)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_KarteLesen
            // 
            this.btn_KarteLesen.Location = new System.Drawing.Point(12, 12);
            this.btn_KarteLesen.Name = "btn_KarteLesen";
            this.btn_KarteLesen.Size = new System.Drawing.Size(130, 27);
            this.btn_KarteLesen.TabIndex = 0;
            this.btn_KarteLesen.Text = "Karte lesen";
            this.btn_KarteLesen.UseVisualStyleBackColor = true;
            this.btn_KarteLesen.Click += new System.EventHandler(this.btn_KarteLesen_Click);
            // 
            // btn_KarteErstellen
            // 
            this.btn_KarteErstellen.Location = new System.Drawing.Point(152, 12);
            this.btn_KarteErstellen.Name = "btn_KarteErstellen";
            this.btn_KarteErstellen.Size = new System.Drawing.Size(130, 27);
            this.btn_KarteErstellen.TabIndex = 1;
            this.btn_KarteErstellen.Text = "Datenkarte erstellen";
            this.btn_KarteErstellen.UseVisualStyleBackColor = true;
            this.btn_KarteErstellen.Click += new System.EventHandler(this.btn_KarteErstellen_Click);
            // 
            // btn_Diagnose
            // 
            this.btn_Diagnose.Location = new System.Drawing.Point(292, 12);
            this.btn_Diagnose.Name = "btn_Diagnose";
            this.btn_Diagnose.Size = new System.Drawing.Size(130, 27);
            this.btn_Diagnose.TabIndex = 2;
            this.btn_Diagnose.Text = "Diagnosedatei";
            this.btn_Diagnose.UseVisualStyleBackColor = true;
            this.btn_Diagnose.Click += new System.EventHandler(this.btn_Diagnose_Click);
            // 
            // radio_PMS410
            // 
            this.radio_PMS410.AutoSize = true;
            this.radio_PMS410.Checked = true;
            this.radio_PMS410.Location = new System.Drawing.Point(440, 16);
            this.radio_PMS410.Name = "radio_PMS410";
            this.radio_PMS410.Size = new System.Drawing.Size(65, 17);
            this.radio_PMS410.TabIndex = 3;
            this.radio_PMS410.TabStop = true;
            this.radio_PMS410.Text = "PMS410";
            this.radio_PMS410.UseVisualStyleBackColor = true;
            // 
            // radio_Andere
            // 
            this.radio_Andere.AutoSize = true;
            this.radio_Andere.Location = new System.Drawing.Point(515, 16);
            this.radio_Andere.Name = "radio_Andere";
            this.radio_Andere.Size = new System.Drawing.Size(60, 17);
            this.radio_Andere.TabIndex = 4;
            this.radio_Andere.Text = "andere";
            this.radio_Andere.UseVisualStyleBackColor = true;
            // 
            // listView_Daten
            // 
            this.listView_Daten.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnAnlagenNr,
            this.columnZStand,
            this.columnDatum});
            this.listView_Daten.FullRowSelect = true;
            this.listView_Daten.Location = new System.Drawing.Point(12, 50);
            this.listView_Daten.Name = "listView_Daten";
            this.listView_Daten.Size = new System.Drawing.Size(270, 350);
            this.listView_Daten.TabIndex = 5;
            this.listView_Daten.UseCompatibleStateImageBehavior = false;
            this.listView_Daten.View = System.Windows.Forms.View.Details;
            // 
            // columnAnlagenNr
            // 
            this.columnAnlagenNr.Text = "AnlagenNr";
            this.columnAnlagenNr.Width = 90;
            // 
            // columnZStand
            // 
            this.columnZStand.Text = "Zählerstand";
            this.columnZStand.Width = 90;
            // 
            // columnDatum
            // 
            this.columnDatum.Text = "Datum";
            this.columnDatum.Width = 80;
            // 
            // dataGridView_Diagnose
            // 
            this.dataGridView_Diagnose.AllowUserToAddRows = false;
            this.dataGridView_Diagnose.AllowUserToDeleteRows = false;
            this.dataGridView_Diagnose.Location = new System.Drawing.Point(292, 50);
            this.dataGridView_Diagnose.Name = "dataGridView_Diagnose";
            this.dataGridView_Diagnose.ReadOnly = true;
            this.dataGridView_Diagnose.Size = new System.Drawing.Size(380, 350);
            this.dataGridView_Diagnose.TabIndex = 6;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 410);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(660, 15);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 7;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Diagnosedatei (*.*)|*.*";
            this.openFileDialog1.Title = "Diagnosedatei";
            // 
            // Form_Datalogger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(685, 435);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.dataGridView_Diagnose);
            this.Controls.Add(this.listView_Daten);
            this.Controls.Add(this.radio_Andere);
            this.Controls.Add(this.radio_PMS410);
            this.Controls.Add(this.btn_Diagnose);
            this.Controls.Add(this.btn_KarteErstellen);
            this.Controls.Add(this.btn_KarteLesen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Datalogger";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Anlage Daten";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Diagnose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btn_KarteLesen;
        private System.Windows.Forms.Button btn_KarteErstellen;
        private System.Windows.Forms.Button btn_Diagnose;
        private System.Windows.Forms.RadioButton radio_PMS410;
        private System.Windows.Forms.RadioButton radio_Andere;
        private System.Windows.Forms.ListView listView_Daten;
        private System.Windows.Forms.ColumnHeader columnAnlagenNr;
        private System.Windows.Forms.ColumnHeader columnZStand;
        private System.Windows.Forms.ColumnHeader columnDatum;
        private System.Windows.Forms.DataGridView dataGridView_Diagnose;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
