/*
 * A two-page Windows Forms wizard that runs an external installer and, once the server file
 * exists, may start the licence manager. The Next button drives it. On the welcome page it runs
 * the installer, waits for it, and switches to the success page only if the server file is then
 * present. On the success page it calls Finish. m_Finished is the one flag that lets the window
 * close without the cancel confirmation, and it is set only by Finish, just before Close.
 */
namespace DalbeTo.ProtectionServer
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// The setup wizard: the welcome page installs the Protection Server through its installer,
    /// the success page may open the licence manager. All text comes from Messagesja_JP; the
    /// installer, the server file and the licence manager are named by app.config, relative to
    /// the program's folder.
    /// </summary>
    public class SetupForm : Form
    {
        /// <summary>
        /// Used only to choose the licence manager's command-line argument.
        /// </summary>
        private readonly bool m_AllowReadOnly;
        private readonly Panel m_WelcomePage;
        private readonly Panel m_SuccessPage;
        private readonly CheckBox m_OpenLicenceManager;
        private readonly Button m_NextButton;
        private bool m_Finished;

        public SetupForm(bool allowReadOnly)
        {
            m_AllowReadOnly = allowReadOnly;

            Text = Messagesja_JP.PSSetup_Title;
            ClientSize = new Size(600, 400);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            m_WelcomePage = NewPage(Messagesja_JP.PSSetup_Welcome_Title, Messagesja_JP.PSSetup_Welcome_Description);
            // Placed at y 240, below the description label, which spans y 60 to 230.
            m_WelcomePage.Controls.Add(new Label { Text = Messagesja_JP.PSSetup_Welcome_Warning, ForeColor = Color.DarkRed, Location = new Point(20, 240), Size = new Size(560, 90) });

            m_SuccessPage = NewPage(Messagesja_JP.PSSetup_Success_Title, Messagesja_JP.PSSetup_Success_Description);
            m_OpenLicenceManager = new CheckBox { Text = Mnemonic(Messagesja_JP.PSSetup_Success_CheckBoxOpenLicenceManager), Checked = true, Location = new Point(20, 240), Size = new Size(560, 24) };
            m_SuccessPage.Controls.Add(m_OpenLicenceManager);
            // Both pages cover the same area, (0,0) to (600,340), so only their Visible flags
            // decide which one is seen.
            m_SuccessPage.Visible = false;

            // The Back button is never enabled and is not kept.
            NewButton(Messagesja_JP.Generic_Wizzard_ButtonBack, 270).Enabled = false;
            m_NextButton = NewButton(Messagesja_JP.Generic_Wizzard_ButtonNext, 380);
            m_NextButton.Click += OnNext;
            // Close goes through OnFormClosing, so Cancel asks for confirmation too.
            NewButton(Messagesja_JP.Generic_ButtonCancel, 490).Click += delegate { Close(); };
            // Enter presses Next.
            AcceptButton = m_NextButton;
        }

        private Panel NewPage(string title, string description)
        {
            Panel page = new Panel { Location = new Point(0, 0), Size = new Size(600, 340) };
            page.Controls.Add(new Label { Text = title, Font = new Font(Font.FontFamily, 12, FontStyle.Bold), Location = new Point(20, 20), Size = new Size(560, 30) });
            page.Controls.Add(new Label { Text = description, Location = new Point(20, 60), Size = new Size(560, 170) });
            Controls.Add(page);
            return page;
        }

        private Button NewButton(string text, int left)
        {
            // Buttons sit at y 355, below the 340-high pages. Their lefts of 270, 380 and 490
            // leave 10 px gaps, and the last ends at 590.
            Button button = new Button { Text = Mnemonic(text), Location = new Point(left, 355), Size = new Size(100, 30) };
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The resource marks a caption's access key as "&lt;u&gt;X&lt;/u&gt;"; a control marks it "&amp;X".
        /// </summary>
        private static string Mnemonic(string text)
        {
            // Only a single character between the tags is matched; for example "<u>N</u>ext"
            // becomes "&Next". Text without the tags passes unchanged.
            return Regex.Replace(text, "<u>(.)</u>", "&$1");
        }

        private static string SettingPath(string key)
        {
            string program = typeof(SetupForm).Assembly.Location;
            // A key missing from appSettings makes Settings[key] null, so reading Value throws. If
            // the configured path is absolute, Path.Combine returns it as it is.
            string relative = ConfigurationManager.OpenExeConfiguration(program).AppSettings.Settings[key].Value;
            return Path.Combine(Path.GetDirectoryName(program), relative);
        }

        private static string ServerFile
        {
            // Read from the configuration on every access.
            get { return SettingPath("ProtectionServerFile"); }
        }

        /// <summary>
        /// Every message box in the wizard goes through this one virtual method.
        /// </summary>
        protected virtual DialogResult ShowMessage(string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(this, text, Text, buttons);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // This only shows a message; the wizard stays open on the welcome page.
            if (File.Exists(ServerFile))
            {
                ShowMessage(Messagesja_JP.PSSetup_ErrorMsg_GeneXusProtectionServerOldVersion, MessageBoxButtons.OK);
            }
        }

        private void OnNext(object sender, EventArgs e)
        {
            // The success page is visible only after an installation has been confirmed, so Next
            // now means Finish.
            if (m_SuccessPage.Visible)
            {
                Finish();
                return;
            }
            try
            {
                // The installer gets the server file's folder, quoted, as its argument.
                // WaitForExit blocks the form until the installer ends. Its exit code is not read;
                // success is judged only by the file check below.
                using (Process installer = Process.Start(SettingPath("ProtectionServerInstaller"), "\"" + Path.GetDirectoryName(ServerFile) + "\""))
                {
                    installer.WaitForExit();
                }
                if (!File.Exists(ServerFile))
                {
                    ShowMessage(Messagesja_JP.PSSetup_ErrorMsg_GeneXusProtectionServerNotInstalled, MessageBoxButtons.OK);
                    return;
                }
                m_WelcomePage.Visible = false;
                m_SuccessPage.Visible = true;
                m_NextButton.Text = Mnemonic(Messagesja_JP.Generic_Wizzard_ButtonFinish);
            }
            catch (Exception ex)
            {
                // Any exception here, such as a missing setting or an installer that cannot start,
                // is shown with its message, and the wizard stays on the welcome page.
                ShowMessage(string.Format(Messagesja_JP.PSSetup_ErrorMsg_ErrorDuringInstallation, ex.Message), MessageBoxButtons.OK);
            }
        }

        private void Finish()
        {
            if (m_OpenLicenceManager.Checked)
            {
                // The licence manager is started without waiting for it. The argument is
                // "allowReadOnly" or an empty string.
                Process.Start(SettingPath("LicenceManager"), m_AllowReadOnly ? "allowReadOnly" : "");
            }
            // Must be set before Close, or OnFormClosing would ask for confirmation.
            m_Finished = true;
            Close();
        }

        /// <summary>
        /// Before Finish, closing the window (Cancel or its close box) asks for confirmation.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any answer other than Yes keeps the window open. e.Cancel is set before
            // base.OnFormClosing, so FormClosing handlers see the cancellation.
            if (!m_Finished && ShowMessage(Messagesja_JP.PSSetup_Msg_ConfirmCancel, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
