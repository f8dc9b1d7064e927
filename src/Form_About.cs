/*
 * Shows the program version, licensee and registration number in a fixed dialog. The caller must
 * set strCompanyName and strRegistrierungsNr before showing it, because the Load handler reads
 * them then.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Dallefen
{
    public partial class Form_About : Form
    {
        public String strCompanyName;
        public String strRegistrierungsNr;

        public Form_About()
        {
            InitializeComponent();
        }

        private void Form_About_Load(object sender, EventArgs e)
        {
            // The version comes from the running assembly's metadata.
            lbl_Programm.Text = "Dallefen 3  Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            lbl_Firma.Text = "Lizenziert für: " + strCompanyName;
            lbl_RegistrierungsNr.Text = "Registrierungsnummer: " + strRegistrierungsNr;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
