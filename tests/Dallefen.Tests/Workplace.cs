/*
 * Prepares each test's surroundings and drives the program's dialogs from outside. The constructor
 * makes a temporary folder, builds the database from the shipped SQL schema with SQLite, writes a
 * card image, points the reader at it through MIFARE_CARD_FILE, makes the folder the working
 * directory and starts a 50 ms timer. Start builds a main form on that folder. While a modal
 * dialog runs, each tick answers new message boxes and passes other new forms to OnDialog and then
 * closes them, so tests set OnDialog before opening a dialog. Reflection helpers reach private
 * members, and Dispose undoes the process-wide changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dallefen.Tests
{
    /// <summary>
    /// A temporary folder as the customer's: a fresh Dallefen3.mdb made from the shipped schema, a
    /// blank card image on the reader stand-in, the folder as working directory (option.dat). While
    /// a dialog runs, a timer answers message boxes (recorded in Messages; Yes/No from Answers) and
    /// hands every other window to OnDialog, then closes it.
    /// </summary>
    public sealed class Workplace : IDisposable
    {
        public readonly string Folder;
        /// <summary>
        /// Each entry is the message box title, a colon and the box's text.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Answers for Yes/No message boxes in order; when the queue is empty, Yes is given.
        /// </summary>
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>
        /// Starts as a no-op, so dialogs that open before a test sets a handler are closed without
        /// being touched.
        /// </summary>
        public Action<Form> OnDialog = delegate { };
        /// <summary>
        /// Read while the object is built, before the constructor switches to Folder, so that
        /// Dispose can return to it.
        /// </summary>
        private readonly string previousDirectory = Directory.GetCurrentDirectory();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it also fires while a modal dialog's
        /// message loop runs.
        /// </summary>
        private readonly Timer answerer = new Timer();
        /// <summary>
        /// Forms already answered or handed on, so that no form is handled twice across ticks.
        /// </summary>
        private readonly HashSet<Form> handled = new HashSet<Form>();
        /// <summary>
        /// Main forms built by Start, which the timer must leave alone.
        /// </summary>
        private readonly List<Form> opened = new List<Form>();

        public Workplace()
        {
            // A new GUID in N format, 32 hex digits without dashes, keeps the folders of different
            // workplaces apart.
            Folder = Path.Combine(Path.GetTempPath(), "dallefen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dallefen3.sql"));
            // Opening the SQLite connection creates Dallefen3.mdb, so the schema script fills a
            // new file; the .mdb name holds an SQLite database.
            Sql(schema);
            // Serial 0x11 gives the card the bytes 0x11 to 0x14 at its start.
            CreateCard(Card, 0x11);
            Environment.SetEnvironmentVariable("MIFARE_CARD_FILE", Card);
            // option.dat is read and written relative to the working directory, so each workplace
            // starts without one.
            Directory.SetCurrentDirectory(Folder);
            answerer.Interval = 50;
            answerer.Tick += Answer;
            answerer.Start();
        }

        public string Database { get { return Path.Combine(Folder, "Dallefen3.mdb"); } }
        public string Card { get { return Path.Combine(Folder, "karte.bin"); } }

        /// <summary>A blank Mifare 1K image: serial in block 0, transport keys in the trailers.</summary>
        public static void CreateCard(string path, byte serial)
        {
            // 1024 bytes make 64 blocks of 16; the serial bytes wrap as bytes, e.g. serial 0xFE
            // gives FE FF 00 01.
            byte[] image = new byte[1024];
            for (int i = 0; i < 4; i++)
            {
                image[i] = (byte)(serial + i);
            }
            // Blocks 3, 7, …, 63 are the 16 trailers; each is filled with 0xFF and then gets fixed
            // bytes at offsets 6 to 9.
            for (int block = 3; block < 64; block += 4)
            {
                for (int i = 0; i < 16; i++)
                {
                    image[block * 16 + i] = 0xFF;
                }
                image[block * 16 + 6] = 0xFF;
                image[block * 16 + 7] = 0x07;
                image[block * 16 + 8] = 0x80;
                image[block * 16 + 9] = 0x69;
            }
            File.WriteAllBytes(path, image);
        }

        public byte[] Block(int block)
        {
            byte[] data = new byte[16];
            // Reads the card file anew on each call, so the result shows what was last written;
            // block n starts at byte n × 16.
            Array.Copy(File.ReadAllBytes(Card), block * 16, data, 0, 16);
            return data;
        }

        public void Sql(string sql)
        {
            // Opens a new connection for each call, and the command runs all semicolon-separated
            // statements, which the schema script and multi-statement calls rely on.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database + ";Version=3"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public object Scalar(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database + ";Version=3"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                {
                    // Returns the first column of the first row, e.g. the string that group_concat
                    // builds.
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Builds the main window as a start does after the registration check (its Load handler,
        /// which holds the check, is left out): option.dat is read; on the first start the settings
        /// open on Dallefen3.mdb in this folder and are confirmed, on a later start the database
        /// opens and the plant fields are bound as Load binds them; then the reader is looked for.
        /// </summary>
        public Form_Dallefen Start(string programmUsage = null)
        {
            Form_Dallefen form = new Form_Dallefen();
            // Delegates with the same target and method compare equal, so a delegate built from
            // the method name detaches the Load handler the form attached, and Show then skips it.
            form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "Form_Dallefen_Load");
            opened.Add(form);
            form.ProgrammUsage = programmUsage;
            form.strCultureInfo = "de-DE";
            Set(form, "BetreiberNr", 1234567u);
            // Reflection copies DeserializeConnect's out values back into this array, and its 13
            // slots go to the fields in the order of names.
            object[] options = new object[13];
            typeof(Form_Dallefen).GetMethod("DeserializeConnect").Invoke(form, options);
            string[] names = { "strDokFolder", "strReserve", "strDBType", "strAccessServer", "strAccessDatenbank", "strSqlServer", "strSqlDatenbank", "strSqlConnectionTyp", "strBenutzerName", "strSystemDB", "strUseSysDB", "strComPort", "strFir_File" };
            for (int i = 0; i < names.Length; i++)
            {
                Set(form, names[i], options[i]);
            }
            form.Show();
            // An empty type means option.dat gave no setting, which is the first-start path.
            if (form.strDBType.Length == 0)
            {
                form.strAccessServer = "-";
                form.strAccessDatenbank = Folder + "\\Dallefen3.mdb";
                form.strDBType = "Access";
                // Clicks OK in the settings dialog that OpenDialogEinstellungen shows.
                OnDialog = dialog => { if (dialog is Form_Einstellungen) Click(dialog, "btn_OK_Click"); };
                Assert.True(form.OpenDialogEinstellungen(true));
            }
            else
            {
                // When opening the database fails or is cancelled, the form is returned without
                // bindings and OnDialog keeps its handler.
                if (!form.SetDatabase())
                {
                    return form;
                }
                BindingSource plants = Field<BindingSource>(form, "bindingSource_Anlagen");
                string[] bound = { "txtAnlagenID", "ID", "txtAnlagenNr", "AnlagenNr", "txtStandort", "Standort", "txtTyp", "Typ", "txtImpulse", "Impulswertigkeit", "txtZStand1", "ZStand1", "txtZStand2", "ZStand2", "txtTarif1", "Tarif1", "txtTarif2", "Tarif2", "txtGrundkosten", "Grundkosten" };
                // bound holds pairs of control and column, hence the step of 2; for example,
                // txtAnlagenNr shows the column AnlagenNr.
                for (int i = 0; i < bound.Length; i += 2)
                {
                    Field<Control>(form, bound[i]).DataBindings.Add(new Binding("Text", plants, bound[i + 1], true));
                }
                Field<Control>(form, "checkBox_ZweiTarif").DataBindings.Add(new Binding("Checked", plants, "ZweiTarif", true));
            }
            // The card reader class is tried first, and the second reader only when that fails; a
            // count above zero marks the second one as present.
            if (Field<MifareCardInterface.MifareCardRW>(form, "MifareCardRW").InitCardReader())
            {
                Type(form, "txtKartenleserInfo", Field<MifareCardInterface.MifareCardRW>(form, "MifareCardRW").strKartenleser);
            }
            else if (Field<Form_Omnikey>(form, "formOmnikey").Is_5x22_Present() > 0)
            {
                Type(form, "txtKartenleserInfo", "Omnikey 5422");
                Set(form, "CardReaderTyp54", true);
            }
            // Reset so that the settings handler does not act on the test's later dialogs.
            OnDialog = delegate { };
            return form;
        }

        private void Answer(object sender, EventArgs e)
        {
            // The open forms are copied first because answering a box can change the collection
            // during the loop.
            foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
            {
                // Skips hidden forms, forms already handled, the main forms and the form named
                // Form_Omnikey.
                if (!form.Visible || handled.Contains(form) || opened.Contains(form) || form is Form_Omnikey)
                {
                    continue;
                }
                handled.Add(form);
                // A form with a private msgbox_text field is taken as a message box.
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add(form.Text + ": " + text.GetValue(form));
                    MessageBoxButtons buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    // Yes/No boxes take the next queued answer or Yes, and every other box gets
                    // OK; setting DialogResult closes the modal box.
                    form.DialogResult = buttons == MessageBoxButtons.YesNo ? (Answers.Count > 0 ? Answers.Dequeue() : DialogResult.Yes) : DialogResult.OK;
                    continue;
                }
                Form dialog = form;
                // BeginInvoke runs the handler after this tick returns, from the dialog's message
                // loop; the finally closes the dialog even when the handler throws, so the waiting
                // call returns.
                dialog.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        OnDialog(dialog);
                    }
                    finally
                    {
                        dialog.Close();
                    }
                });
            }
        }

        public bool Said(string part)
        {
            // True if any recorded message contains part.
            return Messages.Exists(m => m.Contains(part));
        }

        public static T Field<T>(object target, string name)
        {
            // Looks up public and non-public instance fields on the runtime type, so private
            // fields of the forms can be read.
            return (T)target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>Runs a handler as its button or menu item does.</summary>
        public static void Click(object target, string handler)
        {
            // Passes a null sender and EventArgs.Empty as the two event-handler parameters.
            Call(target, handler, null, EventArgs.Empty);
        }

        public static string Text(object target, string control)
        {
            return Field<Control>(target, control).Text;
        }

        /// <summary>Types into a control as a user does: the focus moves to it, then its text is set.</summary>
        public static void Type(object target, string control, string text)
        {
            Control box = Field<Control>(target, control);
            box.Focus();
            box.Text = text;
        }

        public void Dispose()
        {
            // The timer stops first so that no tick handles forms that are being closed.
            answerer.Stop();
            foreach (Form form in opened)
            {
                form.Close();
                form.Dispose();
            }
            // Clears the card path and restores the directory so the next workplace starts from
            // the same state; the folder is left before it is deleted.
            Environment.SetEnvironmentVariable("MIFARE_CARD_FILE", null);
            Directory.SetCurrentDirectory(previousDirectory);
            try
            {
                // A file still held open makes the delete throw an IOException, which is ignored
                // so that cleanup does not fail the test.
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    internal static class FormCollectionExtensions
    {
        /// <summary>
        /// FormCollection enumerates only as object; this gives Application.OpenForms an
        /// IEnumerable&lt;Form&gt; for the list copy in Answer.
        /// </summary>
        public static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms)
            {
                yield return form;
            }
        }
    }
}
