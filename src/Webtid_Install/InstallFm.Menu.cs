/*
 * Menu and button handlers of the installer form. They cover unlocking by password, registering
 * MIME types, clearing the log, adding the HTTP redirect feature, setting rights on a folder and
 * getting .NET 4.8. The form's components are also disposed here. Most handlers call InstallFm
 * members and report through InsertLogItem or a message box.
 */
using System;
using GARLATOR;
using System.Windows.Forms;
using System.Diagnostics;
using System.Web.Configuration;
using System.Threading;
using Microsoft.Web.Administration;

namespace Webtid_Install {
    public partial class InstallFm : BaseForm {
        /// <summary>
        /// Each failed unlock increases _nPwCtrl. Once it exceeds 10, a warning is shown, and the
        /// UI thread is then blocked for five seconds before the form closes.
        /// </summary>
        private void btnUnlock_Click(object sender, EventArgs e) {
            PasswordFm f = new PasswordFm();
            if (f.ShowDialog() != DialogResult.OK) return;
            _strPw = f._strPw;
            if (!UnlockGUI()) {
                _nPwCtrl++;
                if (_nPwCtrl > 10) {
                    MessageBox.Show("Du har angett felaktigt lösenord många gånger. Programmet kommer därför att stängas ner fem sekunder efter att du klickar på OK.\n\nKontakta Dorvobex support för få ett lösenord.", "Fel lösenord");
                    Thread.Sleep(5000);
                    Close();
                } else MessageBox.Show("Du har angett ett felaktigt lösenord.\n\nKontakta Dorvobex support för att få ett lösenord.", "Felaktigt lösenord");
            }
        }
        /// <summary>
        /// Adds the .msg MIME type to site _strWebtidSite and returns the result of
        /// AddMimetypeToSite, or -1 if that throws. Exceptions are logged here and not rethrown.
        /// The using block disposes the ServerManager.
        /// </summary>
        private int RegisterMimeTypes() {
            int n = -1;
            try {
                using (ServerManager manager = new ServerManager()) {
                    n = IISInstall.AddMimetypeToSite(manager, _strWebtidSite, "msg", "application/vnd.ms-outlook");
                    InsertLogItem("MIME Typer är tillagda.", LI.None, ".msg");
                }
            } catch (Exception e) {
                ExceptionEx.Log("(InstallFm.RegisterMimeTypes) ".br(1) + e.Message, true, true);
            }
            return n;
        }
        private void toolStripMenuItemRegisterMimetypes_Click(object sender, EventArgs e) {
            try {
                RegisterMimeTypes();
            } catch (Exception ex) {
                MessageBox.Show("".bra(2) + ex.Message, "Registrera MIME-typer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void körWEBtidI32bitarsApplicationPoolToolStripMenuItem_Click(object sender, EventArgs e) {
            RunWEBtidAs32Bit();
        }
        private void rensaLoggenToolStripMenuItem_Click(object sender, EventArgs e) {
            listViewResult.Items.Clear();
        }
        private void läggPåTjänstenHTTPRedirectToolStripMenuItem_Click(object sender, EventArgs e) {
            ClearReportList();
            // The report list is cleared first, so that only this feature's log entries are shown.
            Install_IISFeature("IIS-HttpRedirect", false);
        }
        private void sättIISrättigheterPåMappToolStripMenuItem_Click(object sender, EventArgs e) {
            string path = "";
            // Stops when BrowseForByggDataFolder returns false.
            if (!BrowseForByggDataFolder(ref path)) return;
            SetFileSystemAccessRights(path);
        }
        private void laddaHemNETToolStripMenuItem_Click(object sender, EventArgs e) {
            // Opens the .NET 4.8 offline installer page with the system's default handler for
            // links.
            Process.Start("https://support.microsoft.com/sv-se/topic/microsoft-net-framework-4-8-offlineinstallationsprogram-f%C3%B6r-windows-9d23f658-3b97-68ab-d013-aa3c3e7495e0");
        }
        private void laddaHemNET48FrånGaldariaToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                using (SaveFileDialog dlg = new SaveFileDialog()) {
                    dlg.Title = "Ladda hem .NET 4.8 från Dorvobexs FTP";
                    dlg.FileName = "ndp48-x86-x64-allos-enu.exe";
                    // Asks before replacing an existing file at the chosen path.
                    dlg.OverwritePrompt = true;
                    if (dlg.ShowDialog() != DialogResult.OK) return;
                    // Downloads to the chosen path. The using blocks dispose both the save dialog
                    // and the download form, and any result other than OK logs the form's
                    // _strError.
                    using (DownloadFm f = new DownloadFm("https://dorvobex.se/downloads/dotNET/ndp48-x86-x64-allos-enu.exe", dlg.FileName, "Laddar hem .NET 4.8")) {
                        if (f.ShowDialog() != DialogResult.OK) {
                            InsertLogItem("Nerladdning av .NET 4.8 avbruten", LI.Error, f._strError);
                            return;
                        }
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show("".bra(2) + ex.Message, "Ladda hem .NET 4.8", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
