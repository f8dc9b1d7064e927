/*
 * Tests user administration, login and password change on a workplace database. Users adds two
 * roles with one user each. Logins queues answers for the login dialogs. Each test sets
 * Workplace.OnDialog before the call that opens a dialog, so the timer-driven handler fills in the
 * dialog while the test thread waits for it. Results are checked through the recorded messages,
 * the form's private fields and direct queries on the database.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    /// <summary>Users, the login they bring, and the password change.</summary>
    public class UserTests
    {
        private static void Users(Workplace place)
        {
            // Kasse carries rights 17 and Chef carries 511; the first user belongs to Kasse, so
            // logging in as that user must give 17.
            place.Sql("INSERT INTO PM_Rolle (RoleName, USER_RIGHTS) VALUES ('Kasse', 17), ('Chef', 511);" +
                      "INSERT INTO PM_Benutzer (UserName, Pwd, Role) VALUES ('anna', 'a1', 'Kasse'), ('bert', 'b2', 'Chef')");
        }

        /// <summary>Answers each login dialog with the next user and password, or Abbrechen for null.</summary>
        private static void Logins(Workplace place, params string[] answers)
        {
            // The queue lives in the closure, so each login dialog that opens takes the next
            // answer in the order given.
            Queue<string> queue = new Queue<string>(answers);
            place.OnDialog = dialog =>
            {
                // Once the answers are used up, every further login dialog is cancelled as if the
                // answer were null.
                string answer = queue.Count > 0 ? queue.Dequeue() : null;
                if (answer == null)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                    return;
                }
                // An answer has the form user/password: the part before the slash is the user name
                // and the part after it the password.
                Type(dialog, "txt_User", answer.Split('/')[0]);
                Type(dialog, "txt_Kennwort", answer.Split('/')[1]);
                dialog.DialogResult = DialogResult.OK;
            };
        }

        [Fact]
        public void UsersAreCreatedWithTheirGroupsAndDeleted()
        {
            using (Workplace place = new Workplace())
            {
                place.Sql("INSERT INTO PM_Rolle (RoleName, USER_RIGHTS) VALUES ('Kasse', 17), ('Chef', 511)");
                Form_Dallefen form = place.Start();
                string shownGroup = null;
                place.OnDialog = dialog =>
                {
                    // OK with an empty user name comes first and must bring up the empty-name
                    // message.
                    Click(dialog, "btn_OK_Click");
                    // Each entry is user/password/group and is entered as a new user.
                    foreach (string user in new[] { "anna/a1/Kasse", "bert/b2/Chef", "carl/c3/Kasse" })
                    {
                        string[] fields = user.Split('/');
                        Type(dialog, "comboBenutzer", fields[0]);
                        Type(dialog, "txtKennwort", fields[1]);
                        Type(dialog, "comboGruppe", fields[2]);
                        Click(dialog, "btn_OK_Click");
                    }
                    // Delete acts on the user entered last, so only the first two remain.
                    Click(dialog, "btn_Delete_Click");
                    ComboBox users = Field<ComboBox>(dialog, "comboBenutzer");
                    // Selecting the second user must fill the group box with that user's group.
                    users.SelectedIndex = users.Items.IndexOf("bert");
                    shownGroup = Text(dialog, "comboGruppe");
                };
                Click(form, "benutzerVerwaltenToolStripMenuItem_Click");
                Assert.True(place.Said("Der Benutzername darf nicht leer sein!"));
                // group_concat joins the rows, ordered by UserId, with commas, so the expected
                // text also fixes the insertion order.
                Assert.Equal("anna|a1|Kasse,bert|b2|Chef", place.Scalar("SELECT group_concat(UserName||'|'||Pwd||'|'||Role) FROM (SELECT * FROM PM_Benutzer ORDER BY UserId)"));
                Assert.Equal("Chef", shownGroup);
            }
        }

        [Fact]
        public void WithTwoUsersTheStartAsksForALoginAndGivesTheGroupsRights()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                Users(place);
                // The wrong password is refused first, and the retry takes the second answer.
                Logins(place, "anna/falsch", "anna/a1");
                Assert.True(form.SetDatabase());
                Assert.True(place.Said("Anmeldung für Benutzer 'anna' ist fehlgeschlagen!"));
                // 17 is the rights value of the Kasse group.
                Assert.Equal(17u, Field<uint>(form, "UserRights"));
                Assert.Equal("anna", Field<string>(form, "strBenutzerName"));

                Logins(place, "zora/z");
                Assert.False(form.SetDatabase());
                Assert.True(place.Said("Benutzer 'zora' ist nicht in der Datenbank!"));

                Form_Dallefen cancelled = place.Start();
                // A single null answer cancels the login.
                Logins(place, new string[] { null });
                Assert.False(cancelled.SetDatabase());
                // A cancelled login leaves the main window hidden.
                Assert.False(cancelled.Visible);

                // Logged in to a system database whose password is not the program's: the login asks.
                Logins(place, "anna/a1");
                // The answer is queued before Start because opening the database inside Start can
                // already ask for a login.
                Form_Dallefen system = place.Start();
                system.strUseSysDB = "YES";
                // Clearing the messages leaves only those of the following SetDatabase for the
                // asserts.
                place.Messages.Clear();
                Logins(place, "anna/system", "anna/a1");
                Assert.True(system.SetDatabase());
                Assert.True(place.Said("Anmeldung für Benutzer 'anna' ist fehlgeschlagen!"));
                Assert.Equal(17u, Field<uint>(system, "UserRights"));
            }
        }

        [Fact]
        public void AChangedPasswordIsTheOneTheNextLoginTakes()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                Users(place);
                Logins(place, "anna/a1");
                Assert.True(form.SetDatabase());

                place.OnDialog = dialog =>
                {
                    // A wrong old password must leave the stored password unchanged.
                    Type(dialog, "txtKennwortAlt", "falsch");
                    Type(dialog, "txtKennwortNeu", "n3");
                    Type(dialog, "txtKennwortNeu2", "n3");
                    Click(dialog, "btn_OK_Click");
                };
                Click(form, "kennwortÄndernToolStripMenuItem_Click");
                Assert.True(place.Said("Das alte Kennwort für Benutzer 'anna' ist nicht richtig!"));
                Assert.Equal("a1", place.Scalar("SELECT Pwd FROM PM_Benutzer WHERE UserName = 'anna'"));

                place.OnDialog = dialog =>
                {
                    Type(dialog, "txtKennwortAlt", "a1");
                    Type(dialog, "txtKennwortNeu", "n3");
                    // Differing new passwords are refused first; retyping the second one to match
                    // lets the next OK change the password within the same dialog.
                    Type(dialog, "txtKennwortNeu2", "n4");
                    Click(dialog, "btn_OK_Click");
                    Type(dialog, "txtKennwortNeu2", "n3");
                    Click(dialog, "btn_OK_Click");
                };
                Click(form, "kennwortÄndernToolStripMenuItem_Click");
                Assert.True(place.Said("Die beiden neuen Kennwörter stimmen nicht überein!"));
                Assert.True(place.Said("Das Kennwort wurde geändert."));

                place.Messages.Clear();
                // The old password must now fail and the new one succeed.
                Logins(place, "anna/a1", "anna/n3");
                Assert.True(form.SetDatabase());
                Assert.True(place.Said("Anmeldung für Benutzer 'anna' ist fehlgeschlagen!"));
                Assert.Equal(17u, Field<uint>(form, "UserRights"));
            }
        }
    }
}
