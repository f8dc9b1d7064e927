/*
 * Edits the role records in PM_Rolle through one OleDb connection that the caller supplies.
 * Loading the form fills the combo box with every role name. Choosing a name reads its USER_RIGHTS
 * number and shows each of its nine low bits in one checkbox. OK packs the checkboxes back into
 * the same bit layout and then updates the matching row or inserts a new one. Delete removes the
 * row and clears the boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Dallefen
{
    public partial class Form_Gruppe : Form
    {
        /// <summary>
        /// Every query in this form runs on this connection, and nothing here opens it. The caller
        /// must set it and open it before the Load event fires, because ExecuteReader fails on a
        /// closed connection.
        /// </summary>
        public OleDbConnection con = new OleDbConnection();
        public SqlConnection sqlcon = new SqlConnection();
        public string strDBType;

        public Form_Gruppe()
        {
            InitializeComponent();
        }

        private void Form_Gruppe_Load(object sender, EventArgs e)
        {
            // The first column of each row becomes one combo item. An empty table leaves the list
            // empty, but the user can still type a new name into the combo box.
            OleDbCommand cmd = new OleDbCommand("Select RoleName FROM PM_Rolle", con);
            OleDbDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                comboGruppe.Items.Add(reader[0].ToString());
            }
            reader.Close();
        }

        private void comboGruppe_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OleDb binds ? placeholders by position, so the parameter name is only a label.
            OleDbCommand cmd = new OleDbCommand("Select USER_RIGHTS FROM PM_Rolle WHERE RoleName = ?", con);
            cmd.Parameters.AddWithValue("@RoleName", comboGruppe.Text);
            OleDbDataReader reader = cmd.ExecuteReader();
            // If no row matches, as with a newly typed name, the checkboxes keep whatever state
            // they had before.
            if (reader.Read())
            {
                // Convert.ToUInt32 throws if the stored text is not a non-negative whole number.
                // Bit n-1 maps to checkbox n, and 0x100 maps to box 9. Example: a stored "5" is
                // binary 101, so boxes 1 and 3 end up checked. Each box is cleared before it is
                // tested.
                uint li_rights = Convert.ToUInt32(reader[0].ToString());
                checkRights1.Checked = false;
                if ((li_rights & 0x01) == 0x01)
                {
                    checkRights1.Checked = true;
                }
                checkRights2.Checked = false;
                if ((li_rights & 0x02) == 0x02)
                {
                    checkRights2.Checked = true;
                }
                checkRights3.Checked = false;
                if ((li_rights & 0x04) == 0x04)
                {
                    checkRights3.Checked = true;
                }
                checkRights4.Checked = false;
                if ((li_rights & 0x08) == 0x08)
                {
                    checkRights4.Checked = true;
                }
                checkRights5.Checked = false;
                if ((li_rights & 0x10) == 0x10)
                {
                    checkRights5.Checked = true;
                }
                checkRights6.Checked = false;
                if ((li_rights & 0x20) == 0x20)
                {
                    checkRights6.Checked = true;
                }
                checkRights7.Checked = false;
                if ((li_rights & 0x40) == 0x40)
                {
                    checkRights7.Checked = true;
                }
                checkRights8.Checked = false;
                if ((li_rights & 0x80) == 0x80)
                {
                    checkRights8.Checked = true;
                }
                checkRights9.Checked = false;
                if ((li_rights & 0x100) == 0x100) // 9
                {
                    checkRights9.Checked = true;
                }
            }
            reader.Close();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (comboGruppe.Text.Length == 0)
            {
                MessageBox.Show("Der Gruppenname darf nicht leer sein!", "BenutzerGruppe", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Builds the value with the same bit layout the selection handler reads. Example:
            // checking boxes 2 and 8 gives 0x02 | 0x80 = 130.
            uint li_rights = 0;
            if (checkRights1.Checked == true)
            {
                li_rights = li_rights | 0x01;
            }
            if (checkRights2.Checked == true)
            {
                li_rights = li_rights | 0x02;
            }
            if (checkRights3.Checked == true)
            {
                li_rights = li_rights | 0x04;
            }
            if (checkRights4.Checked == true)
            {
                li_rights = li_rights | 0x08;
            }
            if (checkRights5.Checked == true)
            {
                li_rights = li_rights | 0x10;
            }
            if (checkRights6.Checked == true)
            {
                li_rights = li_rights | 0x20;
            }
            if (checkRights7.Checked == true)
            {
                li_rights = li_rights | 0x40;
            }
            if (checkRights8.Checked == true)
            {
                li_rights = li_rights | 0x80;
            }
            if (checkRights9.Checked == true)
            {
                li_rights = li_rights | 0x100;  // 9
            }

            // This lookup decides between update and insert. The reader is closed on both paths
            // before the same connection runs the next command.
            OleDbCommand cmd = new OleDbCommand("Select RoleID FROM PM_Rolle WHERE RoleName = ?", con);
            cmd.Parameters.AddWithValue("@RoleName", comboGruppe.Text);
            OleDbDataReader reader = cmd.ExecuteReader();
            String sSQL;
            if (reader.Read())
            {
                reader.Close();
                // The rights value goes into the SQL text as a decimal literal, while the name
                // stays a parameter. Parameters are cleared first so only one value binds to the
                // single ?.
                sSQL = string.Format("Update PM_Rolle Set USER_RIGHTS = '{0:D}' WHERE RoleName = ?;", li_rights);
                cmd.CommandText = sSQL;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@RoleName", comboGruppe.Text);
                cmd.ExecuteNonQuery();
                return;
            }
            reader.Close();
            // Only Load adds names to the combo list, so a newly inserted name is not added to the
            // list here.
            sSQL = string.Format("Insert into PM_Rolle (RoleName, USER_RIGHTS) Values (?,'{0:D}');", li_rights);
            cmd.CommandText = sSQL;
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@RoleName", comboGruppe.Text);
            cmd.ExecuteNonQuery();
        }

        private void btn_Delete_Click(object sender, EventArgs e)
        {
            if (comboGruppe.Text.Length == 0)
            {
                MessageBox.Show("Der Gruppenname darf nicht leer sein!", "BenutzerGruppe", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Deletes every row with this name, then drops the name from the list and unchecks all
            // nine boxes so no old rights stay on screen.
            OleDbCommand cmd = new OleDbCommand("Delete * From PM_Rolle WHERE RoleName = ?", con);
            cmd.Parameters.AddWithValue("@RoleName", comboGruppe.Text);
            cmd.ExecuteNonQuery();
            comboGruppe.Items.Remove(comboGruppe.Text);
            checkRights1.Checked = false;
            checkRights2.Checked = false;
            checkRights3.Checked = false;
            checkRights4.Checked = false;
            checkRights5.Checked = false;
            checkRights6.Checked = false;
            checkRights7.Checked = false;
            checkRights8.Checked = false;
            checkRights9.Checked = false;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
