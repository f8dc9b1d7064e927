namespace Dallefen
{
    partial class Form_Gruppe
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Gruppe));
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Delete = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboGruppe = new System.Windows.Forms.ComboBox();
            this.checkRights1 = new System.Windows.Forms.CheckBox();
            this.checkRights2 = new System.Windows.Forms.CheckBox();
            this.checkRights3 = new System.Windows.Forms.CheckBox();
            this.checkRights4 = new System.Windows.Forms.CheckBox();
            this.checkRights5 = new System.Windows.Forms.CheckBox();
            this.checkRights6 = new System.Windows.Forms.CheckBox();
            this.checkRights7 = new System.Windows.Forms.CheckBox();
            this.checkRights8 = new System.Windows.Forms.CheckBox();
            this.checkRights9 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(15, 365);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(98, 29);
            this.btn_OK.TabIndex = 0;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Delete
            // 
            this.btn_Delete.Location = new System.Drawing.Point(130, 365);
            this.btn_Delete.Name = "btn_Delete";
            this.btn_Delete.Size = new System.Drawing.Size(98, 29);
            this.btn_Delete.TabIndex = 1;
            this.btn_Delete.Text = "Löschen";
            this.btn_Delete.UseVisualStyleBackColor = true;
            this.btn_Delete.Click += new System.EventHandler(this.btn_Delete_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(268, 365);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(98, 29);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Schließen";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Gruppen Name:";
            // 
            // comboGruppe
            // 
            this.comboGruppe.FormattingEnabled = true;
            this.comboGruppe.Location = new System.Drawing.Point(112, 24);
            this.comboGruppe.Name = "comboGruppe";
            this.comboGruppe.Size = new System.Drawing.Size(251, 21);
            this.comboGruppe.TabIndex = 4;
            this.comboGruppe.SelectedIndexChanged += new System.EventHandler(this.comboGruppe_SelectedIndexChanged);
            // 
            // checkRights1
            // 
            this.checkRights1.AutoSize = true;
            this.checkRights1.Location = new System.Drawing.Point(16, 70);
            this.checkRights1.Name = "checkRights1";
            this.checkRights1.Size = new System.Drawing.Size(162, 17);
            this.checkRights1.TabIndex = 5;
            this.checkRights1.Text = "System Einstellungen ändern";
            this.checkRights1.UseVisualStyleBackColor = true;
            // 
            // checkRights2
            // 
            this.checkRights2.AutoSize = true;
            this.checkRights2.Location = new System.Drawing.Point(16, 100);
            this.checkRights2.Name = "checkRights2";
            this.checkRights2.Size = new System.Drawing.Size(156, 17);
            this.checkRights2.TabIndex = 6;
            this.checkRights2.Text = "Anlage Daten neu / ändern";
            this.checkRights2.UseVisualStyleBackColor = true;
            // 
            // checkRights3
            // 
            this.checkRights3.AutoSize = true;
            this.checkRights3.Location = new System.Drawing.Point(16, 130);
            this.checkRights3.Name = "checkRights3";
            this.checkRights3.Size = new System.Drawing.Size(131, 17);
            this.checkRights3.TabIndex = 7;
            this.checkRights3.Text = "Anlage Daten löschen";
            this.checkRights3.UseVisualStyleBackColor = true;
            // 
            // checkRights4
            // 
            this.checkRights4.AutoSize = true;
            this.checkRights4.Location = new System.Drawing.Point(16, 160);
            this.checkRights4.Name = "checkRights4";
            this.checkRights4.Size = new System.Drawing.Size(135, 17);
            this.checkRights4.TabIndex = 8;
            this.checkRights4.Text = "Servicekarte schreiben";
            this.checkRights4.UseVisualStyleBackColor = true;
            // 
            // checkRights5
            // 
            this.checkRights5.AutoSize = true;
            this.checkRights5.Location = new System.Drawing.Point(16, 190);
            this.checkRights5.Name = "checkRights5";
            this.checkRights5.Size = new System.Drawing.Size(136, 17);
            this.checkRights5.TabIndex = 9;
            this.checkRights5.Text = "Kundenkarte schreiben";
            this.checkRights5.UseVisualStyleBackColor = true;
            // 
            // checkRights6
            // 
            this.checkRights6.AutoSize = true;
            this.checkRights6.Location = new System.Drawing.Point(16, 220);
            this.checkRights6.Name = "checkRights6";
            this.checkRights6.Size = new System.Drawing.Size(152, 17);
            this.checkRights6.TabIndex = 10;
            this.checkRights6.Text = "Serielle Komm. Initialisieren";
            this.checkRights6.UseVisualStyleBackColor = true;
            // 
            // checkRights7
            // 
            this.checkRights7.AutoSize = true;
            this.checkRights7.Location = new System.Drawing.Point(16, 250);
            this.checkRights7.Name = "checkRights7";
            this.checkRights7.Size = new System.Drawing.Size(173, 17);
            this.checkRights7.TabIndex = 11;
            this.checkRights7.Text = "Serielle Kommunikation Update";
            this.checkRights7.UseVisualStyleBackColor = true;
            // 
            // checkRights8
            // 
            this.checkRights8.AutoSize = true;
            this.checkRights8.Location = new System.Drawing.Point(16, 280);
            this.checkRights8.Name = "checkRights8";
            this.checkRights8.Size = new System.Drawing.Size(185, 17);
            this.checkRights8.TabIndex = 12;
            this.checkRights8.Text = "Benutzer und Gruppenverwaltung";
            this.checkRights8.UseVisualStyleBackColor = true;
            // 
            // checkRights9
            // 
            this.checkRights9.AutoSize = true;
            this.checkRights9.Location = new System.Drawing.Point(16, 310);
            this.checkRights9.Name = "checkRights9";
            this.checkRights9.Size = new System.Drawing.Size(348, 17);
            this.checkRights9.TabIndex = 14;
            this.checkRights9.Text = "Kundenkarten können auschließlich mit Guthaben 0,- erstellt werden";
            this.checkRights9.UseVisualStyleBackColor = true;
            // 
            // Form_Gruppe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 412);
            this.Controls.Add(this.checkRights9);
            this.Controls.Add(this.checkRights8);
            this.Controls.Add(this.checkRights7);
            this.Controls.Add(this.checkRights6);
            this.Controls.Add(this.checkRights5);
            this.Controls.Add(this.checkRights4);
            this.Controls.Add(this.checkRights3);
            this.Controls.Add(this.checkRights2);
            this.Controls.Add(this.checkRights1);
            this.Controls.Add(this.comboGruppe);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Delete);
            this.Controls.Add(this.btn_OK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Gruppe";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gruppenkonto";
            this.Load += new System.EventHandler(this.Form_Gruppe_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Delete;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboGruppe;
        private System.Windows.Forms.CheckBox checkRights1;
        private System.Windows.Forms.CheckBox checkRights2;
        private System.Windows.Forms.CheckBox checkRights3;
        private System.Windows.Forms.CheckBox checkRights4;
        private System.Windows.Forms.CheckBox checkRights5;
        private System.Windows.Forms.CheckBox checkRights6;
        private System.Windows.Forms.CheckBox checkRights7;
        private System.Windows.Forms.CheckBox checkRights8;
        private System.Windows.Forms.CheckBox checkRights9;
    }
}
