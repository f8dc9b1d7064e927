namespace Dallefen
{
    partial class Form_Kennwort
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
            this.label3 = new System.Windows.Forms.Label();
            this.txtKennwortAlt = new System.Windows.Forms.TextBox();
            this.txtKennwortNeu = new System.Windows.Forms.TextBox();
            this.txtKennwortNeu2 = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Altes Kennwort";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Neues Kennwort";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Wiederholung";
            // 
            // txtKennwortAlt
            // 
            this.txtKennwortAlt.Location = new System.Drawing.Point(120, 17);
            this.txtKennwortAlt.Name = "txtKennwortAlt";
            this.txtKennwortAlt.PasswordChar = '*';
            this.txtKennwortAlt.Size = new System.Drawing.Size(180, 20);
            this.txtKennwortAlt.TabIndex = 1;
            // 
            // txtKennwortNeu
            // 
            this.txtKennwortNeu.Location = new System.Drawing.Point(120, 52);
            this.txtKennwortNeu.Name = "txtKennwortNeu";
            this.txtKennwortNeu.PasswordChar = '*';
            this.txtKennwortNeu.Size = new System.Drawing.Size(180, 20);
            this.txtKennwortNeu.TabIndex = 3;
            // 
            // txtKennwortNeu2
            // 
            this.txtKennwortNeu2.Location = new System.Drawing.Point(120, 87);
            this.txtKennwortNeu2.Name = "txtKennwortNeu2";
            this.txtKennwortNeu2.PasswordChar = '*';
            this.txtKennwortNeu2.Size = new System.Drawing.Size(180, 20);
            this.txtKennwortNeu2.TabIndex = 5;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(120, 125);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(85, 27);
            this.btn_OK.TabIndex = 6;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(215, 125);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(85, 27);
            this.btn_Cancel.TabIndex = 7;
            this.btn_Cancel.Text = "Abbrechen";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // Form_Kennwort
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(320, 170);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.txtKennwortNeu2);
            this.Controls.Add(this.txtKennwortNeu);
            this.Controls.Add(this.txtKennwortAlt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Kennwort";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kennwort ändern";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtKennwortAlt;
        private System.Windows.Forms.TextBox txtKennwortNeu;
        private System.Windows.Forms.TextBox txtKennwortNeu2;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
    }
}
