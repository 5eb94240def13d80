/*
 * Drives the Protection Server setup window in-process through its buttons. A subclass records
 * every message box and answers it with a preset DialogResult, so nothing is shown on screen. Each
 * test gets a fresh form and starts with the install folder beside the SetupForm assembly removed.
 * After each show or click, Application.DoEvents pumps the message loop so the form's handlers
 * have run before the asserts. Buttons are picked by their order among the form's own controls:
 * back, next or finish, then cancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalbeTo.ProtectionServer;
using Xunit;

namespace DalbeTo.Tests
{
    public class ProtectionServerTests : IDisposable
    {
        /// <summary>
        /// The setup window with its message boxes answered here instead of on screen.
        /// </summary>
        private class AnsweredSetupForm : SetupForm
        {
            /// <summary>
            /// Message texts in the order the form raised them. Tests index into this list, so a
            /// message raised earlier in a flow (such as the one raised on opening) shifts the
            /// later indexes.
            /// </summary>
            internal readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Yes lets confirmations go through. The cancel test sets No to keep the window open.
            /// </summary>
            internal DialogResult Answer = DialogResult.Yes;

            internal AnsweredSetupForm() : base(false) { }

            protected override DialogResult ShowMessage(string text, MessageBoxButtons buttons)
            {
                Messages.Add(text);
                return Answer;
            }
        }

        private static readonly string Folder = Path.GetDirectoryName(typeof(SetupForm).Assembly.Location);
        private static readonly string InstallFolder = Path.Combine(Folder, "ProtectionServer");
        private readonly AnsweredSetupForm m_Form;

        public ProtectionServerTests()
        {
            // The error test leaves a file at the install folder's path. That file has to be
            // deleted separately, because Directory.Exists is false for a file, and the folder
            // check below would not catch it.
            if (File.Exists(InstallFolder))
            {
                File.Delete(InstallFolder);
            }
            if (Directory.Exists(InstallFolder))
            {
                Directory.Delete(InstallFolder, true);
            }
            m_Form = new AnsweredSetupForm();
        }

        public void Dispose()
        {
            m_Form.Dispose();
        }

        private void Open()
        {
            // Pumping once after Show lets the form's opening checks, such as the one for an older
            // server, run and record their messages before the test asserts.
            m_Form.Show();
            Application.DoEvents();
        }

        private Button Button(int index)
        {
            // Only Button controls placed directly on the form count, in Controls order. Buttons
            // inside panels are not seen, so index 0 is back, 1 is next or finish, 2 is cancel.
            return m_Form.Controls.OfType<Button>().ElementAt(index);
        }

        private void Next()
        {
            Button(1).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void Next_InstallsTheServerAndFinishOpensTheLicenceManager()
        {
            Open();
            Assert.Equal("GeneXus Protection Server（DONGLE なし）セットアップ -  ナビゲイターソフトウェアライセンスキーインストーラー", m_Form.Text);
            Assert.Equal(new[] { "<< 戻る(&B)", "次へ(&N) >>", "キャンセル" }, m_Form.Controls.OfType<Button>().Select(b => b.Text));
            Assert.False(Button(0).Enabled);

            // The first Next installs: the test expects no message and the ProtectionServer.txt
            // that the installer writes into the install folder.
            Next();
            Assert.Empty(m_Form.Messages);
            Assert.True(File.Exists(Path.Combine(InstallFolder, "ProtectionServer.txt")));
            Assert.Equal("完了(&F)", Button(1).Text);
            Assert.False(Button(0).Enabled);
            CheckBox openManager = m_Form.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<CheckBox>()).Single();
            Assert.True(openManager.Visible && openManager.Checked);
            Assert.Equal("ライセンスマネージャーでライセンスキー登録を実行する(&L)", openManager.Text);

            // With the button now reading finish and the check box ticked, a second click must
            // close or hide the form without raising any message.
            Next();
            Assert.Empty(m_Form.Messages);
            Assert.True(m_Form.IsDisposed || !m_Form.Visible);
        }

        [Fact]
        public void ErrorMessages_ForAnOldServerAMissingInstallerAndAFailedInstall()
        {
            // A server file that already exists when the form opens gives exactly one message,
            // about an older server. The folder is removed afterwards so the next steps start with
            // nothing installed.
            Directory.CreateDirectory(InstallFolder);
            File.WriteAllText(Path.Combine(InstallFolder, "ProtectionServer.txt"), "old");
            Open();
            Assert.StartsWith("旧バージョンの GeneXus Protection Server", Assert.Single(m_Form.Messages));
            Directory.Delete(InstallFolder, true);

            string installer = Path.Combine(Folder, "ProtectionServerSetup.exe");
            // With the installer renamed, starting it fails. The finally block puts the file back
            // even if Next throws, so other tests still find it. The failure is Messages[1]
            // because Messages[0] is the old-server message.
            File.Move(installer, installer + ".away");
            try
            {
                Next();
            }
            finally
            {
                File.Move(installer + ".away", installer);
            }
            Assert.StartsWith("インストール中にエラーが発生しました : ", m_Form.Messages[1]);
            Assert.Equal("次へ(&N) >>", Button(1).Text);

            // A file at the folder's path makes the install produce no server file. The form then
            // reports that nothing is installed (Messages[2]) and keeps its Next caption.
            File.WriteAllText(InstallFolder, "a file where the install folder should be");
            Next();
            Assert.Equal("GeneXus Protection Server はインストールされていません。", m_Form.Messages[2]);
            Assert.Equal("次へ(&N) >>", Button(1).Text);
        }

        [Fact]
        public void Start_IgnoresACultureTagThatNamesNoCulture()
        {
            // The entry point runs its own message loop. Once that loop goes idle, this handler
            // disposes every open SetupForm so Invoke can return. ToList copies the forms first
            // because disposing one removes it from OpenForms while the loop is running.
            EventHandler closeWindow = delegate
            {
                foreach (SetupForm form in Application.OpenForms.OfType<SetupForm>().ToList())
                {
                    form.Dispose();
                }
            };
            Application.Idle += closeWindow;
            try
            {
                // The test passes if the entry point returns without throwing when given a culture
                // tag that names no culture.
                typeof(SetupForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "loc:zz-ZZ" } });
            }
            finally
            {
                Application.Idle -= closeWindow;
            }
        }

        [Fact]
        public void Cancel_ClosesOnlyWhenConfirmed()
        {
            Open();
            // Answering No to the cancel confirmation leaves the window visible after one message.
            // Answering Yes on the second click closes it, which makes two messages in all.
            m_Form.Answer = DialogResult.No;
            Button(2).PerformClick();
            Assert.Equal("ソフトウェアライセンスキーインストーラーを終了してよろしいですか？", Assert.Single(m_Form.Messages));
            Assert.True(m_Form.Visible);

            m_Form.Answer = DialogResult.Yes;
            Button(2).PerformClick();
            Assert.Equal(2, m_Form.Messages.Count);
            Assert.True(m_Form.IsDisposed || !m_Form.Visible);
        }
    }
}
