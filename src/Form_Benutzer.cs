/*
 * Manages login users through the OleDb connection con, which must already be open when the form
 * loads. Load fills the user list from PM_Benutzer and the group list from PM_Rolle. Choosing a
 * user shows that user's role. OK updates the user if the name exists and inserts it otherwise.
 * Delete removes the user and clears the fields.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Dallefen
{
    public partial class Form_Benutzer : Form
    {
        /// <summary>
        /// Opened by the caller before the form loads, as for Form_Gruppe.
        /// </summary>
        public OleDbConnection con = new OleDbConnection();
        public SqlConnection sqlcon = new SqlConnection();
        public string strDBType;

        public Form_Benutzer()
        {
            InitializeComponent();
        }

        private void Form_Benutzer_Load(object sender, EventArgs e)
        {
            // One command object is reused for both queries. Each reader is closed before the next
            // ExecuteReader, because ADO.NET allows only one open reader per connection.
            OleDbCommand cmd = new OleDbCommand("Select UserName FROM PM_Benutzer", con);
            OleDbDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                comboBenutzer.Items.Add(reader[0].ToString());
            }
            reader.Close();
            cmd.CommandText = "Select RoleName FROM PM_Rolle";
            reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                comboGruppe.Items.Add(reader[0].ToString());
            }
            reader.Close();
        }

        private void comboBenutzer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first returned row is used to set the group; if no row matches, the group
            // box keeps its previous text.
            OleDbCommand cmd = new OleDbCommand("Select Role FROM PM_Benutzer WHERE UserName LIKE ?", con);
            cmd.Parameters.AddWithValue("@UserName", comboBenutzer.Text);
            OleDbDataReader reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                comboGruppe.Text = reader[0].ToString();
            }
            reader.Close();
            // The password box is cleared so that a password typed for the previous user is not
            // saved for the newly selected one.
            txtKennwort.Clear();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (comboBenutzer.Text.Length == 0)
            {
                MessageBox.Show("Der Benutzername darf nicht leer sein!", "Benutzer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // This existence check decides between UPDATE and INSERT below.
            OleDbCommand cmd = new OleDbCommand("Select UserId FROM PM_Benutzer WHERE UserName LIKE ?", con);
            cmd.Parameters.AddWithValue("@UserName", comboBenutzer.Text);
            OleDbDataReader reader = cmd.ExecuteReader();
            bool exists = reader.Read();
            reader.Close();
            // OleDb binds '?' placeholders by position, not by name, so the old parameter must be
            // dropped and the new ones added in placeholder order. The update needs Pwd, Role,
            // UserName; the insert needs UserName, Pwd, Role.
            cmd.Parameters.Clear();
            if (exists)
            {
                cmd.CommandText = "Update PM_Benutzer Set Pwd = ?, Role = ? WHERE UserName LIKE ?;";
                cmd.Parameters.AddWithValue("@Pwd", txtKennwort.Text);
                cmd.Parameters.AddWithValue("@Role", comboGruppe.Text);
                cmd.Parameters.AddWithValue("@UserName", comboBenutzer.Text);
            }
            else
            {
                cmd.CommandText = "Insert into PM_Benutzer (UserName, Pwd, Role) Values (?,?,?);";
                cmd.Parameters.AddWithValue("@UserName", comboBenutzer.Text);
                cmd.Parameters.AddWithValue("@Pwd", txtKennwort.Text);
                cmd.Parameters.AddWithValue("@Role", comboGruppe.Text);
                // The name is added to the list only for a new user, so existing names are not
                // duplicated in the combo box.
                comboBenutzer.Items.Add(comboBenutzer.Text);
            }
            cmd.ExecuteNonQuery();
        }

        private void btn_Delete_Click(object sender, EventArgs e)
        {
            if (comboBenutzer.Text.Length == 0)
            {
                MessageBox.Show("Der Benutzername darf nicht leer sein!", "Benutzer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            OleDbCommand cmd = new OleDbCommand("Delete * From PM_Benutzer WHERE UserName LIKE ?", con);
            cmd.Parameters.AddWithValue("@UserName", comboBenutzer.Text);
            cmd.ExecuteNonQuery();
            // Items.Remove takes out the first entry equal to the typed text and does nothing if
            // there is none.
            comboBenutzer.Items.Remove(comboBenutzer.Text);
            comboBenutzer.Text = "";
            txtKennwort.Clear();
            comboGruppe.Text = "";
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
