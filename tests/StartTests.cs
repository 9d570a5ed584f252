/*
 * Checks the window right after it opens and its unlock step: creating the Window alone must list
 * the load checks and keep the install button and advanced menu hidden behind Unlock, and a wrong
 * password must leave it that way.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Webtid_Install.Tests
{
    /// <summary>J1 start and J2 unlock.</summary>
    public class StartTests
    {
        /// <summary>
        /// A new instance per test resets the host, so every window starts from the same state.
        /// </summary>
        public StartTests() { Host.Reset(); }

        [Fact]
        public void Start_ListsTheLoadChecksAndKeepsTheGuiLocked()
        {
            using (Window w = new Window())
            {
                w.Has(".NET Version | 4.8 (4.8.03761) | OK");
                w.Has("IIS version | 10.0 | ");
                w.Has("OS Base version | Windows Server 2019 | ");
                w.Has("Site 1 (1) | Default Web Site, http *:80:, Pool: DefaultAppPool | ");
                Assert.True(w.Field<Button>("btnUnlock").Visible);
                Assert.False(w.Field<Button>("btnInstallAll").Visible);
                Assert.False(w.Field<ToolStripMenuItem>("avanceradeFunktionerToolStripMenuItem").Visible);
            }
        }

        [Fact]
        public void Unlock_RefusesAWrongPassword()
        {
            using (Window w = new Window())
            {
                // Two dialogs are answered in order: the password prompt gets a wrong password and
                // OK, then the error message is closed with OK.
                var seen = Dialogs.Answer(() => w.Call("btnUnlock_Click"),
                    Dialogs.Fill("tbPw", "fel-lösenord", "OK"), Dialogs.Click("OK"));
                Assert.Equal(2, seen.Count);
                Assert.StartsWith("Felaktigt lösenord", seen[1]);
                Assert.True(w.Field<Button>("btnUnlock").Visible);
                Assert.False(w.Field<Button>("btnInstallAll").Visible);
                // The private counter shows that exactly one failed attempt was counted.
                Assert.Equal(1, w.Field<int>("_nPwCtrl"));
            }
        }
    }
}
