/*
 * Shows a server name read-only and a database choice; OK just closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace Dallefen
{
    public partial class Form_SQLServerDB : Form
    {
        public Form_SQLServerDB()
        {
            InitializeComponent();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
