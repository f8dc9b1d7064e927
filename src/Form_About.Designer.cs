namespace Dallefen
{
    partial class Form_About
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
            this.lbl_Programm = new System.Windows.Forms.Label();
            this.lbl_Firma = new System.Windows.Forms.Label();
            this.lbl_RegistrierungsNr = new System.Windows.Forms.Label();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_Programm
            // 
            this.lbl_Programm.AutoSize = true;
            this.lbl_Programm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Programm.Location = new System.Drawing.Point(20, 20);
            this.lbl_Programm.Name = "lbl_Programm";
            this.lbl_Programm.Size = new System.Drawing.Size(80, 16);
            this.lbl_Programm.TabIndex = 0;
            this.lbl_Programm.Text = "Dallefen 3";
            // 
            // lbl_Firma
            // 
            this.lbl_Firma.AutoSize = true;
            this.lbl_Firma.Location = new System.Drawing.Point(20, 55);
            this.lbl_Firma.Name = "lbl_Firma";
            this.lbl_Firma.Size = new System.Drawing.Size(80, 13);
            this.lbl_Firma.TabIndex = 1;
            // 
            // lbl_RegistrierungsNr
            // 
            this.lbl_RegistrierungsNr.AutoSize = true;
            this.lbl_RegistrierungsNr.Location = new System.Drawing.Point(20, 80);
            this.lbl_RegistrierungsNr.Name = "lbl_RegistrierungsNr";
            this.lbl_RegistrierungsNr.Size = new System.Drawing.Size(80, 13);
            this.lbl_RegistrierungsNr.TabIndex = 2;
            // 
            // btn_OK
            // 
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(150, 115);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(90, 27);
            this.btn_OK.TabIndex = 3;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // Form_About
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 160);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.lbl_RegistrierungsNr);
            this.Controls.Add(this.lbl_Firma);
            this.Controls.Add(this.lbl_Programm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Info";
            this.Load += new System.EventHandler(this.Form_About_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbl_Programm;
        private System.Windows.Forms.Label lbl_Firma;
        private System.Windows.Forms.Label lbl_RegistrierungsNr;
        private System.Windows.Forms.Button btn_OK;
    }
}
