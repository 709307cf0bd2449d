/*
 * These xUnit tests drive the setup wizard's pages and main form directly, with no user input.
 * They write a setup XML file, set check boxes and text boxes found by control name, click
 * buttons, and then check the shared UISettings and the page texts. One UISettings object is
 * passed to each page, and the tests read it back to see what each page wrote into it. A page's
 * Skip and CheckValid results tell the wizard whether that page shows and whether it may move on.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TaltaVik.Infrastructure;
using Xunit;

namespace TaltaVik.Tests
{
    public class WizardPageTests
    {
        private static string Profile(string name, string version, string file)
        {
            return $"<{name}><version>{version}</version><file>{file}</file><url>http://127.0.0.1:1/{name} </url>"
                + $"<script_file>{name}.zip</script_file><script_url>http://127.0.0.1:1/s</script_url>"
                + $"<sql_file>{name}.exe</sql_file><sql_url>http://127.0.0.1:1/q</sql_url>"
                + $"<aps_file>{name}-aps.zip</aps_file><aps_url>http://127.0.0.1:1/a</aps_url></{name}>";
        }

        [Fact]
        public void TheProfileNamedByTheFirstArgumentSetsTheDownloadsAndTheStartPageVersion()
        {
            // Both profiles go into one file. Only the argument, and not their order in the file,
            // can make the second profile win.
            Stand.EnterNewFolder();
            File.WriteAllText(AppConstants.SetupXml, "<data>" + Profile("default", "1.0", "one.zip") + Profile("second", "2.5", "two.zip") + "</data>");

            SetParamsFromXml.ReadXml(new[] { "/second" });

            Assert.Equal("two.zip", AppConstants.PBSInstallFile);
            Assert.Equal("http://127.0.0.1:1/second/two.zip", AppConstants.PBSUrlAddress);
            Assert.Equal("http://127.0.0.1:1/s/second.zip", AppConstants.DBScriptUrlAddress);
            Assert.Equal("http://127.0.0.1:1/q/second.exe", AppConstants.SQLUrlAddress);
            Assert.Equal("http://127.0.0.1:1/a/second-aps.zip", AppConstants.APSUrlAddress);
            // The page is built after ReadXml, so its description label should show version 2.5 in
            // place of the "@ver" placeholder.
            var page = new StartPage(new UISettings());
            Assert.Contains("2.5", Stand.Find<Label>(page, "descriptionLabel").Text);
            Assert.DoesNotContain("@ver", Stand.Find<Label>(page, "descriptionLabel").Text);
        }

        [Fact]
        public void AtLeastOneChoiceAndTheTwoSqlServerChoicesExcludeEachOther()
        {
            var settings = new UISettings();
            var page = new QuestionSetupPage(settings);
            // With nothing checked, the options page must refuse to move on.
            Assert.False(page.CheckValid());

            Stand.Find<CheckBox>(page, "newSQLCheckBox").Checked = true;
            Assert.True(settings.SQLNewSetup);
            // Checking the second SQL Server box must clear the first box and its setting, so the
            // two choices never hold together.
            Stand.Find<CheckBox>(page, "newInstanceSQLCheckBox").Checked = true;

            Assert.True(settings.SQLExist);
            Assert.False(settings.SQLNewSetup);
            Assert.False(Stand.Find<CheckBox>(page, "newSQLCheckBox").Checked);
            Assert.True(page.CheckValid());
        }

        [Fact]
        public void FolderPageShowsForTheApplicationAndAnExistingInstallationMeansUpdate()
        {
            // An empty folder keeps CheckValid false until a folder is typed. Skip stays true
            // while PBS is false.
            var settings = new UISettings { PBSFolder = "" };
            var page = new PBSPage(settings);
            Assert.True(page.Skip());
            settings.PBS = true;
            Assert.False(page.Skip());
            Assert.False(page.CheckValid());

            var folder = Stand.EnterNewFolder();
            Stand.Find<TextBox>(page, "folderTextBox").Text = folder;
            Assert.True(page.CheckValid());
            Assert.Equal(folder, settings.PBSFolder);
            Assert.True(settings.PBS);
            Assert.False(settings.PBSUpdate);

            // A PBS subfolder holding the application file turns the choice into an update.
            // PBSUpdate becomes true and PBS false, and the page still shows.
            Directory.CreateDirectory(Path.Combine(folder, "PBS"));
            File.WriteAllText(Path.Combine(folder, "PBS", AppConstants.PBSApplicationFilename), "");
            Assert.True(page.CheckValid());
            Assert.True(settings.PBSUpdate);
            Assert.False(settings.PBS);
            Assert.False(page.Skip());
        }

        [Fact]
        public void WizardStaysWithoutAChoiceAndGoingBackFromAnUpdateShowsTheUpdate()
        {
            var folder = Stand.EnterNewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "PBS"));
            File.WriteAllText(Path.Combine(folder, "PBS", AppConstants.PBSApplicationFilename), "");
            // The whole form runs here, with an existing installation already on disk in the
            // folder.
            using var form = new Form1();
            form.Show();
            var next = Stand.Find<Button>(form, "nextButton");
            // The current page is taken to be the first control inside panel1.
            Control Page() => Stand.Find<Panel>(form, "panel1").Controls[0];

            // Two Next clicks move past the opening pages to the options page.
            next.PerformClick();
            next.PerformClick();
            Assert.IsType<QuestionSetupPage>(Page());
            Stand.Find<CheckBox>(form, "pbsCheckBox").Checked = true;
            next.PerformClick();
            Stand.Find<TextBox>(form, "folderTextBox").Text = folder;
            next.PerformClick();
            Assert.IsType<ExecuteSetupPage>(Page());
            // Two Back clicks return to the options page. Its check box should then show the
            // update text, and the new-SQL box should be disabled.
            Stand.Find<Button>(form, "backButton").PerformClick();
            Stand.Find<Button>(form, "backButton").PerformClick();

            Assert.Equal("Επανενημέρωση εφαρμογής ES1 Accounting Suite", Stand.Find<CheckBox>(form, "pbsCheckBox").Text);
            Assert.False(Stand.Find<CheckBox>(form, "newSQLCheckBox").Enabled);
        }

        [Fact]
        public void AnUpdateFromTheFolderPageKeepsItsUpdateWhenTheOptionsPageShowsUnchecked()
        {
            var settings = new UISettings { PBSUpdate = true };
            var page = new QuestionSetupPage(settings);

            // Hiding and showing the page again must not reset an update that the folder page set.
            page.Hide();
            page.Show();

            Assert.True(settings.PBSUpdate);
            Assert.Equal("Επανενημέρωση εφαρμογής ES1 Accounting Suite", Stand.Find<CheckBox>(page, "pbsCheckBox").Text);
        }

        [Fact]
        public void ServerPageShowsForAnExistingServerAndItsValuesReachTheConnectionString()
        {
            var settings = new UISettings();
            var page = new NewInstanceSQL(settings);
            // The server page shows only once SQLExist is true.
            Assert.True(page.Skip());
            settings.SQLExist = true;
            Assert.False(page.Skip());

            Stand.Find<TextBox>(page, "userTextBox").Text = "sa";
            // A user name alone is not enough; server and password are also needed.
            Assert.False(page.CheckValid());
            Stand.Find<TextBox>(page, "serverTextBox").Text = "db.local,1433";
            Stand.Find<TextBox>(page, "passwordTextBox").Text = "p@ss";
            Assert.True(page.CheckValid());

            // Parsing the string back checks that each typed value arrives in its own field, with
            // master as the catalog.
            var connection = new System.Data.SqlClient.SqlConnectionStringBuilder(settings.GetConnectionString());
            Assert.Equal("db.local,1433", connection.DataSource);
            Assert.Equal("sa", connection.UserID);
            Assert.Equal("p@ss", connection.Password);
            Assert.Equal("master", connection.InitialCatalog);
        }

        [Fact]
        public void ProgressPageLogsEachMessageWithItsJob()
        {
            var page = new ExecuteSetupPage(new UISettings());
            // Messages and errors both log as "[job]  message" on their own line. The Replace
            // makes RichTextBox's bare "\n" line ends match Environment.NewLine.
            page.Notify("Εφαρμογή", "Έναρξη λήψης εφαρμογής");
            page.NotifyError("Database", "Σφάλμα");
            Assert.Equal("[Εφαρμογή]  Έναρξη λήψης εφαρμογής" + Environment.NewLine + "[Database]  Σφάλμα" + Environment.NewLine,
                Stand.Find<RichTextBox>(page, "richTextBox1").Text.Replace("\n", Environment.NewLine));
        }

        [Fact]
        public void FinishPageShowsTheCollectedErrorOrItsEndText()
        {
            var settings = new UISettings();
            var page = new FinishPage(settings);
            // With Errors unset the page shows its end text. Once Errors is set, the text starts
            // with the stop message and ends with the collected error.
            page.DisplaySettingsMessage();
            Assert.Equal("Τέλος εγκατάστασης.", Stand.Find<Label>(page, "descriptionLabel").Text);

            settings.Errors = "Η βάση Ixmerix υπάρχει ήδη.";
            page.DisplaySettingsMessage();
            Assert.StartsWith("Η εγκατάσταση διακόπηκε...", Stand.Find<Label>(page, "descriptionLabel").Text);
            Assert.EndsWith("Η βάση Ixmerix υπάρχει ήδη.", Stand.Find<Label>(page, "descriptionLabel").Text);
        }
    }
}
