/*
 * A subclass calls InitBase to supply the source, target, title and progress controls, then
 * BaseLoad starts an asynchronous download through garlatorVersion.DownloadFileAsync, passing
 * ProgressChanged and Completed as callbacks and getting the WebClient back through an out
 * parameter. Progress events drive the progress bar and the optional info label, and either
 * Completed or a failed start closes the form. The caller reads the outcome afterwards from
 * DialogResult together with the public _strError. BaseFormClosing cancels and disposes the client
 * when the dialog ends with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;


namespace GARLATOR
{
    public class DownLoadBase : Form
    {
        // members
        protected string _strSource = "";
        protected string _strTarget = "";
        private string _strTitle = "";

        /// <summary>
        /// Stays empty unless one of three things sets it: a failed start, an exception in
        /// BaseLoad, or an error reported to Completed.
        /// </summary>
        public string _strError = "";
        private ProgressBar pbDownload = null;
        private Label _labelInfo = null;
        private WebClient webClient = null;

        public DownLoadBase()
        {
        }

        /// <summary>
        /// The title replaces the form caption only when it is non-empty; this overload leaves
        /// _labelInfo untouched, so while it is null SetLabelInfo does nothing.
        /// </summary>
        protected void InitBase(string strSource, string strTarget, string strTitle, ProgressBar pb)
        {
            _strSource = strSource;
            _strTarget = strTarget;
            _strTitle = strTitle;
            if (StringExt.IsNotEmpty(_strTitle)) this.Text = _strTitle;

            pbDownload = pb;
        }

        protected void InitBase(string strSource, string strTarget, string strTitle, ProgressBar pb, Label labelInfo)
        {
            _strSource = strSource;
            _strTarget = strTarget;
            _strTitle = strTitle;
            if (StringExt.IsNotEmpty(_strTitle)) this.Text = _strTitle;

            pbDownload = pb;
            _labelInfo = labelInfo;
        }



        /// <summary>
        /// If the download does not start, or an exception is thrown, the form closes at once with
        /// Cancel and the message is kept in _strError for the caller.
        /// </summary>
        protected void BaseLoad(Object sender, EventArgs e)
        {
            // start...................
            try
            {
                string strErrMsg;
                bool bStarted = garlatorVersion.DownloadFileAsync(_strSource, _strTarget,
                                out strErrMsg, new AsyncCompletedEventHandler(Completed),
                                new DownloadProgressChangedEventHandler(ProgressChanged), out webClient);
                if (!bStarted)
                {
                    // Things didn't happen as they were meant to happen
                    // so exit in the right way
                    if (webClient != null) webClient.Dispose();
                    _strError = strErrMsg;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                _strError = ex.Message;
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// When the dialog is cancelled, the download is cancelled and the client disposed; the
        /// cancelled download's Completed then leaves the closed form alone. During a Windows
        /// shutdown nothing is done, so shutdown is not held up.
        /// </summary>
        protected void BaseFormClosing(Object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown) return;

            // Completed sets OK before it calls Close, so a download that finishes never takes
            // this branch.
            if (DialogResult == DialogResult.Cancel)
            {
                // Should only happen if aborted
                if (webClient != null)
                {
                    webClient.CancelAsync();
                    webClient.Dispose();
                }
            }
        }

        protected void SetLabelInfo(string str)
        {
            if (_labelInfo != null) _labelInfo.Text = str;
        }
        protected void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (sender == null || e == null) return;
            // ProgressPercentage runs from 0 to 100, matching the bar's default range; pbDownload
            // must have been supplied through InitBase before the first progress event arrives.
            pbDownload.Value = e.ProgressPercentage;
            SetLabelInfo("Laddar ner: " + _strTarget + " (" + e.ProgressPercentage.ToString() + " %)");
        }

        protected void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled) return; // the dialog was cancelled and is closed
            pbDownload.Value = 100;
            SetLabelInfo("Laddar ner: " + _strTarget + " (" + pbDownload.Value.ToString() + " %)");

            // The result is OK even when the download ended with an error, so callers must check
            // _strError as well as DialogResult.
            DialogResult = DialogResult.OK;
            if (e.Error != null) _strError = e.Error.Message;

            Close();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DownLoadBase
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "DownLoadBase";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DownLoadBase_FormClosed);
            this.ResumeLayout(false);

        }

        private void DownLoadBase_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {

        }

    }
}
