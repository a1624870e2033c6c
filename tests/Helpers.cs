/*
 * Runs every test body on one background STA thread that has a Windows Forms synchronization
 * context. Bodies are queued and run there in order, while the test thread blocks until its body
 * ends and then rethrows any exception with its stack intact. The static constructor points HOME
 * and XDG_CONFIG_HOME at a per-process temporary folder, so user folders that the runtime looks up
 * from them, such as the settings folder, fall inside the test run. The helpers reach private
 * fields and methods by reflection, answer dialogs with a timer and build the test DVD once. Test
 * parallelization is off, so only one body uses the thread and the settings file at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.Utils;
using FreeDVDVideoConverter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FreeDVDVideoConverter.Tests
{
    /// <summary>
    /// Runs the program's forms on one UI thread, with settings and videos in a folder of the test run, and
    /// reaches the main form's private members.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// The process id in the name keeps separate test runs from sharing files.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "fdvc-tests-" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// Holds the queued test bodies; only the UI thread takes from it, one at a time.
        /// </summary>
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        /// <summary>
        /// Lazy runs MakeDvd only on the first read of Dvd, so the disc script runs at most once
        /// per process.
        /// </summary>
        private static readonly Lazy<string> DvdFolder = new Lazy<string>(MakeDvd);

        static Ui()
        {
            // These are set before the UI thread starts and before any test body computes a
            // settings path.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("HOME", Root);
            Thread thread = new Thread(() =>
            {
                // Posts made through this context queue onto this thread's message loop, which
                // WaitFor and modal dialogs pump.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // GetConsumingEnumerable blocks while the queue is empty and never ends because
                // nothing completes it; IsBackground lets the process exit anyway.
                foreach (Action action in Work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            // Windows Forms needs a single-threaded apartment for its windows and common dialogs.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>The generated two-title DVD folder.</summary>
        public static string Dvd
        {
            get { return DvdFolder.Value; }
        }

        public static void Run(Action action)
        {
            // error and done are shared with the queued closure; Wait blocks the test thread until
            // the body ends, and a body that never returns blocks it for good.
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                done.Set();
            });
            done.Wait();
            // Capture(...).Throw rethrows the body's exception with its original stack trace, so
            // an xUnit assertion fails as if thrown in the test.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps the UI thread's messages until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            // Call this only on the UI thread: DoEvents pumps that thread's messages, and each
            // pass sleeps 10 ms, so a condition gets roughly 6000 checks before the 60-second
            // assertion fails.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 60, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Answers the next visible form that matches, once it opens; the result tells whether it did.</summary>
        public static Func<bool> OnDialog(Func<Form, bool> match, Action<Form> answer)
        {
            bool seen = false;
            // This timer ticks on the UI thread only while messages are pumped, such as during
            // WaitFor or inside a modal dialog's own loop; it stops at the first match, so answer
            // runs at most once.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Stop();
                seen = true;
                answer(form);
            };
            timer.Start();
            return () => seen;
        }

        /// <summary>Starts from fresh settings, then shows a main form, which loads the input folder.</summary>
        public static Main NewMain(string inputFolder, params object[] settings)
        {
            // Deleting the file first makes the new provider start empty, since it reads the file
            // only in its constructor.
            File.Delete(Path.Combine(SettingsProvider.Folder, "FreeDVDVideoConverter.ini"));
            SettingsProvider provider = new SettingsProvider("FreeDVDVideoConverter");
            provider.set("LastInputFolder", inputFolder);
            // Settings come in pairs: key at even index, value after it; for example
            // ("OutputFolder", path) adds one setting next to LastInputFolder, and an odd count
            // throws on the missing value.
            for (int i = 0; i < settings.Length; i += 2)
                provider.set((string)settings[i], settings[i + 1]);
            // Main is built after the settings are written, so it starts from them.
            Main main = new Main();
            main.Show();
            return main;
        }

        public static string EmptyFolder(string name)
        {
            // Creates the folder if needed and returns its full path; an existing folder is
            // returned with its files.
            return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
        }

        public static T Get<T>(object target, string name)
        {
            Type type = target.GetType();
            // Walks up the base types because GetField with NonPublic does not return private
            // fields declared in a base class; a missing field throws MissingMemberException, and
            // a wrong T throws on the cast.
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingMemberException(name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            // A Type target means a static call with no instance; the first method with the same
            // name and parameter count is taken, so overloads with equal counts are not told
            // apart.
            Type type = target as Type ?? target.GetType();
            try
            {
                return type.GetMethods(Flags).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the exception thrown inside the called method; the throw below only
                // satisfies the language's rule that every path must return or throw.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static string MakeDvd()
        {
            string folder = Path.Combine(Root, "dvd");
            // Runs make-test-dvd.sh from the test output folder with bash, passing the target
            // folder; it needs bash on the path, its exit code must be 0, and the disc is the
            // MOVIE folder inside.
            Process make = Process.Start("bash", string.Format("\"{0}\" \"{1}\"", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "make-test-dvd.sh"), folder));
            make.WaitForExit();
            Assert.Equal(0, make.ExitCode);
            return Path.Combine(folder, "MOVIE");
        }
    }
}
