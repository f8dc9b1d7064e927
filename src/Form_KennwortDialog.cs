using System;
using System.Windows.Forms;

namespace Dallefen
{
    /// <summary>
    /// Login dialog: the caller fills txt_User, reads txt_User and txt_Kennwort after it closes.
    /// </summary>
    public partial class Form_KennwortDialog : Form
    {
        public Form_KennwortDialog()
        {
            InitializeComponent();
        }
    }
}
