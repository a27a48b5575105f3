using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Utils;

// The program's configuration and dialogs are singletons: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TeldeNix.Tests
{
    /// <summary>
    /// The program as Program.Main sets it up, in the tests' output folder, where the build puts
    /// its conf, maps and the other files it ships.
    /// </summary>
    static class TestProgram
    {
        public static int ServicePort;
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        private static bool _loaded;
        private static Process _service;

        public static SystemConfigure Load()
        {
            SystemConfigure conf = SystemConfigure.Instance();
            if (!_loaded)
            {
                _loaded = true;
                Environment.CurrentDirectory = Folder;
                conf.SystemPath = Folder;
                conf.LoadConfigure();
                conf.ResConf.LoadConfigure(Constants.VD_RES);
            }
            // Each test starts from the shipped default workspace, whichever one an earlier test opened.
            TeldeNix.VoyageDistance.Configure.Workspace.WorkspaceConfigure.Instance().reloadConfigure(
                Path.Combine(Folder, "workspace", "workspace.xml"));
            return conf;
        }

        /// <summary>
        /// Starts the voyage service stand-in once for the run and points the program at it.
        /// </summary>
        public static SystemConfigure StartService()
        {
            SystemConfigure conf = Load();
            if (_service == null)
            {
                System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                free.Start();
                ServicePort = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                ProcessStartInfo info = new ProcessStartInfo("mono", "VoyageService.exe " + ServicePort);
                info.WorkingDirectory = Folder;
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                _service = Process.Start(info);
                AppDomain.CurrentDomain.DomainUnload += delegate { _service.Kill(); };
                AppDomain.CurrentDomain.ProcessExit += delegate { _service.Kill(); };
                _service.StandardOutput.ReadLine();
            }
            conf.ServicesUrl = string.Format("http://127.0.0.1:{0}/", ServicePort);
            return conf;
        }
    }

    /// <summary>
    /// Answers each modal dialog that opens while it lives: Handle may take it first, else it is
    /// closed with the given result; keeps the texts the dialogs showed.
    /// </summary>
    sealed class Answer : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        public readonly List<string> Seen = new List<string>();
        public Func<Form, bool> Handle = delegate { return false; };

        public Answer(DialogResult result)
        {
            _timer.Interval = 100;
            _timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(Forms()))
                {
                    if (!form.Modal || form.DialogResult != DialogResult.None || Handle(form))
                        continue;
                    Seen.Add(Ui.Texts(form));
                    form.DialogResult = result;
                }
            };
            _timer.Start();
        }

        private static IEnumerable<Form> Forms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }

    /// <summary>
    /// What the tests do to the program's windows as a user's input and the message loop do.
    /// </summary>
    static class Ui
    {
        public static void Pump(int ms = 300)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
        }

        /// <summary>
        /// Runs the message loop until done or ms have passed; says whether it is done.
        /// </summary>
        public static bool Wait(Func<bool> done, int ms)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            return done();
        }

        /// <summary>
        /// Raises a key or mouse event on a control as the user's key or mouse does.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// The texts a window shows, its own and its controls'.
        /// </summary>
        public static string Texts(Control control)
        {
            // Mono's message box draws its text itself
            FieldInfo message = control.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            string text = control.Text + " " + (message == null ? null : message.GetValue(control));
            foreach (Control child in All(control))
                text += " " + child.Text;
            return text;
        }
    }
}
