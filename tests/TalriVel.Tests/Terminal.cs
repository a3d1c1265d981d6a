using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalriVel.Tests
{
    /// <summary>
    /// A user at the terminal: runs on its own thread while the test's thread shows the screen,
    /// scans on the program's standard input and answers the message boxes.
    /// </summary>
    internal sealed class Terminal
    {
        private static readonly ScanInput Input = new ScanInput();
        private readonly Control ui = new Control();
        private volatile bool shown;

        static Terminal()
        {
            Console.SetIn(Input);
        }

        private Terminal()
        {
            this.ui.CreateControl();
        }

        public Form Screen { get; private set; }

        public static DialogResult Run(string screen, Action<Terminal> user)
        {
            Terminal terminal = new Terminal();
            terminal.Screen = Program.CreateScreen(screen);
            return terminal.Show(terminal.Screen.ShowDialog, user);
        }

        public static DialogResult Run(Func<DialogResult> show, Action<Terminal> user)
        {
            return new Terminal().Show(show, user);
        }

        /// <summary>
        /// Scans into a field once it has the focus, as a user who waits for the cursor.
        /// </summary>
        public void Scan(string field, string code)
        {
            this.WaitFor(() => this.Focused(field));
            Input.Add(code);
        }

        public void WaitFor(Func<bool> condition)
        {
            for (int i = 0; !this.Ui(condition); i++)
            {
                Assert.True(i < 500, "timed out waiting");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The screen's web service stops answering, as when the signal is lost, until the
        /// returned action brings it back.
        /// </summary>
        public Action LoseService()
        {
            object service = this.Screen.GetType().GetField("terminalWS", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Screen);
            PropertyInfo terminal = service.GetType().GetProperty("WebServiceTerminal");
            object answering = terminal.GetValue(service);
            terminal.SetValue(service, null);
            return () => terminal.SetValue(service, answering);
        }

        public Form Open<T>()
        {
            Form form = null;
            this.WaitFor(() => (form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f is T && f.Visible)) != null);
            return form;
        }

        /// <summary>
        /// Waits for a message box, answers it and returns its text once the box's loop has ended.
        /// </summary>
        public string Answer(DialogResult answer)
        {
            Form box = null;
            this.WaitFor(() => (box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null);
            string text = this.Ui(() =>
            {
                box.DialogResult = answer;
                return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            });
            while (this.Ui(() => box.Modal))
            {
                Thread.Sleep(20);
            }
            return text;
        }

        public string Text(string name, Form form = null)
        {
            return this.Ui(() => this.Find(name, form).Text);
        }

        public string[] Rows(string name, Form form)
        {
            return this.Ui(() => ((ListView)this.Find(name, form)).Items.Cast<ListViewItem>()
                .Select(item => string.Join(" | ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text)))
                .ToArray());
        }

        public bool Focused(string name)
        {
            return this.Ui(() => this.Find(name, null).Focused);
        }

        /// <summary>
        /// Runs on the screen's thread; default(T) once the test's thread no longer shows it.
        /// </summary>
        public T Ui<T>(Func<T> action)
        {
            if (!this.ui.InvokeRequired)
            {
                return action();
            }
            IAsyncResult call = this.ui.BeginInvoke(action);
            for (int i = 0; !call.AsyncWaitHandle.WaitOne(20); i++)
            {
                if (this.shown)
                {
                    return default(T);
                }
                Assert.True(i < 500, "the screen does not answer");
            }
            return (T)this.ui.EndInvoke(call);
        }

        /// <summary>
        /// Does something on the screen's thread without waiting: it may open a modal box.
        /// </summary>
        public void Do(Action action)
        {
            this.ui.BeginInvoke(action);
        }

        public void Click(string name, Form form = null)
        {
            this.Do(() => ((Button)this.Find(name, form)).PerformClick());
        }

        public void Key(char key, Form form = null)
        {
            form = form ?? this.Screen;
            this.Do(() => form.GetType().GetMethod("SetKey").Invoke(form, new object[] { key, new KeyPressEventArgs(key) }));
        }

        private Control Find(string name, Form form)
        {
            return (form ?? this.Screen).Controls.Find(name, true)[0];
        }

        private DialogResult Show(Func<DialogResult> show, Action<Terminal> user)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    user(this);
                    for (int i = 0; !this.shown; i++)
                    {
                        Assert.True(i < 500, "the screen stays open");
                        Thread.Sleep(20);
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                    // Closes what is still open, unless the test's thread has stopped showing it.
                    this.Do(() =>
                    {
                        if (!this.shown)
                        {
                            Application.OpenForms.Cast<Form>().Reverse().ToList().ForEach(form => form.Close());
                        }
                    });
                }
            });
            thread.Start();
            DialogResult result = show();
            this.shown = true;
            thread.Join();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return result;
        }

        private sealed class ScanInput : TextReader
        {
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

            public void Add(string line)
            {
                this.lines.Add(line);
            }

            public override string ReadLine()
            {
                return this.lines.Take();
            }
        }
    }
}
