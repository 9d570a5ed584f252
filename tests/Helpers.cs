using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Webtid_Install.Tests
{
    /// <summary>The stand-in host that stubs/host.sh prepared, put back as a fresh server before each test.</summary>
    static class Host
    {
        public static string Folder { get { return Environment.GetEnvironmentVariable("WEBTID_HOST"); } }
        public static string Windir { get { return Environment.GetEnvironmentVariable("windir"); } }
        public static string WwwRoot { get { return Path.Combine(Folder, "inetpub", "wwwroot"); } }
        public static string AppHostConfig { get { return Path.Combine(Windir, "system32", "inetsrv", "config", "applicationHost.config"); } }

        public static string Stubs
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(Host).Assembly.Location);
                while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
                return Path.Combine(dir, "stubs");
            }
        }

        public static void Reset()
        {
            File.Copy(Path.Combine(Stubs, "windows", "system32", "inetsrv", "config", "applicationHost.config"), AppHostConfig, true);
            if (Directory.Exists(Path.Combine(WwwRoot, "WEBTID"))) Directory.Delete(Path.Combine(WwwRoot, "WEBTID"), true);
            foreach (string log in new[] { "dism-features.txt", "programs.log", "wcf.log", "dotnet-repair.log", "www.log" })
                File.Delete(Path.Combine(Folder, log));
            Registry.CurrentConfig.DeleteSubKeyTree("Software", false);
            Registry.CurrentConfig.DeleteSubKeyTree("GARLATOR_WWW", false);
            GARLATOR.BaseForm.Company = "";
        }

        /// <summary>A WEBTID site as an earlier install left it: pool, site on port 8080 and an older WEBTID in wwwroot\WEBTID.</summary>
        public static string AddWebtidSite(string strMinor = "20")
        {
            string path = Path.Combine(WwwRoot, "WEBTID");
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, "Settings_garlator_321_1.aspx"), "");
            File.Copy(Path.Combine(Stubs, "www", "site", "web.config"), Path.Combine(path, "web.config"), true);
            File.WriteAllText(Path.Combine(path, "webtid_curver.txt"), "major_version=3\nminor_version=" + strMinor + "\nrevision=a\nstatus=\n");
            using (Microsoft.Web.Administration.ServerManager sm = new Microsoft.Web.Administration.ServerManager())
            {
                sm.ApplicationPools.Add("WEBTID").ManagedRuntimeVersion = "v4.0";
                sm.Sites.Add("WEBTID", "http", "*:8080:", path).Applications[0].ApplicationPoolName = "WEBTID";
                sm.CommitChanges();
            }
            return path;
        }

        /// <summary>The download server's requests that came in over plain HTTP (port 80).</summary>
        public static string[] PlainHttp { get { return Log("www.log").Split('\n').Where(l => l.StartsWith("80 ")).ToArray(); } }

        public static string Log(string name)
        {
            string path = Path.Combine(Folder, name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }
    }

    /// <summary>The program's main window, shown as the program shows it, with its handlers and result list.</summary>
    sealed class Window : IDisposable
    {
        public readonly InstallFm Form;

        public Window(string strPw = "")
        {
            Form = new InstallFm(strPw);
            Form.Show();
            Application.DoEvents();
        }

        public object Call(string method, params object[] args)
        {
            MethodInfo mi = typeof(InstallFm).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && (m.GetParameters().Length == args.Length || (args.Length == 0 && m.GetParameters().Length == 2 && m.GetParameters()[1].ParameterType == typeof(EventArgs))));
            if (args.Length == 0 && mi.GetParameters().Length == 2) args = new object[] { Form, EventArgs.Empty };
            try { return mi.Invoke(mi.IsStatic ? null : Form, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public T Field<T>(string name)
        {
            FieldInfo fi = typeof(InstallFm).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)fi.GetValue(fi.IsStatic ? null : Form);
        }

        /// <summary>Each row of the result list as "Component | Note | Icon".</summary>
        public List<string> Rows
        {
            get
            {
                return Field<ListView>("listViewResult").Items.Cast<ListViewItem>()
                    .Select(i => i.Text + " | " + i.SubItems[1].Text + " | " + i.ImageKey).ToList();
            }
        }

        public string Text { get { return string.Join("\n", Rows); } }

        /// <summary>Asserts that the result list holds this row, showing the whole list when not.</summary>
        public void Has(string row)
        {
            Assert.True(Rows.Contains(row), row + "\n--- listan ---\n" + Text);
        }

        /// <summary>Closes and disposes every form of the test here, so none is left to a finalizer.</summary>
        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Concat(Dialogs.Opened).Distinct().ToList()) { f.Close(); f.Dispose(); }
            Dialogs.Opened.Clear();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>
    /// Answers the dialogs and message boxes a job opens: each answer in turn goes to the next
    /// form that opens (a download closes by itself); one that finds no answer left is cancelled. Returns the caption and text of each.
    /// </summary>
    static class Dialogs
    {
        public static readonly List<Form> Opened = new List<Form>();
        private static int s_depth = 0;

        public static List<string> Answer(Action job, params Action<Form>[] answers)
        {
            // Only the innermost Answer (one called from within an answer) takes new forms.
            int depth = ++s_depth;
            List<string> seen = new List<string>();
            HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                if (depth != s_depth) return;
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible && !known.Contains(o) && !Opened.Contains(o));
                if (f == null) return;
                known.Add(f);
                Opened.Add(f);
                seen.Add(f.Text + ": " + MessageText(f));
                if (f is DownloadFm) return; // closes itself when the download is done
                // Answered from the message loop, not inside the tick, so that a dialog the answer
                // opens gets its own answer.
                Action<Form> answer = next < answers.Length ? answers[next++] : Click("Cancel", "No", "OK");
                f.BeginInvoke((Action)(() =>
                {
                    try { answer(f); }
                    catch (Exception ex)
                    {
                        seen.Add("Svaret misslyckades: " + ex.Message);
                        f.Close();
                    }
                }));
            };
            timer.Start();
            try { job(); }
            finally { timer.Stop(); timer.Dispose(); s_depth--; }
            return seen;
        }

        public static string MessageText(Form f)
        {
            FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return fi == null ? "" : (string)fi.GetValue(f);
        }

        /// <summary>Clicks the first button whose text is one of these.</summary>
        public static Action<Form> Click(params string[] texts)
        {
            return f =>
            {
                List<Button> buttons = All(f).OfType<Button>().ToList();
                foreach (string text in texts)
                {
                    Button b = buttons.FirstOrDefault(x => x.Text.Replace("&&", "\0").Replace("&", "").Replace("\0", "&") == text);
                    if (b != null) { b.PerformClick(); return; }
                }
                throw new InvalidOperationException("Ingen knapp " + string.Join("/", texts) + " i " + f.Text);
            };
        }

        /// <summary>Sets a control's text, then clicks a button.</summary>
        public static Action<Form> Fill(string control, string text, params string[] buttons)
        {
            return f =>
            {
                Find(f, control).Text = text;
                Click(buttons)(f);
            };
        }

        /// <summary>Types a file name into an open or save file dialog and accepts it.</summary>
        public static Action<Form> FileName(string path)
        {
            return f =>
            {
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Click("Open", "Save")(f);
            };
        }

        /// <summary>Runs one of the dialog's own handlers, as its menu item or button would.</summary>
        public static void Handler(Form f, string method)
        {
            f.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { f, EventArgs.Empty });
        }

        public static Control Find(Form f, string name)
        {
            return All(f).First(c => c.Name == name);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c)) yield return child;
            }
        }
    }
}
