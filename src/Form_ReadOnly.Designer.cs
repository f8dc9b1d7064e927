namespace Dallefen
{
    partial class Form_ReadOnly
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
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.txtKartenTyp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGuthaben = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtReserve = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDatum = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtStatusKarte = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAnlagenNr = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kartentyp";
            // 
            // txtKartenTyp
            // 
            this.txtKartenTyp.Location = new System.Drawing.Point(110, 20);
            this.txtKartenTyp.Name = "txtKartenTyp";
            this.txtKartenTyp.ReadOnly = true;
            this.txtKartenTyp.Size = new System.Drawing.Size(200, 20);
            this.txtKartenTyp.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Guthaben";
            // 
            // txtGuthaben
            // 
            this.txtGuthaben.Location = new System.Drawing.Point(110, 52);
            this.txtGuthaben.Name = "txtGuthaben";
            this.txtGuthaben.ReadOnly = true;
            this.txtGuthaben.Size = new System.Drawing.Size(200, 20);
            this.txtGuthaben.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Reserve";
            // 
            // txtReserve
            // 
            this.txtReserve.Location = new System.Drawing.Point(110, 84);
            this.txtReserve.Name = "txtReserve";
            this.txtReserve.ReadOnly = true;
            this.txtReserve.Size = new System.Drawing.Size(200, 20);
            this.txtReserve.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 119);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Datum";
            // 
            // txtDatum
            // 
            this.txtDatum.Location = new System.Drawing.Point(110, 116);
            this.txtDatum.Name = "txtDatum";
            this.txtDatum.ReadOnly = true;
            this.txtDatum.Size = new System.Drawing.Size(200, 20);
            this.txtDatum.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 151);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Status Karte";
            // 
            // txtStatusKarte
            // 
            this.txtStatusKarte.Location = new System.Drawing.Point(110, 148);
            this.txtStatusKarte.Name = "txtStatusKarte";
            this.txtStatusKarte.ReadOnly = true;
            this.txtStatusKarte.Size = new System.Drawing.Size(200, 20);
            this.txtStatusKarte.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 183);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "AnlagenNr";
            // 
            // txtAnlagenNr
            // 
            this.txtAnlagenNr.Location = new System.Drawing.Point(110, 180);
            this.txtAnlagenNr.Name = "txtAnlagenNr";
            this.txtAnlagenNr.ReadOnly = true;
            this.txtAnlagenNr.Size = new System.Drawing.Size(200, 20);
            this.txtAnlagenNr.TabIndex = 11;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(15, 215);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(295, 15);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 12;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form_ReadOnly
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 245);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.txtKartenTyp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtGuthaben);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtReserve);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDatum);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtStatusKarte);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtAnlagenNr);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form_ReadOnly";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dallefen 3 - Karte anzeigen";
            this.Load += new System.EventHandler(this.Form_ReadOnly_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_ReadOnly_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtKartenTyp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGuthaben;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtReserve;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtDatum;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtStatusKarte;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtAnlagenNr;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer1;
    }
}
