// Stand-in for the Crystal Reports engine and its Windows Forms viewer (CrystalDecisions), which no
// registry serves; a renderer is not rebuilt. It has only the types and members that Form_Report
// and Drucken call, and renders plain text: the report file's name, each parameter with its value,
// and each row of its data source. Loading a missing file fails as the real engine does; printing
// writes the text to standard output; the viewer shows it read-only.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CrystalDecisions.Shared
{
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class LoadSaveReportException : Exception
    {
        public LoadSaveReportException(string message) : base(message) { }
    }

    public class ReportDocument
    {
        private string fileName = "";
        private DataSet dataSource;
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        public void Load(string filename)
        {
            string path = filename.Replace('\\', '/');
            if (!File.Exists(path))
            {
                throw new LoadSaveReportException("Ungültiger Dateipfad für den Bericht: " + filename);
            }
            fileName = path;
        }

        public void SetDataSource(DataSet dataSet)
        {
            dataSource = dataSet;
        }

        public void SetParameterValue(string name, object val)
        {
            parameters.RemoveAll(p => p.Key == name);
            parameters.Add(new KeyValuePair<string, object>(name, val));
        }

        internal string Render()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("Bericht: " + Path.GetFileName(fileName));
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                text.AppendLine(parameter.Key + ": " + parameter.Value);
            }
            if (dataSource != null)
            {
                foreach (DataTable table in dataSource.Tables)
                {
                    List<string> names = new List<string>();
                    foreach (DataColumn column in table.Columns)
                    {
                        names.Add(column.ColumnName);
                    }
                    text.AppendLine(string.Join("\t", names.ToArray()));
                    foreach (DataRow row in table.Rows)
                    {
                        text.AppendLine(string.Join("\t", Array.ConvertAll(row.ItemArray, Convert.ToString)));
                    }
                }
            }
            return text.ToString();
        }

        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            for (int copy = 0; copy < nCopies; copy++)
            {
                Console.Out.Write(Render());
            }
            Console.Out.Flush();
        }
    }
}

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private readonly TextBox page = new TextBox();

        public CrystalReportViewer()
        {
            page.Multiline = true;
            page.ReadOnly = true;
            page.ScrollBars = ScrollBars.Both;
            page.WordWrap = false;
            page.Dock = DockStyle.Fill;
            page.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            Controls.Add(page);
        }

        public object ReportSource
        {
            set { page.Text = ((CrystalDecisions.CrystalReports.Engine.ReportDocument)value).Render().Replace("\n", "\r\n").Replace("\r\r\n", "\r\n"); }
        }
    }
}
