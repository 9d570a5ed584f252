/*
 * Tests the connection string dialog opened by btnODBC_Reg_Click and the main window's company
 * menu, then reads back what reached HKEY_CURRENT_CONFIG, the current company and the window's
 * log. Each test builds a Window and calls a handler by name. Dialogs.Answer gets a callback that
 * fills the form, followed by handlers for the dialogs that come after it in the order they
 * appear. The registry values read afterwards show which writes took place: a value that still
 * equals its preset proves that nothing was saved.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>J10 Anslutningssträngar (ConnStrFm), J9 the company combo and J16 a new company.</summary>
    public class ConnStrTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Host.Reset runs before each one and no
        /// test sees another's state.
        /// </summary>
        public ConnStrTests() { Host.Reset(); }

        /// <summary>
        /// Used both as the main and the resource string, so one value checks both registry
        /// entries.
        /// </summary>
        const string Pg = "DRIVER=PostgreSQL Unicode;SERVER=127.0.0.1;PORT=5432;DATABASE=webtid;UID=webtid;PWD=webtid";
        /// <summary>
        /// Only a prefix: the tests append the database file name, so the expected text can be
        /// rebuilt after a driver switch.
        /// </summary>
        const string Acc32 = "DRIVER={Microsoft Access Driver (*.mdb)};DBQ=C:\\ByggData\\";
        /// <summary>
        /// Registry.GetValue and SetValue take the full key name, so every key below is built from
        /// this root prefix.
        /// </summary>
        const string Cc = @"HKEY_CURRENT_CONFIG\";

        /// <summary>
        /// Fills the fields that Save writes; the data path set here is the one the first test
        /// reads back from DATA_PATH.
        /// </summary>
        static void Fill(Form f, string odbc, string odbcRes)
        {
            Dialogs.Find(f, "tbOdbc").Text = odbc;
            Dialogs.Find(f, "tbOdbcRes").Text = odbcRes;
            Dialogs.Find(f, "tbDataPath").Text = "/tmp/data/";
        }

        [Fact]
        public void Save_WritesTheConnectionStringsAndStopsAtTheGlobalRegUrls()
        {
            using (Window w = new Window())
            {
                // The returned list holds what the later dialogs showed; seen[1] is the message
                // answered by the final OK.
                var seen = Dialogs.Answer(() => w.Call("btnODBC_Reg_Click"), f =>
                {
                    // A company name typed, then company mode turned off again: no company is made.
                    CheckBox perCompany = (CheckBox)Dialogs.Find(f, "cbCompany");
                    perCompany.Checked = true;
                    Dialogs.Find(f, "tbCompany").Text = "nytt";
                    perCompany.Checked = false;
                    ((RadioButton)Dialogs.Find(f, "rbSql")).PerformClick();
                    Fill(f, Pg, Pg);
                    Dialogs.Find(f, "tbIntern").Text = "http://webtid.lan/";
                    Dialogs.Find(f, "tbExtern").Text = "https://webtid.example/";
                    Dialogs.Click("Spara & Stäng")(f);
                }, Dialogs.Click("OK"));
                Assert.Equal(Pg, Registry.GetValue(Cc + "GARLATOR_WWW", "ODBC", ""));
                Assert.Equal(Pg, Registry.GetValue(Cc + "GARLATOR_WWW", "ODBC_RES", ""));
                Assert.Equal("/tmp/data/", Registry.GetValue(Cc + "GARLATOR_WWW", "DATA_PATH", ""));
                // The company flag stays "0" because company mode was switched off before saving,
                // even though a company name had been typed.
                Assert.Equal("0", Registry.GetValue(Cc + @"Software\BriviRa WEBTID", "Company", ""));
                Assert.Equal("", GARLATOR.BaseForm.Company);
                // Mono's OdbcConnection.GetSchema is missing: the URLs can't be written to GlobalReg.
                Assert.Contains("(DBBase.WriteGlobalReg)", seen[1]);
                // The site check's driver step for the saved string (the check itself stops earlier, at the ACL limit).
                w.Call("CheckAndLogODBCDriver", GARLATOR.DBBase.GetConnectionDriver((string)Registry.GetValue(Cc + "GARLATOR_WWW", "ODBC", "")), false);
                w.Has("Matchar drivrutin. | PostgreSQL Unicode 64 Bit | OK");
            }
        }

        [Fact]
        public void DriverType_IsDetectedAndConvertedBetweenAccess32And64()
        {
            // The 32-bit Access strings are preset so that the form opens with rb32 checked and
            // tbIntern disabled.
            Registry.SetValue(Cc + "GARLATOR_WWW", "ODBC", Acc32 + "objekt.bsm");
            Registry.SetValue(Cc + "GARLATOR_WWW", "ODBC_RES", Acc32 + "resurser.bsm");
            using (Window w = new Window())
            {
                Dialogs.Answer(() => w.Call("btnODBC_Reg_Click"), f =>
                {
                    Assert.True(((RadioButton)Dialogs.Find(f, "rb32")).Checked);
                    Assert.False(Dialogs.Find(f, "tbIntern").Enabled);
                    ((RadioButton)Dialogs.Find(f, "rb64")).PerformClick();
                    Assert.Equal("DRIVER={Microsoft Access Driver (*.mdb, *.accdb)};DBQ=C:\\ByggData\\objekt.bsm", Dialogs.Find(f, "tbOdbc").Text);
                    Assert.True(Dialogs.Find(f, "tbIntern").Enabled);
                    ((RadioButton)Dialogs.Find(f, "rb32")).PerformClick();
                    Assert.Equal(Acc32 + "resurser.bsm", Dialogs.Find(f, "tbOdbcRes").Text);
                    ((RadioButton)Dialogs.Find(f, "rbSql")).PerformClick();
                    Assert.StartsWith("DRIVER=SQL Server;", Dialogs.Find(f, "tbOdbc").Text);
                    f.Close();
                }, Dialogs.Click("Yes"));
                // The value is still the preset one after the form is closed, so switching driver
                // types without saving writes nothing.
                Assert.Equal(Acc32 + "objekt.bsm", Registry.GetValue(Cc + "GARLATOR_WWW", "ODBC", ""));
            }
        }

        [Fact]
        public void Companies_AreCopiedSelectedAndDeletedUnderTheCompanyKey()
        {
            Registry.SetValue(Cc + "GARLATOR_WWW", "ODBC", Pg);
            using (Window w = new Window())
            {
                // J16: a new company turns company mode on and fills the combo (Mono keeps key names in lower case).
                Dialogs.Answer(() => w.Call("skapaNyttFöretagEntryToolStripMenuItem_Click"), Dialogs.Fill("tbCompany", "bolag-a", "OK"));
                // Creating a company sets the company flag to "1".
                Assert.Equal("1", Registry.GetValue(Cc + @"Software\BriviRa WEBTID", "Company", ""));
                ComboBox combo = w.Field<ComboBox>("cbCompany");
                Assert.True(combo.Enabled);
                // J9: choosing it in the combo makes it the current company.
                combo.SelectedIndex = combo.FindStringExact("bolag-a");
                Assert.Equal("bolag-a", GARLATOR.BaseForm.Company);

                Dialogs.Answer(() => w.Call("btnODBC_Reg_Click"), f =>
                {
                    Fill(f, Pg, Pg);
                    Dialogs.Click("Spara")(f);
                    // The copy to bolag-b and the delete that follows act under the company key;
                    // the asserts after the form show that bolag-b is gone and bolag-a kept its
                    // saved string.
                    Dialogs.Answer(() => Dialogs.Handler(f, "kopieraTillNyttFöretagToolStripMenuItem_Click"), Dialogs.Fill("tbCompany", "bolag-b", "OK"));
                    Dialogs.Answer(() => Dialogs.Handler(f, "raderaFöretagToolStripMenuItem_Click"), Dialogs.Click("Yes"));
                    f.Close();
                }, Dialogs.Click("OK"), Dialogs.Click("Yes"));
                Assert.Equal(Pg, Registry.GetValue(Cc + @"Software\BriviRa WEBTID\bolag-a", "ODBC", ""));
                Assert.Null(Registry.CurrentConfig.OpenSubKey(@"Software\BriviRa WEBTID\bolag-b"));
                // The global value still equals its preset, so saving in company mode writes only
                // under the company key.
                Assert.Equal(Pg, Registry.GetValue(Cc + "GARLATOR_WWW", "ODBC", ""));
            }
        }

        [Fact]
        public void Menu_ExamplesFtpClipboardUrlsAndDataPath()
        {
            using (Window w = new Window())
            {
                Dialogs.Answer(() => w.Call("btnODBC_Reg_Click"), f =>
                {
                    Dialogs.Handler(f, "visaDiverseExempelToolStripMenuItem_Click");
                    Form info = Application.OpenForms.OfType<InfoFm>().Single();
                    Assert.Contains("[ Access 64-bit]", Dialogs.All(info).OfType<TextBox>().Single().Text);
                    info.Close();
                    Dialogs.Handler(f, "angeExempelFörFTPToolStripMenuItem_Click");
                    // The FTP example replaces the data path, and the clipboard item below copies
                    // text that contains it.
                    Assert.Equal("ftp://XXX.XXX.XXX.XXX/", Dialogs.Find(f, "tbDataPath").Text);
                    Dialogs.Handler(f, "kopieraTillKlippbordetToolStripMenuItem_Click");
                    Assert.Contains("ftp://XXX.XXX.XXX.XXX/", Clipboard.GetText());
                    Dialogs.Find(f, "tbIntern").Text = "webtid.lan";
                    Dialogs.Handler(f, "tbIntern_Leave");
                    // Leaving the field turns a bare host name into a full http URL that ends in a
                    // slash.
                    Assert.Equal("http://webtid.lan/", Dialogs.Find(f, "tbIntern").Text);
                    // Choosing the data folder stops at its rights: Mono has no Windows ACLs.
                    var inner = Dialogs.Answer(() => Dialogs.Handler(f, "btnDataPath_Click"), Dialogs.Click("OK"), Dialogs.Click("Yes"), Dialogs.Click("OK"));
                    Assert.StartsWith("Välj DataPath: Fel (ConnStrFm.btnDataPath_Click): (InstallFm.SetPathToByggData_Base)", inner.Last());
                    f.Close();
                }, Dialogs.Click("Yes"));
            }
        }
    }
}
