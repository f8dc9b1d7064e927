/*
 * Drives the program's administration functions through Form_Dallefen and its dialogs inside a
 * Workplace that each test disposes at its end. A test seeds rows with place.Sql where it needs
 * them, starts the form, and scripts any dialog the form opens through place.OnDialog before
 * triggering a menu or toolbar action. It then checks both the form's fields and the stored rows,
 * the latter through place.Scalar. Expected refusals are checked by the exact message text through
 * place.Said or place.Messages. Controls, fields and handlers are named by strings, so the
 * compiler does not check those names.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    /// <summary>Settings, plants, user groups and info, run through Form_Dallefen's menus.</summary>
    public class AdministrationTests
    {
        [Fact]
        public void SettingsReachTheProgramTheDatabaseAndTheNextStart()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                place.OnDialog = dialog =>
                {
                    Type(dialog, "txtMWSt", "16");
                    Field<CheckBox>(dialog, "checkBoxEingabeSchiffskennzeichen").Checked = true;
                    Click(dialog, "btn_OK_Click");
                };
                Click(form, "einstellungenToolStripMenuItem_Click");
                Assert.Equal(16f, Field<float>(form, "fMWSt"));
                Assert.True(Field<bool>(form, "bIsSchiffsKennzeichen"));
                Assert.Equal(16.0, Convert.ToDouble(place.Scalar("SELECT MWSt FROM PM_Einstellungen")));
                Assert.Equal(1, Convert.ToInt32(place.Scalar("SELECT SK_Eingabe FROM PM_Einstellungen")));
                form.Close();

                // A fresh start must read the settings back from the database. The expected
                // database path is the workplace folder joined with a backslash.
                Form_Dallefen next = place.Start();
                Assert.Equal(place.Folder + "\\Dallefen3.mdb", next.strAccessDatenbank);
                Assert.Equal(16f, Field<float>(next, "fMWSt"));
                // No message at all may appear during the settings change or the restart.
                Assert.Empty(place.Messages);
            }
        }

        [Fact]
        public void TheDatabaseTypeSwitchesBackAndAnUnreachableServerIsSaid()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                string type = null;
                bool sqlChecked = true;
                place.OnDialog = dialog =>
                {
                    // Only the settings dialog is scripted; any other dialog reaching the handler
                    // is left alone.
                    if (!(dialog is Form_Einstellungen))
                    {
                        return;
                    }
                    Field<RadioButton>(dialog, "radio_SQL").PerformClick();
                    Type(dialog, "txt_Server", "localhost,1");
                    Click(dialog, "bntFileDialog_Click");
                    Field<RadioButton>(dialog, "radio_Access").PerformClick();
                    // Both values are read inside the handler, while the dialog is still open.
                    type = Field<string>(dialog, "strDBType");
                    sqlChecked = Field<RadioButton>(dialog, "radio_SQL").Checked;
                };
                Click(form, "einstellungenToolStripMenuItem_Click");
                Assert.True(place.Said("Die Datenbanken des Servers konnten nicht gelesen werden!"));
                Assert.Equal("Access", type);
                Assert.False(sqlChecked);
            }
        }

        /// <summary>
        /// Adds a plant as a user would: new, number, location "Steg " plus the number, a tariff
        /// typed in German form, then save. Type and pulse value are never typed, so the 'Strom'
        /// and 500 checked later must come from the program.
        /// </summary>
        private static void NewPlant(Form_Dallefen form, string number)
        {
            Field<ToolStripMenuItem>(form, "neuToolStripMenuItem").PerformClick();
            Type(form, "txtAnlagenNr", number);
            Type(form, "txtStandort", "Steg " + number);
            Type(form, "txtTarif1", "0,25");
            Field<ToolStripMenuItem>(form, "speichernToolStripMenuItem").PerformClick();
        }

        [Fact]
        public void PlantsAreCreatedBrowsedAndDeletedAndADuplicateNumberIsRefused()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                NewPlant(form, "A-1");
                NewPlant(form, "A-2");
                Assert.Equal(2L, place.Scalar("SELECT COUNT(*) FROM PM_Anlagen"));
                // '0,25' must arrive as the number 0.25, compared to five decimal places.
                Assert.Equal(0.25, Convert.ToDouble(place.Scalar("SELECT Tarif1 FROM PM_Anlagen WHERE AnlagenNr = 'A-2'")), 5);
                Assert.Equal("Steg A-1", place.Scalar("SELECT Standort FROM PM_Anlagen WHERE AnlagenNr = 'A-1'"));
                Assert.Equal(2L, place.Scalar("SELECT COUNT(*) FROM PM_Anlagen WHERE Typ = 'Strom' AND Impulswertigkeit = 500"));

                BindingSource plants = Field<BindingSource>(form, "bindingSource_Anlagen");
                // Moving the binding source must move the bound text boxes along with it.
                plants.MoveFirst();
                Assert.Equal("A-1", Text(form, "txtAnlagenNr"));
                plants.MoveNext();
                Assert.Equal("A-2", Text(form, "txtAnlagenNr"));
                Assert.Equal("Steg A-2", Text(form, "txtStandort"));

                // The Karten panel lists the plants; a number from that list is not saved again.
                C1.Win.C1Command.C1NavBar navBar = Field<C1.Win.C1Command.C1NavBar>(form, "c1NavBar1");
                // With A-2 current, opening the Karten panel is expected to select the tree's
                // second node.
                navBar.SelectedPanel = Field<C1.Win.C1Command.C1NavBarPanel>(form, "c1NavBarPanel_Karten");
                TreeView cardTree = Field<TreeView>(form, "treeView2");
                Assert.Same(cardTree.Nodes[1], cardTree.SelectedNode);
                navBar.SelectedPanel = Field<C1.Win.C1Command.C1NavBarPanel>(form, "c1NavBarPanel_Anlage");
                NewPlant(form, "A-1");
                // The second A-1 must bring the message and leave the count at 2.
                Assert.True(place.Said("Die AnlagenNr ist schon vorhanden."));
                Assert.Equal(2L, place.Scalar("SELECT COUNT(*) FROM PM_Anlagen"));

                plants.MoveFirst();
                // MoveFirst makes A-1 current, so the delete must remove A-1 and leave only A-2.
                Click(form, "löschenToolStripMenuItem_Click");
                Assert.Equal("A-2", place.Scalar("SELECT AnlagenNr FROM PM_Anlagen"));
            }
        }

        [Fact]
        public void APlantTheDatabaseRefusesIsSaidAndTheViewKeepsToTheDatabase()
        {
            using (Workplace place = new Workplace())
            {
                // The triggers make SQLite abort every insert into and delete from PM_Anlagen with
                // 'gesperrt', so any save or delete of a plant fails in the database.
                place.Sql("INSERT INTO PM_Anlagen (AnlagenNr, Standort, Typ, Impulswertigkeit) VALUES ('A-1', 'Steg 1', 'Strom', 500);" +
                          "CREATE TRIGGER refused_insert BEFORE INSERT ON PM_Anlagen BEGIN SELECT RAISE(ABORT, 'gesperrt'); END;" +
                          "CREATE TRIGGER refused_delete BEFORE DELETE ON PM_Anlagen BEGIN SELECT RAISE(ABORT, 'gesperrt'); END;");
                Form_Dallefen form = place.Start();
                BindingSource plants = Field<BindingSource>(form, "bindingSource_Anlagen");
                NewPlant(form, "B-2");
                Assert.True(place.Said("Die Anlage konnte nicht gespeichert werden!"));
                // After the failed save, the new row must be gone from the view: one plant, with
                // A-1 shown.
                Assert.Equal(1, plants.Count);
                Assert.Equal("A-1", Text(form, "txtAnlagenNr"));

                Field<ToolStripMenuItem>(form, "löschenToolStripMenuItem").PerformClick();
                Assert.True(place.Said("Die Anlage konnte nicht gelöscht werden!"));
                Assert.Equal(1, plants.Count);
                Assert.Equal("A-1", Text(form, "txtAnlagenNr"));
            }
        }

        [Fact]
        public void TheToolbarAddsAPlantWithoutTouchingTheOneShownAndSavesAnEditInTheFocusedField()
        {
            using (Workplace place = new Workplace())
            {
                place.Sql("INSERT INTO PM_Anlagen (AnlagenNr, Standort, Typ, Impulswertigkeit, ZStand1, Tarif1) VALUES ('A-1', 'Steg 1', 'Strom', 500, 1234, 0.25)");
                Form_Dallefen form = place.Start();
                Field<ToolStripButton>(form, "toolStripNew").PerformClick();
                Type(form, "txtAnlagenNr", "B-2");
                Type(form, "txtStandort", "Steg 2");
                Type(form, "txtZStand1", "77");
                Type(form, "txtTarif1", "0,30");
                Field<ToolStripButton>(form, "toolStripSave").PerformClick();
                Assert.Equal(1L, place.Scalar("SELECT COUNT(*) FROM PM_Anlagen WHERE AnlagenNr = 'B-2' AND Standort = 'Steg 2' AND Typ = 'Strom' AND Impulswertigkeit = 500 AND ZStand1 = 77 AND ABS(Tarif1 - 0.3) < 0.0001"));
                Assert.Equal(1L, place.Scalar("SELECT COUNT(*) FROM PM_Anlagen WHERE AnlagenNr = 'A-1' AND Standort = 'Steg 1' AND Typ = 'Strom' AND Impulswertigkeit = 500 AND ZStand1 = 1234 AND ABS(Tarif1 - 0.25) < 0.0001"));

                Field<BindingSource>(form, "bindingSource_Anlagen").MoveFirst();
                // The location is edited and saved straight from the toolbar, with no step that
                // leaves the text box first. The edit must still reach the row.
                Type(form, "txtStandort", "Steg 9");
                Field<ToolStripButton>(form, "toolStripSave").PerformClick();
                Assert.Equal("Steg 9", place.Scalar("SELECT Standort FROM PM_Anlagen WHERE AnlagenNr = 'A-1'"));
            }
        }

        [Fact]
        public void WithoutTheRightsPlantsStayAsTheyAre()
        {
            using (Workplace place = new Workplace())
            {
                place.Sql("INSERT INTO PM_Anlagen (AnlagenNr, Typ, Impulswertigkeit) VALUES ('A-1', 'Strom', 500)");
                Form_Dallefen form = place.Start();
                // 0xFF with 0x06 cleared is 0xF9 (249): every right in the low eight bits except
                // the bits worth 2 and 4, which this test expects to guard creating and deleting
                // plants. Each click must give the rights message once (2 in all) and change no
                // row.
                Set(form, "UserRights", 0xFFu & ~0x06u);
                Click(form, "neuToolStripMenuItem_Click");
                Click(form, "löschenToolStripMenuItem_Click");
                Assert.Equal(2, place.Messages.Count(m => m.Contains("Sie verfügen nicht über die notwendigen Rechte")));
                Assert.Equal(1L, place.Scalar("SELECT COUNT(*) FROM PM_Anlagen"));
            }
        }

        [Fact]
        public void UserGroupsAreSavedAsTheirRightsUpdatedAndDeleted()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                CheckBox[] boxes = null;
                place.OnDialog = dialog =>
                {
                    // The first OK, before any name is typed, must be refused with the empty-name
                    // message.
                    Click(dialog, "btn_OK_Click");
                    Type(dialog, "comboGruppe", "Kasse");
                    boxes = Enumerable.Range(1, 9).Select(i => Field<CheckBox>(dialog, "checkRights" + i)).ToArray();
                    boxes[0].Checked = boxes[2].Checked = boxes[8].Checked = true;
                    Click(dialog, "btn_OK_Click");
                };
                Click(form, "benutzergruppenVerwaltenToolStripMenuItem_Click");
                Assert.True(place.Said("Der Gruppenname darf nicht leer sein!"));
                Assert.Equal(261L, place.Scalar("SELECT USER_RIGHTS FROM PM_Rolle WHERE RoleName = 'Kasse'"));

                place.OnDialog = dialog =>
                {
                    ComboBox group = Field<ComboBox>(dialog, "comboGruppe");
                    // Selecting the saved group must load its checkboxes back from the stored 261.
                    group.SelectedIndex = group.Items.IndexOf("Kasse");
                    boxes = Enumerable.Range(1, 9).Select(i => Field<CheckBox>(dialog, "checkRights" + i)).ToArray();
                    Assert.Equal(new[] { true, false, true, false, false, false, false, false, true }, boxes.Select(b => b.Checked));
                    boxes[1].Checked = true;
                    Click(dialog, "btn_OK_Click");
                };
                Click(form, "benutzergruppenVerwaltenToolStripMenuItem_Click");
                Assert.Equal(263L, place.Scalar("SELECT USER_RIGHTS FROM PM_Rolle WHERE RoleName = 'Kasse'"));
                // The update must change the existing row, not add a second one.
                Assert.Equal(1L, place.Scalar("SELECT COUNT(*) FROM PM_Rolle"));

                place.OnDialog = dialog =>
                {
                    Type(dialog, "comboGruppe", "Kasse");
                    Click(dialog, "btn_Delete_Click");
                };
                Click(form, "benutzergruppenVerwaltenToolStripMenuItem_Click");
                Assert.Equal(0L, place.Scalar("SELECT COUNT(*) FROM PM_Rolle"));
            }
        }

        [Fact]
        public void AGroupNameWithAWildcardTouchesOnlyItsOwnGroup()
        {
            using (Workplace place = new Workplace())
            {
                place.Sql("INSERT INTO PM_Rolle (RoleName, USER_RIGHTS) VALUES ('AB1', 1)");
                Form_Dallefen form = place.Start();
                place.OnDialog = dialog =>
                {
                    Type(dialog, "comboGruppe", "A_1");
                    Field<CheckBox>(dialog, "checkRights2").Checked = true;
                    Click(dialog, "btn_OK_Click");
                    Click(dialog, "btn_Delete_Click");
                };
                Click(form, "benutzergruppenVerwaltenToolStripMenuItem_Click");
                Assert.Equal("AB1|1", place.Scalar("SELECT group_concat(RoleName||'|'||USER_RIGHTS) FROM PM_Rolle"));
            }
        }

        [Fact]
        public void InfoShowsCompanyAndRegistrationNumber()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                // Company and registration number are set on the form directly. The text of every
                // control in the info dialog is joined with '|', and that string must contain
                // both.
                form.strCompanyName = "Hafen GmbH";
                form.strRegistrierungsNr = "0-1234567-089";
                string shown = null;
                place.OnDialog = dialog => shown = string.Join("|", dialog.Controls.Cast<Control>().Select(c => c.Text));
                Click(form, "infoToolStripMenuItem_Click");
                Assert.Contains("Hafen GmbH", shown);
                Assert.Contains("0-1234567-089", shown);
            }
        }
    }
}
