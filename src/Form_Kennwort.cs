/*
 * Changes a user's password in PM_Benutzer. OK compares the stored password with the old one typed
 * in, then checks that both new entries match, then updates the row and closes. A failed check
 * shows an error and leaves the form open. The caller must set strBenutzer and pass in con already
 * open, because the form never opens it.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Dallefen
{
    public partial class Form_Kennwort : Form
    {
        public OleDbConnection con = new OleDbConnection();
        public SqlConnection sqlcon = new SqlConnection();
        public string strBenutzer;

        public Form_Kennwort()
        {
            InitializeComponent();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            OleDbCommand cmd = new OleDbCommand("Select Pwd FROM PM_Benutzer WHERE UserName LIKE ?", con);
            // A null user name is replaced by an empty string for this lookup only.
            cmd.Parameters.AddWithValue("@UserName", strBenutzer ?? "");
            OleDbDataReader reader = cmd.ExecuteReader();
            // If there is no row for the user, Read returns false, so an unknown user is reported
            // as a wrong old password.
            bool passwdisok = reader.Read() && reader[0].ToString() == txtKennwortAlt.Text;
            reader.Close();
            if (!passwdisok)
            {
                MessageBox.Show("Das alte Kennwort für Benutzer '" + strBenutzer + "' ist nicht richtig!", "Kennwort ändern", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (txtKennwortNeu.Text != txtKennwortNeu2.Text)
            {
                MessageBox.Show("Die beiden neuen Kennwörter stimmen nicht überein!", "Kennwort ändern", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            cmd.CommandText = "Update PM_Benutzer Set Pwd = ? WHERE UserName LIKE ?;";
            // OleDb binds ? placeholders by position, so the old parameter is removed and the two
            // new ones are added in the order the placeholders appear.
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@Pwd", txtKennwortNeu.Text);
            cmd.Parameters.AddWithValue("@UserName", strBenutzer);
            cmd.ExecuteNonQuery();
            MessageBox.Show("Das Kennwort wurde geändert.", "Kennwort ändern", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
