using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Smache.Tests
{
	/// <summary>
	/// Runs the program as its Main does, on a UI thread of its own, and answers the dialogs it
	/// opens the way a user would: message boxes are recorded and answered, file dialogs are given
	/// a path, and the program's own forms are handed to the test. A test drives the main window
	/// through Do, for example by clicking its menu items.
	/// </summary>
	public static class ProgramHost
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		static Thread ui;
		static frmMain main;
		static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
		static readonly List<string> messages = new List<string>();
		static Exception failure;

		/// <summary>Text of every message box shown, first to last.</summary>
		public static List<string> Messages { get { lock (messages) return new List<string>(messages); } }

		public static frmMain Main { get { return main; } }

		/// <summary>
		/// Starts the program once for the whole test run, as a user starts it the first time: with
		/// no settings stored yet.
		/// </summary>
		public static void Start()
		{
			if (ui == null)
			{
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(STool.Settings.KEYPATH, false);
				ui = new Thread(Run);
				ui.SetApartmentState(ApartmentState.STA);
				ui.IsBackground = true;
				ui.Start();
			}
			Wait(() => main != null && main.Visible, "the main window");
			lock (messages)
			{
				if (StartupMessages == null) StartupMessages = new List<string>(messages);
			}
		}

		/// <summary>Text of the message boxes shown before the main window opened.</summary>
		public static List<string> StartupMessages;

		static void Run()
		{
			System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer();
			driver.Interval = 100;
			driver.Tick += Drive;
			driver.Start();
			try
			{
				typeof(frmMain).GetMethod("Main", All).Invoke(null, null);
			}
			catch (Exception e)
			{
				failure = e;
			}
		}

		/// <summary>Answers the dialog on top, and records what it says.</summary>
		static void Drive(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (main == null && f is frmMain) main = (frmMain)f;
			}
			Form top = null;
			foreach (Form f in Application.OpenForms)
			{
				if (f.Visible && f.Modal) top = f;
			}
			if (top == null) return;
			Func<Form, bool> answer = null;
			lock (answers)
			{
				if (answers.Count > 0) answer = answers.Peek();
			}
			if (answer != null && answer(top))
			{
				lock (answers) answers.Dequeue();
			}
			else if (IsMessageBox(top))
			{
				// A message nobody asked for is read and closed with its first button.
				Press(top, null);
			}
		}

		static bool IsMessageBox(Form f)
		{
			return f.GetType().Name == "MessageBoxForm";
		}

		static bool Press(Form box, string button)
		{
			lock (messages) messages.Add((string)Field(box, "msgbox_text"));
			foreach (Button b in (Button[])Field(box, "buttons"))
			{
				if (b != null && (button == null || b.Text.Replace("&", "") == button))
				{
					b.PerformClick();
					return true;
				}
			}
			return false;
		}

		/// <summary>The next message box is answered with this button.</summary>
		public static void AnswerMessage(string button)
		{
			Enqueue(f => IsMessageBox(f) && Press(f, button));
		}

		/// <summary>The next file dialog is given this path and accepted.</summary>
		public static void AnswerFile(string path)
		{
			Enqueue(f =>
			{
				if (f.GetType().Name != "DialogForm") return false;
				object dialog = Field(f, "owner");
				((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
				((Button)Field(dialog, "openSaveButton")).PerformClick();
				return true;
			});
		}

		/// <summary>The next form of type T is handed to the action, on the UI thread.</summary>
		public static void AnswerForm<T>(Action<T> action) where T : Form
		{
			Enqueue(f =>
			{
				if (!(f is T)) return false;
				action((T)f);
				return true;
			});
		}

		static void Enqueue(Func<Form, bool> answer)
		{
			lock (answers) answers.Enqueue(answer);
		}

		/// <summary>Runs the action on the UI thread and returns when it and its dialogs are done.</summary>
		public static void Do(Action<frmMain> action)
		{
			Start();
			lock (messages) messages.Clear();
			IAsyncResult done = main.BeginInvoke(new MethodInvoker(() => action(main)));
			if (!done.AsyncWaitHandle.WaitOne(120000)) throw new TimeoutException("the program did not answer");
			main.EndInvoke(done);
			lock (answers)
			{
				if (answers.Count > 0)
				{
					int left = answers.Count;
					answers.Clear();
					throw new InvalidOperationException(left + " expected dialog(s) did not appear");
				}
			}
		}

		/// <summary>Creates a new database in a folder of its own, through Menu -> Database -> New.</summary>
		public static string NewDatabase()
		{
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Smache Tests", System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(dir);
			AnswerFile(System.IO.Path.Combine(dir, "GCDB.smdb"));
			Do(f => Click(f, "mnuNewDB"));
			return dir;
		}

		/// <summary>
		/// Runs Action under the comma-decimal, day-first de-DE culture. The test thread's culture
		/// goes with each call it hands to the program's thread.
		/// </summary>
		public static void InCommaCulture(Action action)
		{
			System.Globalization.CultureInfo was = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				action();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = was;
			}
		}

		/// <summary>Path of a file in tests/Data.</summary>
		public static string Data(string name)
		{
			return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
		}

		/// <summary>Imports a GPX file through Menu -> Import -> GPX, copied alone into a folder.</summary>
		public static void ImportGpx(string file)
		{
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Smache Tests", System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(dir);
			string copy = System.IO.Path.Combine(dir, System.IO.Path.GetFileName(file));
			System.IO.File.Copy(file, copy);
			AnswerFile(copy);
			AnswerForm<frmImportResults>(r => r.DialogResult = DialogResult.OK);
			Do(f => Click(f, "mnuImportGPX"));
		}

		/// <summary>The waypoint of that name in the loaded collection, or null.</summary>
		public static SDS.WaypointX Named(string name)
		{
			SDS.WaypointX found = null;
			Do(f =>
			{
				foreach (SDS.WaypointX w in MapController.sWaypoints)
					if (w.Waypoint != null && w.Waypoint.Name == name) found = w;
			});
			return found;
		}

		/// <summary>Calls a method of the form that no menu item reaches, as its event would.</summary>
		public static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, args);
		}

		/// <summary>Taps a picture-box button: its MouseDown, where it has one, then its MouseUp.</summary>
		public static void Tap(frmMain f, string button)
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
			if (typeof(frmMain).GetMethod(button + "_MouseDown", BindingFlags.Instance | BindingFlags.NonPublic) != null)
				Call(f, button + "_MouseDown", null, e);
			Call(f, button + "_MouseUp", null, e);
		}

		/// <summary>Clicks the menu item held in the named field of the form.</summary>
		public static void Click(Form form, string menuItem)
		{
			((MenuItem)Field(form, menuItem)).PerformClick();
		}

		public static object Field(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static T Field<T>(object o, string name)
		{
			return (T)Field(o, name);
		}

		static void Wait(Func<bool> done, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!done())
			{
				if (failure != null) throw failure;
				if (DateTime.Now > end)
				{
					string forms = "";
					foreach (Form f in Application.OpenForms) forms += f.GetType().Name + "(" + f.Visible + "," + f.Modal + ") ";
					throw new TimeoutException("waited for " + what + "; open: " + forms + "; main " + (main == null ? "null" : main.Visible.ToString()));
				}
				Thread.Sleep(50);
			}
		}
	}
}
