/*
 * Settings dialog where the caller fills the public fields, shows the form and reads the fields
 * back after DialogResult.OK. Load copies the fields into the controls. The radio and check box
 * handlers then switch the form between Access mode and SQL Server mode, rewriting strDBType,
 * strUseSysDB or strSqlConnectionTyp as they go and setting SetupChanges. The "..." button either
 * opens a file picker for an .mdb file or lists the databases of the typed server in
 * Form_SQLServerDB. OK writes the text boxes back into the fields for the active database type and
 * closes the form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
namespace Dallefen
{
	public class Form_Einstellungen : System.Windows.Forms.Form
	{
		#region Variabeln
		/// <summary>
		/// strDBType is expected to be "Access" or "SQLServer", strUseSysDB "YES" or "NO", and
		/// strSqlConnectionTyp "trusted" or "not trusted".
		/// </summary>
		public string strDBType , strAccessServer, strAccessDatenbank , strSqlServer , strSqlDatenbank, strSqlConnectionTyp, strSqlUser;
		public string strSystemDB , strUseSysDB, strReserve, strMWSt, strFormulare;
		public bool bIsSchiffskennzeichen;
		/// <summary>
		/// Every change handler below sets this to true, including handlers raised while Load fills
		/// the controls, so it shows that the dialog touched the settings rather than that a value
		/// differs.
		/// </summary>
		public bool SetupChanges;
		#endregion
		#region Form Auto generated       
		private System.Windows.Forms.RadioButton radio_Access;
		private System.Windows.Forms.RadioButton radio_SQL;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txt_Server;
		private System.Windows.Forms.TextBox txt_Datenbank;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btn_OK;
		private System.Windows.Forms.Button bntFileDialog;
		private System.Windows.Forms.OpenFileDialog openFileDialogDB;
		private System.Windows.Forms.RadioButton radio_Win_Auth;
		private System.Windows.Forms.RadioButton radio_Server_Auth;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button bntFileDialog2;
		private System.Windows.Forms.TextBox txt_SysDB;
		private System.Windows.Forms.CheckBox checkBox_SysDB;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtMWSt;
		private System.Windows.Forms.TextBox txtFormulare;
		private CheckBox checkBoxEingabeSchiffskennzeichen;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form_Einstellungen()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Einstellungen));
			this.radio_Access = new System.Windows.Forms.RadioButton();
			this.radio_SQL = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.txt_Server = new System.Windows.Forms.TextBox();
			this.txt_Datenbank = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btn_OK = new System.Windows.Forms.Button();
			this.bntFileDialog = new System.Windows.Forms.Button();
			this.openFileDialogDB = new System.Windows.Forms.OpenFileDialog();
			this.radio_Win_Auth = new System.Windows.Forms.RadioButton();
			this.radio_Server_Auth = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.bntFileDialog2 = new System.Windows.Forms.Button();
			this.txt_SysDB = new System.Windows.Forms.TextBox();
			this.checkBox_SysDB = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtMWSt = new System.Windows.Forms.TextBox();
			this.txtFormulare = new System.Windows.Forms.TextBox();
			this.checkBoxEingabeSchiffskennzeichen = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// radio_Access
			// 
			this.radio_Access.AutoSize = true;
			this.radio_Access.Location = new System.Drawing.Point(21, 27);
			this.radio_Access.Margin = new System.Windows.Forms.Padding(1);
			this.radio_Access.Name = "radio_Access";
			this.radio_Access.Size = new System.Drawing.Size(60, 17);
			this.radio_Access.TabIndex = 0;
			this.radio_Access.TabStop = true;
			this.radio_Access.Text = "Access";
			this.radio_Access.UseVisualStyleBackColor = true;
			this.radio_Access.CheckedChanged += new System.EventHandler(this.radio_Access_CheckedChanged);
			// 
			// radio_SQL
			// 
			this.radio_SQL.AutoSize = true;
			this.radio_SQL.Location = new System.Drawing.Point(154, 27);
			this.radio_SQL.Name = "radio_SQL";
			this.radio_SQL.Size = new System.Drawing.Size(80, 17);
			this.radio_SQL.TabIndex = 1;
			this.radio_SQL.TabStop = true;
			this.radio_SQL.Text = "SQL Server";
			this.radio_SQL.UseVisualStyleBackColor = true;
			this.radio_SQL.CheckedChanged += new System.EventHandler(this.radio_SQL_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(30, 160);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Server";
			// 
			// txt_Server
			// 
			this.txt_Server.Location = new System.Drawing.Point(166, 160);
			this.txt_Server.Name = "txt_Server";
			this.txt_Server.Size = new System.Drawing.Size(324, 20);
			this.txt_Server.TabIndex = 3;
			this.txt_Server.TextChanged += new System.EventHandler(this.txt_Server_TextChanged);
			// 
			// txt_Datenbank
			// 
			this.txt_Datenbank.Location = new System.Drawing.Point(166, 84);
			this.txt_Datenbank.Name = "txt_Datenbank";
			this.txt_Datenbank.Size = new System.Drawing.Size(324, 20);
			this.txt_Datenbank.TabIndex = 5;
			this.txt_Datenbank.TextChanged += new System.EventHandler(this.txt_Datenbank_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(30, 84);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Datenbank";
			// 
			// btn_OK
			// 
			this.btn_OK.Location = new System.Drawing.Point(166, 422);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(169, 33);
			this.btn_OK.TabIndex = 6;
			this.btn_OK.Text = "OK";
			this.btn_OK.UseVisualStyleBackColor = true;
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// bntFileDialog
			// 
			this.bntFileDialog.Location = new System.Drawing.Point(497, 84);
			this.bntFileDialog.Name = "bntFileDialog";
			this.bntFileDialog.Size = new System.Drawing.Size(26, 23);
			this.bntFileDialog.TabIndex = 7;
			this.bntFileDialog.Text = "...";
			this.bntFileDialog.UseVisualStyleBackColor = true;
			this.bntFileDialog.Click += new System.EventHandler(this.bntFileDialog_Click);
			// 
			// openFileDialogDB
			// 
			this.openFileDialogDB.FileName = "mecona";
			this.openFileDialogDB.Filter = "Access-DB|*.mdb";
			this.openFileDialogDB.Title = "Mecona DB";
			// 
			// radio_Win_Auth
			// 
			this.radio_Win_Auth.AutoSize = true;
			this.radio_Win_Auth.Location = new System.Drawing.Point(26, 27);
			this.radio_Win_Auth.Name = "radio_Win_Auth";
			this.radio_Win_Auth.Size = new System.Drawing.Size(150, 17);
			this.radio_Win_Auth.TabIndex = 8;
			this.radio_Win_Auth.TabStop = true;
			this.radio_Win_Auth.Text = "Windows Authentifizierung";
			this.radio_Win_Auth.UseVisualStyleBackColor = true;
			this.radio_Win_Auth.CheckedChanged += new System.EventHandler(this.radio_Win_Auth_CheckedChanged);
			// 
			// radio_Server_Auth
			// 
			this.radio_Server_Auth.AutoSize = true;
			this.radio_Server_Auth.Location = new System.Drawing.Point(230, 27);
			this.radio_Server_Auth.Name = "radio_Server_Auth";
			this.radio_Server_Auth.Size = new System.Drawing.Size(161, 17);
			this.radio_Server_Auth.TabIndex = 9;
			this.radio_Server_Auth.TabStop = true;
			this.radio_Server_Auth.Text = "SQL Server Authentifizierung";
			this.radio_Server_Auth.UseVisualStyleBackColor = true;
			this.radio_Server_Auth.CheckedChanged += new System.EventHandler(this.radio_SQL_Auth_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radio_Win_Auth);
			this.groupBox1.Controls.Add(this.radio_Server_Auth);
			this.groupBox1.Location = new System.Drawing.Point(33, 196);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(457, 65);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Authentifizierung";
			// 
			// bntFileDialog2
			// 
			this.bntFileDialog2.Location = new System.Drawing.Point(497, 122);
			this.bntFileDialog2.Name = "bntFileDialog2";
			this.bntFileDialog2.Size = new System.Drawing.Size(26, 23);
			this.bntFileDialog2.TabIndex = 13;
			this.bntFileDialog2.Text = "...";
			this.bntFileDialog2.UseVisualStyleBackColor = true;
			this.bntFileDialog2.Click += new System.EventHandler(this.bntFileDialog2_Click);
			// 
			// txt_SysDB
			// 
			this.txt_SysDB.Location = new System.Drawing.Point(166, 122);
			this.txt_SysDB.Name = "txt_SysDB";
			this.txt_SysDB.Size = new System.Drawing.Size(324, 20);
			this.txt_SysDB.TabIndex = 12;
			// 
			// checkBox_SysDB
			// 
			this.checkBox_SysDB.AutoSize = true;
			this.checkBox_SysDB.Location = new System.Drawing.Point(33, 122);
			this.checkBox_SysDB.Name = "checkBox_SysDB";
			this.checkBox_SysDB.Size = new System.Drawing.Size(111, 17);
			this.checkBox_SysDB.TabIndex = 14;
			this.checkBox_SysDB.Text = "Systemdatenbank";
			this.checkBox_SysDB.UseVisualStyleBackColor = true;
			this.checkBox_SysDB.CheckedChanged += new System.EventHandler(this.checkBox_SysDB_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.radio_SQL);
			this.groupBox2.Controls.Add(this.radio_Access);
			this.groupBox2.Location = new System.Drawing.Point(12, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(536, 270);
			this.groupBox2.TabIndex = 15;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Datenbank";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(25, 293);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "MWSt.(%)";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(25, 333);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 13);
			this.label4.TabIndex = 17;
			this.label4.Text = "Formulare";
			// 
			// txtMWSt
			// 
			this.txtMWSt.Location = new System.Drawing.Point(95, 293);
			this.txtMWSt.Name = "txtMWSt";
			this.txtMWSt.Size = new System.Drawing.Size(44, 20);
			this.txtMWSt.TabIndex = 18;
			// 
			// txtFormulare
			// 
			this.txtFormulare.Location = new System.Drawing.Point(95, 330);
			this.txtFormulare.Name = "txtFormulare";
			this.txtFormulare.Size = new System.Drawing.Size(390, 20);
			this.txtFormulare.TabIndex = 19;
			// 
			// checkBoxEingabeSchiffskennzeichen
			// 
			this.checkBoxEingabeSchiffskennzeichen.AutoSize = true;
			this.checkBoxEingabeSchiffskennzeichen.Location = new System.Drawing.Point(28, 372);
			this.checkBoxEingabeSchiffskennzeichen.Name = "checkBoxEingabeSchiffskennzeichen";
			this.checkBoxEingabeSchiffskennzeichen.Size = new System.Drawing.Size(216, 17);
			this.checkBoxEingabeSchiffskennzeichen.TabIndex = 20;
			this.checkBoxEingabeSchiffskennzeichen.Text = "Eingabe Schiffskennzeichen erforderlich";
			this.checkBoxEingabeSchiffskennzeichen.UseVisualStyleBackColor = true;
			// 
			// Form_Einstellungen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(560, 486);
			this.Controls.Add(this.checkBoxEingabeSchiffskennzeichen);
			this.Controls.Add(this.txtFormulare);
			this.Controls.Add(this.txtMWSt);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.checkBox_SysDB);
			this.Controls.Add(this.bntFileDialog2);
			this.Controls.Add(this.txt_SysDB);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bntFileDialog);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.txt_Datenbank);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txt_Server);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form_Einstellungen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Einstellungen";
			this.Load += new System.EventHandler(this.Form_Einstellungen_Load);
			this.txt_SysDB.TextChanged += new System.EventHandler(this.txt_SysDB_TextChanged);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
		#region Allgmeine Formularfunktionen

        private void Form_Einstellungen_Load(object sender, System.EventArgs e)
        {
            #region Gültige Datenbank

            // For any strDBType other than the two known values, neither branch runs and the
            // controls keep their designer defaults. Setting radio_Access.Checked raises
            // radio_Access_CheckedChanged, which repeats much of this branch and sets
            // SetupChanges.
            if (strDBType == "Access")
            {
                radio_Access.Checked = true;
                txt_Server.Enabled = false;
                txt_Server.Text = strAccessServer;
                txt_Datenbank.Text = strAccessDatenbank;
                txt_SysDB.Text = strSystemDB;
                radio_Server_Auth.Enabled = false;
                radio_Win_Auth.Enabled = false;

                checkBox_SysDB.Enabled = true;
                // A null value or anything other than "YES" counts as no system database.
                if (strUseSysDB == "YES")
                {
                    txt_SysDB.Enabled = true;
                    bntFileDialog2.Enabled = true;
                    checkBox_SysDB.Checked = true;
                }
                else
                {
                    txt_SysDB.Enabled = false;
                    bntFileDialog2.Enabled = false;
                    checkBox_SysDB.Checked = false;
                }
            }
            else if (strDBType == "SQLServer")
            {
                // Checking radio_SQL raises radio_SQL_CheckedChanged, which also picks the
                // authentication radio from strSqlConnectionTyp.
                radio_SQL.Checked = true;
                txt_Server.Enabled = true;
                txt_Server.Text = strSqlServer;
                txt_Datenbank.Text = strSqlDatenbank;
                radio_Server_Auth.Enabled = true;
                radio_Win_Auth.Enabled = true;
                checkBox_SysDB.Enabled = false;
                txt_SysDB.Enabled = false;
                bntFileDialog2.Enabled = false;
            }

            #endregion
            txtMWSt.Text = strMWSt;
            txtFormulare.Text = strFormulare;
            checkBoxEingabeSchiffskennzeichen.Checked = bIsSchiffskennzeichen;
        }

        /// <summary>
        /// Only the fields of the currently selected database type are written, so the other type's
        /// server and database stay as the caller passed them.
        /// </summary>
        private void btn_OK_Click(object sender, System.EventArgs e)
        {
            #region Datenbankeinstellungen              

            if (strDBType == "Access")
            {
                strAccessServer = txt_Server.Text;
                strAccessDatenbank = txt_Datenbank.Text;
                strSystemDB = txt_SysDB.Text;
                if (checkBox_SysDB.Checked)
                {
                    strUseSysDB = "YES";
                }
                else
                {
                    strUseSysDB = "NO";
                }
            }
            else if (strDBType == "SQLServer")
            {
                strSqlServer = txt_Server.Text;
                strSqlDatenbank = txt_Datenbank.Text;
            }          
            #endregion
            strMWSt = txtMWSt.Text;
            strFormulare = txtFormulare.Text;
            bIsSchiffskennzeichen = checkBoxEingabeSchiffskennzeichen.Checked;
            DialogResult = DialogResult.OK;
            this.Close();
        }
		/// <summary>
		/// In Access mode this picks an .mdb file. In SQL Server mode it lists the databases on the
		/// server typed in txt_Server and lets the user choose one in Form_SQLServerDB.
		/// </summary>
		private void bntFileDialog_Click(object sender, System.EventArgs e)
		{
			if(strDBType == "Access")
			{
				// The filter is reset here because bntFileDialog2_Click reuses the same dialog
				// with an .mdw filter.
				openFileDialogDB.Filter = "Datenbank  (*.mdb)|*.mdb";

				//filter index on fileopendialog
				openFileDialogDB.FilterIndex = 1 ;

				//Restore Directory On Fileopendialog
				openFileDialogDB.RestoreDirectory = true;

				if (openFileDialogDB.ShowDialog() == DialogResult.OK)
				{
					txt_Datenbank.Text = openFileDialogDB.FileName.ToString();
				}           
			}
			else if(strDBType == "SQLServer")
			{
				Form_SQLServerDB fSQLServer = new Form_SQLServerDB();
				fSQLServer.txtServer.Text = txt_Server.Text;

                #region Laden der Datenbanken vom Server
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
                csb.DataSource = txt_Server.Text;
                // The connection uses integrated security and no initial catalog, and serves only
                // to read the server's database list.
                csb.IntegratedSecurity = true;
                using (SqlConnection con = new SqlConnection(csb.ConnectionString))
				{
					try
					{
						con.Open();
					}
					catch (Exception ex)
					{
						MessageBox.Show("Die Datenbanken des Servers konnten nicht gelesen werden!\r\n" + ex.Message, "Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Error);
						fSQLServer.Dispose();
						// Returning here leaves txt_Datenbank unchanged, and the using block still
						// disposes the connection.
						return;
					}
					// The "Databases" schema collection returns one row per database, with its
					// name in the database_name column.
					DataTable databaseList = con.GetSchema("Databases");
					con.Close();
					foreach (DataRow row in databaseList.Rows)
					{
						fSQLServer.comboBox_DBName.Items.Add(row["database_name"]);
					}
				}
				#endregion
				fSQLServer.ShowDialog();
				// The combo box text is copied however the dialog was closed, so an empty
				// selection clears txt_Datenbank.
				txt_Datenbank.Text = fSQLServer.comboBox_DBName.Text;
				fSQLServer.Dispose();
			}	      
		}
		private void bntFileDialog2_Click(object sender, System.EventArgs e)
		{		
			// The filter is set here because the shared dialog may still hold the .mdb filter from
			// bntFileDialog_Click.
			openFileDialogDB.Filter = "Systemdatenbank  (*.mdw)|*.mdw";

			//filter index on fileopendialog
			openFileDialogDB.FilterIndex = 1 ;

			//Restore Directory On Fileopendialog
			openFileDialogDB.RestoreDirectory = true;

			if (openFileDialogDB.ShowDialog() == DialogResult.OK)
			{
				txt_SysDB.Text = openFileDialogDB.FileName.ToString();
			}
		}
		private void radio_Win_Auth_CheckedChanged(object sender, System.EventArgs e)
		{
			// The connection type is stored as soon as the radio changes, not in btn_OK_Click.
			strSqlConnectionTyp = "trusted"; 
			SetupChanges = true;
		}
		private void radio_SQL_Auth_CheckedChanged(object sender, System.EventArgs e)
		{
			strSqlConnectionTyp = "not trusted"; 
			SetupChanges = true;
		}
		private void checkBox_SysDB_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_SysDB.Checked)
			{
				// strUseSysDB is updated immediately, and btn_OK_Click sets it again from the
				// check box in Access mode.
				strUseSysDB = "YES";
				txt_SysDB.Enabled = true;
				bntFileDialog2.Enabled = true;
			}
			else
			{
				strUseSysDB = "NO";
				txt_SysDB.Enabled = false;
				bntFileDialog2.Enabled = false;
			}
			SetupChanges = true;
		}	

		private void radio_Access_CheckedChanged(object sender, System.EventArgs e)
		{
			txt_Server.Enabled = false;
			strDBType = "Access";
			// The text boxes are reloaded from the stored Access fields, so server or database
			// text typed in SQL Server mode without pressing OK is replaced.
			txt_Datenbank.Text = strAccessDatenbank;
			txt_Server.Text = strAccessServer;
			radio_Server_Auth.Enabled = false;
			radio_Win_Auth.Enabled = false;
			checkBox_SysDB.Enabled = true;
			// Unlike Load, this leaves checkBox_SysDB.Checked untouched and only enables the path
			// controls according to strUseSysDB.
			if(strUseSysDB == "YES")
			{
				txt_SysDB.Enabled = true;
				bntFileDialog2.Enabled = true;
			}
			else
			{
				txt_SysDB.Enabled = false;
				bntFileDialog2.Enabled = false;
			}
			SetupChanges = true;
		}

		private void radio_SQL_CheckedChanged(object sender, System.EventArgs e)
		{
			txt_Server.Enabled = true; 
			strDBType = "SQLServer";
			// Like the Access handler, this refills the text boxes from the stored SQL Server
			// fields and discards unconfirmed edits.
			txt_Datenbank.Text = strSqlDatenbank;
			txt_Server.Text = strSqlServer;
			radio_Server_Auth.Enabled = true;
			radio_Win_Auth.Enabled = true;
			checkBox_SysDB.Enabled = false;
			txt_SysDB.Enabled = false;
			bntFileDialog2.Enabled = false;
			// Any value other than "trusted", including null, selects SQL Server authentication.
			// Checking a radio raises its handler, which writes strSqlConnectionTyp and
			// SetupChanges.
			if(strSqlConnectionTyp == "trusted")
			{
				radio_Server_Auth.Checked = false;
				radio_Win_Auth.Checked = true;
			}
			else
			{
				radio_Server_Auth.Checked = true;
				radio_Win_Auth.Checked = false;
			}
			SetupChanges = true;
		}	
		private void txt_Server_TextChanged(object sender, System.EventArgs e)
		{
			 SetupChanges = true;
		}

		private void txt_Datenbank_TextChanged(object sender, System.EventArgs e)
		{	
			SetupChanges = true;
		}

		private void txt_SysDB_TextChanged(object sender, System.EventArgs e)
		{
			SetupChanges = true;
		}

		#endregion        
	}
}
