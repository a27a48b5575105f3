/*
 * Tests drive a voyage's JPG and CSV export, print preview, printing and e-mail through a MainForm
 * built over a workspace in a temporary folder. The constructor writes a workspace.xml with one
 * category and one voyage file, loads it with WorkspaceConfigure and builds the form's tree, and
 * Dispose removes both, so each test (xUnit builds a new instance per test) starts fresh. Modal
 * dialogs are answered by Answer objects whose Seen texts the tests assert on. SaveAs and Send
 * drive the file and mail dialogs, while Render and Count turn on-screen output into pixel counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Aga.Controls.Tree;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Email;
using Xunit;

namespace TeldeNix.Tests
{
    /// <summary>
    /// Export, print and e-mail of a workspace voyage, through the main window's File menu joins.
    /// </summary>
    public class ExportMailTests : IDisposable
    {
        /// <summary>
        /// Used as the tree text (with ".voy") and as the base name of every exported file, which
        /// is also the text SaveAs uses to find the file dialog's name box.
        /// </summary>
        private const string Voyage = "Shanghai-Singapore";
        /// <summary>
        /// The leg and its single route are both given these attributes, which is why the CSV test
        /// expects the route row to equal the leg row.
        /// </summary>
        private const string Leg = "fromId=\"CNSHA\" fromName=\"Shanghai\" fromLoc=\"31❋14'0&quot;N,121❋29'0&quot;E\" " +
            "fromEta=\"2024-01-01 08:00\" fromEtd=\"2024-01-02 08:00\" portDays=\"1.00\" toId=\"SGSIN\" toName=\"Singapore\" " +
            "toLoc=\"1❋16'0&quot;N,103❋50'0&quot;E\" toEta=\"2024-01-08 08:00\" distance=\"2200.00\" speed=\"14.00\" " +
            "weather=\"5.00\" seaDays=\"6.00\" totalDistance=\"2200.00\"";
        /// <summary>
        /// A unique folder per test instance, so repeated or parallel runs never share files; it is
        /// removed recursively in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tn-export-" + Guid.NewGuid().ToString("N"));
        private readonly SystemConfigure _conf = TestProgram.Load();
        private readonly MainForm _form;

        public ExportMailTests()
        {
            // The folder has to exist before the two files are written, and the workspace is
            // loaded before MainForm is built so the form's tree has it to show.
            Directory.CreateDirectory(_dir);
            // One category and one voyage at the root; SelectVoyage depends on exactly one of
            // each.
            File.WriteAllText(Path.Combine(_dir, "workspace.xml"),
                "<workspace text=\"Tests\"><category text=\"Asia\"/><voyage text=\"" + Voyage + ".voy\"/></workspace>");
            // The route repeats the leg's attributes and adds three coordinate pairs joined by
            // "|".
            File.WriteAllText(Path.Combine(_dir, Voyage + ".voy"), "<voyage><leg seq=\"1\" " + Leg + "><route seq=\"1\" " + Leg +
                " points=\"121.5,31.2|114,20|103.8,1.3\"/></leg></voyage>");
            WorkspaceConfigure.Instance().reloadConfigure(Path.Combine(_dir, "workspace.xml"));
            _form = new MainForm();
            _form.Workspace.SetModel();
        }

        public void Dispose()
        {
            // The form is disposed before its workspace folder is deleted.
            _form.Dispose();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Selects the root node whose Tag is, or is not, a CategoryNode; Single throws when there
        /// is not exactly one match. With category true the test selects "Asia", which the export
        /// refuses.
        /// </summary>
        private void SelectVoyage(bool category = false)
        {
            TreeViewAdv tree = _form.Workspace.Controls.OfType<TreeViewAdv>().Single();
            tree.SelectedNode = tree.Root.Children.Single(n => (n.Tag is CategoryNode) == category);
        }

        [Fact]
        public void ExportToJpg_DrawsTheMapAndTableOnOnePage()
        {
            SelectVoyage();
            string file = Path.Combine(_dir, Voyage + ".jpg");
            using (Answer dialogs = SaveAs(file))
            {
                // SaveAs types the full path into the save dialog; the last dialog seen is the
                // confirmation.
                _form.Workspace.ExportJpg();
                Assert.Contains("The voyage has been exported.", dialogs.Seen.Last());
            }
            using (Bitmap jpg = new Bitmap(file))
            {
                // The JPG has the voyage page's size, and more than 100 strongly red pixels (R >
                // 200, G < 80, B < 80) show that the route was drawn.
                Assert.Equal(new Size(VoyageDocument.Instance().Width, VoyageDocument.Instance().Height), jpg.Size);
                // the voyage, not shown before, drawn on the map in red
                Assert.True(Count(jpg, c => c.R > 200 && c.G < 80 && c.B < 80) > 100);
            }
        }

        [Fact]
        public void ExportToCsv_WritesTheLegAndRouteRowsInTheChosenUnits()
        {
            SelectVoyage();
            string file = Path.Combine(_dir, Voyage + ".csv");
            // The distance unit is switched to KM only for this export and set back to NM in
            // finally, even if the export throws.
            _conf.UnitLong = UnitUtil.UNIT_LONG.KM;
            try
            {
                using (SaveAs(file))
                {
                    _form.Workspace.ExportCsv();
                }
            }
            finally
            {
                _conf.UnitLong = UnitUtil.UNIT_LONG.NM;
            }
            // The file is read as GB2312, the encoding the test expects the CSV to use.
            string[] lines = File.ReadAllLines(file, Encoding.GetEncoding("gb2312"));
            // The first two lines are the voyage name and the units line, with the distance unit
            // then the time unit.
            Assert.Equal(new[] { Voyage, "KM  H" }, lines.Take(2));
            Assert.StartsWith("From,From ETA,Port Days,", lines[2]);
            Assert.StartsWith("\"Shanghai\",", lines[3]);
            // 2200 NM × 1.852 = 4074.4 km, which appears rounded as "4,074" and, in the last
            // column, as "4,074.40". The weather 5.00 appears as "5.0%".
            Assert.EndsWith("\"4,074\",\"5.0%\",\"14.00\",\"6.00\",\"4,074.40\",", lines[3]);
            Assert.Equal(lines[3], lines[4]);
        }

        [Fact]
        public void PrintPreview_RendersTheVoyagePage()
        {
            SelectVoyage();
            Bitmap shown = null;
            // The assignment inside the comparison captures the preview control as a bitmap.
            // Render never returns null, so the handler reports false and the preview dialog gets
            // the Answer's OK.
            using (new Answer(DialogResult.OK) { Handle = form => (shown = Render(form.Controls.OfType<PrintPreviewControl>().Single())) == null })
            {
                _form.Workspace.OnVoyagePrintPrivew();
            }
            // a white page on the control's grey, with the map's green sea on it
            Assert.True(Count(shown, c => c.R > 250 && c.G > 250 && c.B > 250) > 1000);
            Assert.True(Count(shown, c => c.G > 200 && c.R < 180 && c.B < 180) > 500);
        }

        [Fact]
        public void Print_SendsThePageToTheDefaultQueueAsPdf()
        {
            SelectVoyage();
            // Any PDF the default queue produces is looked for in the user's PDF folder. Names
            // present beforehand are recorded so that only a new file counts.
            DirectoryInfo pdfs = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"));
            Func<FileInfo[]> printed = () => pdfs.Exists ? pdfs.GetFiles("*.pdf") : new FileInfo[0];
            string[] before = printed().Select(f => f.Name).ToArray();
            using (new Answer(DialogResult.OK))
            {
                _form.Workspace.OnVoyagePrint();
            }
            // A new file must be over 1000 bytes, so an empty or just-started file does not count.
            Func<bool> arrived = () => printed().Any(f => !before.Contains(f.Name) && f.Length > 1000);
            // Polls every 200 ms for up to 30 s. Refresh updates the cached Exists of the
            // DirectoryInfo, so a folder the print creates is noticed.
            for (Stopwatch wait = Stopwatch.StartNew(); !arrived() && wait.Elapsed.TotalSeconds < 30; pdfs.Refresh())
                System.Threading.Thread.Sleep(200);
            Assert.True(arrived());
        }

        [Fact]
        public void SendByEmail_DeliversTheVoyageJpgThenTheFeedbackWithoutIt()
        {
            SelectVoyage();
            // Runs Python's aiosmtpd on port 8025 and unbuffered (-u), so each message it prints
            // reaches the output reader at once.
            ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:8025");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            StringBuilder received = new StringBuilder();
            using (Process smtp = Process.Start(info))
            using (Answer answer = new Answer(DialogResult.OK))
            {
                // Output lines arrive on another thread, so appends are locked on the builder.
                smtp.OutputDataReceived += delegate(object s, DataReceivedEventArgs e) { lock (received) received.AppendLine(e.Data); };
                smtp.BeginOutputReadLine();
                try
                {
                    // Waits up to 10 s, trying every 100 ms, until a TCP connect succeeds. If the
                    // server never comes up, the loop just ends and the sends fail at their
                    // assertions.
                    for (Stopwatch up = Stopwatch.StartNew(); up.Elapsed.TotalSeconds < 10; System.Threading.Thread.Sleep(100))
                    {
                        try { new System.Net.Sockets.TcpClient("127.0.0.1", 8025).Close(); break; }
                        catch (System.Net.Sockets.SocketException) { }
                    }
                    // Opens a mail form for the selected voyage; the mail it sends is expected to
                    // carry the voyage JPG.
                    _form.Workspace.OnVoyageSendEMail();
                    Send(answer, "captain@localhost.localdomain", 1);
                    // SendMail opens a form with the recipient already set, so Send is passed null
                    // and leaves it alone. The count 2 is a running total over this Answer's Seen.
                    MainForm.SendMail("support@localhost.localdomain", "FeedBack", "a note", "");
                    Send(answer, null, 2);
                    // a malformed CC is told and nothing is sent
                    MainForm.SendMail("support@localhost.localdomain", "FeedBack", "a note", "");
                    // The count stays at 2: the bad CC is reported and nothing is sent.
                    Send(answer, null, 2, "not an address");
                    Assert.Contains("e-mail address", answer.Seen.Last());
                }
                finally
                {
                    // Kills the server even when an assertion fails, so port 8025 is freed for the
                    // next run.
                    if (!smtp.HasExited)
                        smtp.Kill();
                }
            }
            // The text before the first banner is element 0, so two delivered messages give three
            // parts.
            string[] mails = received.ToString().Split(new[] { "---------- MESSAGE FOLLOWS ----------" }, StringSplitOptions.None);
            Assert.Equal(3, mails.Length);
            Assert.Contains("To: captain@localhost.localdomain", mails[1]);
            Assert.Contains("content-disposition: attachment; filename=" + Voyage + ".jpg", mails[1]);
            Assert.Contains("To: support@localhost.localdomain", mails[2]);
            Assert.DoesNotContain("attachment", mails[2]);
            Assert.Contains("Content-Type: text/plain", mails[2]);
        }

        /// <summary>
        /// Fills the newest mail form's sender (and recipient, CC) and presses Send; waits for the
        /// success message.
        /// </summary>
        private static void Send(Answer answer, string to, int sent, string cc = "")
        {
            // Last picks the form opened most recently.
            EmailForm mail = Application.OpenForms.OfType<EmailForm>().Last();
            if (to != null)
                Ui.Find<TextBox>(mail, "textBox_to").Text = to;
            Ui.Find<TextBox>(mail, "textBox_CC").Text = cc;
            TextBox account = Ui.Find<TextBox>(mail, "textBox_account");
            account.Text = "me@localhost.localdomain";
            // Raising Leave on the sender box runs whatever the form does when that box loses
            // focus. In the settings test, that is where the settings for the sender's domain are
            // read and saved.
            Leave(account);
            Ui.Find<Button>(mail, "buttonSend").PerformClick();
            Stopwatch wait = Stopwatch.StartNew();
            // Pumps messages until the cumulative number of success dialogs reaches sent, or for
            // 30 s. Callers therefore pass running totals.
            while (answer.Seen.Count(s => s.Contains("Send Email Successfully")) < sent && wait.Elapsed.TotalSeconds < 30)
                Application.DoEvents();
            Assert.Equal(sent, answer.Seen.Count(s => s.Contains("Send Email Successfully")));
            mail.Close();
        }

        private static void Leave(Control control)
        {
            // OnLeave is protected, so it is invoked by reflection to raise Leave without any real
            // change of focus.
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The rows cover a port that is saved and read back; a port refused with "25x"; an older
        /// entry for the same domain placed after a longer domain's entry; and no sender at all,
        /// where nothing is saved and nothing is read back. The INI lines take the form
        /// domain&lt;s&gt;server&lt;pt&gt;port&lt;ssl&gt;flag.
        /// </summary>
        [Theory]
        [InlineData("me@saved.test", "2525", "127.0.0.1", 2525, "")]
        [InlineData("me@saved.test", "25x", null, 0, "")]
        // the domain's older line, after a longer domain's line
        [InlineData("me@saved.test", "2525", "127.0.0.1", 2525, "saved.test.cn<s>10.0.0.1<pt>25<ssl>0\nsaved.test<s>10.0.0.2<pt>25<ssl>0\n")]
        // no sender typed yet since the start: no domain to save for
        [InlineData(null, "2525", null, 0, "")]
        public void MailSetting_SavedForTheSendersDomain_IsReadBackByTheMailForm(string account, string port, string server, int readPort, string lines)
        {
            string ini = Path.Combine(_conf.SystemPath, "conf", "SERVER.INI");
            // The INI's contents are kept and written back in finally, so the appended lines and
            // any saved setting do not outlast the test.
            string shipped = File.ReadAllText(ini);
            EMail email = EMail.Instance();
            // Sets the shared EMail's sender directly; the null row has no sender since the start.
            email.account = account;
            try
            {
                File.AppendAllText(ini, lines);
                using (EmailForm first = new EmailForm("", "", "", ""))
                using (Answer dialogs = new Answer(DialogResult.OK))
                {
                    first.Show();
                    Ui.Find<TextBox>(first, "textBox_account").Text = account;
                    Leave(Ui.Find<TextBox>(first, "textBox_account"));
                    bool filled = false;
                    // Fills the first MailSettingForm only. Once filled is true, a settings form
                    // still open after a refused OK gets the default answer, and its text is
                    // recorded.
                    dialogs.Handle = delegate(Form form)
                    {
                        if (!(form is MailSettingForm) || filled)
                            return false;
                        filled = true;
                        Ui.Find<TextBox>(form, "textBox_smtp").Text = "127.0.0.1";
                        Ui.Find<TextBox>(form, "textBox_port").Text = port;
                        Ui.Find<CheckBox>(form, "checkBox_ssl").Checked = true;
                        // The OK click is queued with BeginInvoke, so it runs after the handler
                        // returns, inside the settings dialog's own message loop.
                        form.BeginInvoke((MethodInvoker)Ui.Find<Button>(form, "OKbtn").PerformClick);
                        return true;
                    };
                    Ui.Find<Button>(first, "buttonSettings").PerformClick();
                    Assert.Equal(port == "25x", dialogs.Seen.Any(s => s.Contains("Port format error!")));
                    // OK closes the settings itself, but on a bad port
                    Assert.Equal(port == "25x", dialogs.Seen.Any(s => s.Contains("Mail settings")));
                }
                // Clears the shared settings, so the values asserted below can only come from the
                // second form's lookup.
                email.server = null;
                email.port = 0;
                email.ssl = false;
                using (EmailForm second = new EmailForm("", "", "", ""))
                {
                    second.Show();
                    // A different user on the same domain, so only a per-domain setting can fill
                    // in the server.
                    Ui.Find<TextBox>(second, "textBox_account").Text = "you@saved.test";
                    Leave(Ui.Find<TextBox>(second, "textBox_account"));
                }
                Assert.Equal(server, email.server);
                Assert.Equal(readPort, email.port);
                // SSL is expected on exactly when a server was read back, because only the fill
                // ticks the checkbox.
                Assert.Equal(server != null, email.ssl);
                // For the rows with no lines, the first split part is "", which any file text
                // contains.
                Assert.Contains(lines.Split('\n')[0], File.ReadAllText(ini));
            }
            finally
            {
                File.WriteAllText(ini, shipped);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Export_WithNoVoyageSelected_OnlySaysSo(bool category)
        {
            if (category)
                SelectVoyage(true);
            using (Answer answer = new Answer(DialogResult.OK))
            {
                _form.Workspace.ExportJpg();
                // Exactly one dialog is shown, and its text depends on whether nothing or a
                // category was selected.
                Assert.Contains(category ? "Only voyage can be export!" : "No voyage selected to export!", Assert.Single(answer.Seen));
            }
        }

        /// <summary>
        /// Types the file into a file dialog's name box before its OK; any other dialog gets OK.
        /// </summary>
        private static Answer SaveAs(string file)
        {
            Answer answer = new Answer(DialogResult.OK);
            answer.Handle = form =>
            {
                // The save dialog is recognised by a combo box holding the voyage's base name. Any
                // other form returns false and gets OK.
                ComboBox name = Ui.All(form).OfType<ComboBox>().FirstOrDefault(c => c.Text == Path.GetFileNameWithoutExtension(file));
                if (name == null)
                    return false;
                // The full path goes into the name box, so the export lands in the test folder.
                name.Text = file;
                form.AcceptButton.PerformClick();
                return true;
            };
            return answer;
        }

        private static Bitmap Render(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            // Draws the control as it is currently displayed, at its full client size.
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
            return bitmap;
        }

        /// <summary>
        /// Counts the pixels that match across the whole bitmap; 0 when none match.
        /// </summary>
        private static int Count(Bitmap bitmap, Func<Color, bool> match)
        {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (match(bitmap.GetPixel(x, y)))
                        count++;
            return count;
        }
    }
}
