using ExcelDna.Integration;
using Opt_Del;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Opt_Del.Tests
{
    /// <summary>
    /// Puts a sheet into the stand-in workbook, starts the add-in's command on a window thread and
    /// clicks, answers and reads its windows as a user would.
    /// </summary>
    internal sealed class Window
    {
        public const string Headers = ",Stock Size,,,Number of Stock";

        // Mono posts every window's worker events to the thread that made its first window, so all
        // windows run on this one thread.
        private static readonly BlockingCollection<Action> starts = new BlockingCollection<Action>();
        private static readonly List<Form> opened = new List<Form>();
        private readonly ManualResetEventSlim closed = new ManualResetEventSlim();
        public readonly frmOptDel Main;
        public static string Reminder;

        //Rows of the sheet from row 12 on; c8 is the saw cut, a11 marks the labelled layout
        public static void Book(string c8, string headers, string a11, params string[] rows)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Cuts.csv"), "\n\n\n\n\n\n\n,," + c8 + "\n\n" + headers + "\n" + a11 + "\n" + string.Join("\n", rows));
            Workbook.Open(dir);
        }

        //Cells of the results sheet, zero-based, as "a,b;c,d" with blanks empty
        public static string Results(int rowFirst, int rowLast, int columnFirst, int columnLast)
        {
            object[,] cells = (object[,])new ExcelReference(rowFirst, rowLast, columnFirst, columnLast, AppInfo.ResultsSheetName).GetValue();
            return string.Join(";", Enumerable.Range(0, cells.GetLength(0)).Select(i => string.Join(",",
                Enumerable.Range(0, cells.GetLength(1)).Select(j => cells[i, j] is ExcelEmpty ? "" : cells[i, j].ToString()))));
        }

        static Window()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action start in starts.GetConsumingEnumerable())
                {
                    start();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public Window()
        {
            starts.Add(() =>
            {
                AddIn.ShowOptDel();
                closed.Set();
            });
            Main = (frmOptDel)Wait(f => f is frmOptDel && !opened.Contains(f));
            opened.Add(Main);
        }

        public static Form Wait(Func<Form, bool> match)
        {
            for (int i = 0; i < 400; i++)
            {
                try
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                    if (form != null)
                    {
                        return form;
                    }
                }
                catch (InvalidOperationException)
                {
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("No such window");
        }

        public void Click(string control)
        {
            ButtonBase button = (ButtonBase)typeof(frmOptDel).GetField(control, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
            while (!(bool)Main.Invoke(new Func<bool>(() => button.CanSelect)))
            {
                Thread.Sleep(20);
            }
            Main.BeginInvoke(new Action(() => button.GetType().GetMethod("PerformClick").Invoke(button, null)));
        }

        public static void Close(Form form)
        {
            form.BeginInvoke(new Action(form.Close));
        }

        //The next message box's text, once it is answered; reminders on the way are answered too
        public string Message()
        {
            while (true)
            {
                Form form = Wait(f => f is frmWait || f.GetType().Name == "MessageBoxForm");
                string text = (string)form.Invoke(new Func<string>(() => form is frmWait
                    ? form.Controls.OfType<Label>().Single().Text
                    : (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)));
                Close(form);
                while (form.Visible)
                {
                    Thread.Sleep(20);
                }
                if (!(form is frmWait))
                {
                    return text;
                }
                Reminder = text;
            }
        }

        public bool Closed()
        {
            return closed.Wait(TimeSpan.FromSeconds(30));
        }

        //Optimizes with the left (one pass) or right (random trials) option and returns the message
        public static string Optimize(bool trials)
        {
            Window window = new Window();
            if (trials)
            {
                window.Click("rdoReverse");
            }
            window.Click("cmdOptimize");
            string message = window.Message();
            Assert.True(window.Closed());
            return message;
        }
    }
}
