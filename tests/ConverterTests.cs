/*
 * xUnit tests that reach the converter's private methods and fields through reflection and check
 * the .hwpx files and the log that result. Each test gets its own temporary folder, deleted in
 * Dispose, and builds its input .hwp compound files with MakeHwp. Window work runs on one
 * dedicated STA thread whose 20 ms timer records and closes each message box it finds and accepts
 * other dialogs, so the code under test never waits for a user. OnUi queues an action there and
 * waits for it, and Pump lets background workers finish while their events are handled.
 */
using HwpToHwpxConverter.Controls;
using OpenMcdf;
using OWPMLWrapper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace HwpToHwpxConverter.Tests
{
	/// <summary>
	/// The product check in Program.Main and the expiry check refuse on this machine, so these tests
	/// start at the code behind them, as the program joins it.
	/// </summary>
	public class ConverterTests : IDisposable
	{
		/// <summary>
		/// Finds public or private, static or instance members, since most targets are private.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		private static readonly Type ProgramType = typeof(Program);
		/// <summary>
		/// Shared by all tests; only the UI-thread timer adds to it, and OnUi clears it at the
		/// start of each action.
		/// </summary>
		private static readonly List<string> Messages = new List<string>();
		/// <summary>
		/// xUnit creates a new instance for each test, so each test writes into its own fresh
		/// folder.
		/// </summary>
		private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		private static object Call(object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType();
			try
			{
				// A Type target means a static call with a null instance, which is how Program's
				// methods are reached; lookup is by name alone, so an overloaded name would throw
				// AmbiguousMatchException.
				return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the inner exception with its original stack so asserts see it rather
				// than the reflection wrapper; the throw after it only satisfies the compiler.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, Any).GetValue(target);
		}

		/// <summary>
		/// Makes a .hwp compound file: FileHeader with version 5 and the given properties, and
		/// BodyText/Section0 with one PARA_TEXT record a paragraph.
		/// </summary>
		private static string MakeHwp(string path, uint properties, params string[] paragraphs)
		{
			MemoryStream records = new MemoryStream();
			foreach (string paragraph in paragraphs)
			{
				// Each tab becomes an eight-unit inline control (tab, six fillers, tab), which the
				// reader skips as a whole after keeping the tab; the trailing \r ends the
				// paragraph and is not kept.
				byte[] text = Encoding.Unicode.GetBytes(paragraph.Replace("\t", "\t\0\0\0\0\0\0\t") + "\r");
				// Record header: tag 67 in the low 10 bits, level 0, and byte size in the top 12
				// bits, so each paragraph's text must stay under 4095 bytes because no extended
				// size word is written.
				records.Write(BitConverter.GetBytes(67u | (uint)text.Length << 20), 0, 4);
				records.Write(text, 0, text.Length);
			}
			byte[] section = records.ToArray();
			// Bit 0 of the properties marks the section as compressed; ToArray is read after the
			// deflate stream is disposed, which flushes the last block, and MemoryStream.ToArray
			// still works once closed.
			if ((properties & 1) != 0)
			{
				MemoryStream packed = new MemoryStream();
				using (DeflateStream deflate = new DeflateStream(packed, CompressionMode.Compress))
					deflate.Write(section, 0, section.Length);
				section = packed.ToArray();
			}
			byte[] header = new byte[256];
			Encoding.ASCII.GetBytes("HWP Document File").CopyTo(header, 0);
			// Written little-endian, so byte 35 holds 5 and passes the reader's minimum version
			// check.
			BitConverter.GetBytes(0x05000000u).CopyTo(header, 32);
			BitConverter.GetBytes(properties).CopyTo(header, 36);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (RootStorage root = RootStorage.Create(path))
			{
				using (CfbStream stream = root.CreateStream("FileHeader"))
					stream.Write(header, 0, header.Length);
				using (CfbStream stream = root.CreateStorage("BodyText").CreateStream("Section0"))
					stream.Write(section, 0, section.Length);
			}
			return path;
		}

		private static string[] ReadHwpx(string path)
		{
			using (ZipArchive zip = ZipFile.OpenRead(path))
			{
				// Checks that mimetype is the first entry and holds the media type, then returns
				// the text of each p element in order.
				Assert.Equal("mimetype", zip.Entries[0].FullName);
				using (StreamReader reader = new StreamReader(zip.Entries[0].Open()))
					Assert.Equal("application/hwp+zip", reader.ReadToEnd());
				using (Stream stream = zip.GetEntry("Contents/section0.xml").Open())
					return XElement.Load(stream).Elements("p").Select(p => p.Value).ToArray();
			}
		}

		private static string ReadLog()
		{
			// The log name comes from ConvertLog's current date-time value, so this reads the file
			// written since that value was last set.
			return File.ReadAllText(ConvertLog.StringAppDataUserAppDir + "\\" + ConvertLog.GetDateTime() + ".txt");
		}

		/// <summary>
		/// WinForms marshals to the first thread that used it, so all window work runs on one thread;
		/// each message box is closed and its text kept, and each dialog is accepted.
		/// </summary>
		private static readonly BlockingCollection<Action> UiWork = StartUiThread();

		private static BlockingCollection<Action> StartUiThread()
		{
			BlockingCollection<Action> work = new BlockingCollection<Action>();
			Thread thread = new Thread(() =>
			{
				// BackgroundWorker captures this context when started, so ProgressChanged and
				// RunWorkerCompleted come back to this thread.
				SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
				// MessageBox offers no way to read an open box's text, so it is taken from a
				// private field of the library's message box form.
				FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", Any).GetField("msgbox_text", Any);
				System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 20 };
				closer.Tick += (s, e) =>
				{
					// ToList copies the open forms because closing one changes
					// Application.OpenForms during the loop.
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					{
						if (text.DeclaringType.IsInstanceOfType(form))
						{
							Messages.Add((string)text.GetValue(form));
							form.Close();
						}
						else if (form.AcceptButton != null)
						{
							// Accepting dialogs such as the folder browser returns OK, so the
							// SelectedPath the test set beforehand is used.
							form.AcceptButton.PerformClick();
						}
					}
				};
				closer.Start();
				// Actions run one at a time; a message box shown by an action runs its own modal
				// loop, in which the timer keeps firing and closes it.
				foreach (Action action in work.GetConsumingEnumerable())
					action();
			});
			// A background thread doesn't keep the test process alive once the tests end.
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			return work;
		}

		private static void OnUi(Action action)
		{
			Exception error = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim())
			{
				UiWork.Add(() =>
				{
					Messages.Clear();
					try
					{
						action();
					}
					catch (Exception e)
					{
						error = e;
					}
					done.Set();
				});
				// Blocks the test thread until the action finishes, then rethrows any failure from
				// the UI thread so xUnit reports it.
				done.Wait();
			}
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		private static void Pump(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Must run on the UI thread: polls for up to 60 seconds while pumping messages so
			// worker events and timer ticks run, and the final assert fails the test if the
			// condition never came true.
			while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(done());
		}

		private static void Click(ConverterMain form, string button, string worker = null)
		{
			// Invoking the protected OnClick raises Click without the form being shown.
			Call(Field<Button>(form, button), "OnClick", EventArgs.Empty);
			if (worker != null)
				Pump(() => !Field<BackgroundWorker>(form, worker).IsBusy);
			Pump(() => true);
		}

		[Fact]
		public void Start_ProductCheckRefusesAndLogs()
		{
			// Main with no arguments should show exactly one refusal box, and its text must also
			// appear in the log.
			OnUi(() => Call(ProgramType, "Main", new object[] { new string[0] }));

			Assert.Contains("Hwpx 변환기를 실행할 수 없습니다.", Messages.Single());
			Assert.Contains(Messages[0], ReadLog());
		}

		[Fact]
		public void CommandLineFile_ConvertsTextAndLogsResult()
		{
			// Property 1 compresses the section, and the tab goes through the inline-control path
			// yet must come back as a single tab.
			string src = MakeHwp(Path.Combine(dir, "문서.hwp"), 1, "첫째\t문단", "둘째 문단");
			string des = Path.Combine(dir, "out", "문서.hwpx");
			ConvertLog.SetDateTime();

			Call(ProgramType, "ConvertFile", src, "HWP", des, "HWPX");
			// A missing source is expected to log a failure line rather than throw.
			Call(ProgramType, "ConvertFile", Path.Combine(dir, "없음.hwp"), "HWP", des + "2", "HWPX");

			Assert.Equal(new[] { "첫째\t문단", "둘째 문단" }, ReadHwpx(des));
			Assert.Contains(des + "\t변환완료\t성공\r\n", ReadLog());
			Assert.Contains(des + "2\t파일을 찾을수 없음\t실패\r\n", ReadLog());
		}

		[Fact]
		public void CommandLineFolder_FindsHwpSubfoldersFirstAtMost30()
		{
			MakeHwp(Path.Combine(dir, "a", "sub.hwp"), 0);
			File.WriteAllText(Path.Combine(dir, "a", "note.txt"), "");
			// With 35 root files and one in a subfolder, the subfolder's file must come first and
			// the result stop at 30; the dotted folder and the file without an extension test that
			// IsExistPath accepts both.
			for (int i = 0; i < 35; i++)
				File.WriteAllText(Path.Combine(dir, i + ".HWP"), "");
			Directory.CreateDirectory(Path.Combine(dir, "v1.2"));
			File.WriteAllText(Path.Combine(dir, "readme"), "");

			List<string> found = (List<string>)Call(ProgramType, "DirSearch", dir, null);

			Assert.True((bool)Call(ProgramType, "IsExistPath", Path.Combine(dir, "v1.2")));
			Assert.True((bool)Call(ProgramType, "IsExistPath", Path.Combine(dir, "readme")));
			Assert.Equal(30, found.Count);
			Assert.Equal(Path.Combine(dir, "a", "sub.hwp"), found[0]);
			Assert.All(found, path => Assert.Equal(".hwp", Path.GetExtension(path).ToLower()));
		}

		[Fact]
		public void Log_HeaderPathErrorsAndOldLogsDeleted()
		{
			Directory.CreateDirectory(ConvertLog.StringAppDataUserAppDir);
			string old = ConvertLog.StringAppDataUserAppDir + "old.txt";
			File.WriteAllText(old, "");
			// Six days old is expected to be past what DeleteServiceLogByDay keeps, so the file
			// must be gone afterwards.
			File.SetLastWriteTime(old, DateTime.Now.AddDays(-6));
			ConvertLog.SetDateTime();

			ConvertLog.DeleteServiceLogByDay();
			ConvertLog.WriteLogHeader();
			// For missing paths IsExistPath writes its error messages to the log, which the assert
			// below expects right after the header line.
			Assert.False((bool)Call(ProgramType, "IsExistPath", Path.Combine(dir, "none.hwp")));
			Assert.False((bool)Call(ProgramType, "IsExistPath", Path.Combine(dir, "none")));

			Assert.False(File.Exists(old));
			Assert.Contains("원본파일:\t변환된 파일:\t원인\t성공여부\r\n지정한 경로에 파일이 없습니다. 다른 경로를 입력하세요.지정한 파일 경로가 존재하지 않습니다.", ReadLog());
		}

		[Fact]
		public void Library_LoadedFromTempCopyReusedWhileHashMatches()
		{
			// Load is expected to copy the library to the temp folder and rewrite that copy only
			// when its contents no longer match: an unchanged copy keeps its write time, and a
			// changed one is restored.
			string temp = Path.GetTempPath() + "OWPMLConverterLib.dll";
			Call(ProgramType, "RemoveTempFile");

			Assembly library = (Assembly)Call(ProgramType, "Load", "OWPMLConverterLib.dll");
			DateTime written = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			File.SetLastWriteTimeUtc(temp, written);
			Call(ProgramType, "Load", "OWPMLConverterLib.dll");
			Assert.Equal(written, File.GetLastWriteTimeUtc(temp));
			File.WriteAllText(temp, "changed");
			Call(ProgramType, "Load", "OWPMLConverterLib.dll");

			Assert.Equal("OWPMLConverterLib", library.GetName().Name);
			Assert.Equal(File.ReadAllBytes(typeof(OWPMLConverterCli).Assembly.Location), File.ReadAllBytes(temp));
		}

		[Fact]
		public void Window_ExpiresAddsFilesAndFolders()
		{
			MakeHwp(Path.Combine(dir, "f", "x.hwp"), 0);
			MakeHwp(Path.Combine(dir, "f", "sub", "y.hwp"), 0);
			File.WriteAllText(Path.Combine(dir, "f", "y.hwpx"), "");
			// 2000 files make the second scan long enough for the stop click to land before it
			// ends.
			for (int i = 0; i < 2000; i++)
				File.WriteAllText(Path.Combine(dir, "many" + i + ".hwp"), "");

			OnUi(() =>
			{
				ConverterMain expired = new ConverterMain();
				expired.Show();
				// This form's Load hits the expiry check and closes it; the second form below is
				// never shown, so its Load doesn't run.
				Pump(() => !expired.Visible);
				Assert.Equal(new[] { Message.ExpiredMsg }, Messages);

				ConverterMain form = new ConverterMain();
				ListView list = Field<ListView>(form, "listView");
				Call(form, "AddFile", Path.Combine(dir, "a.hwp"));
				Call(form, "AddFile", Path.Combine(dir, "a.docx"));
				Assert.Equal(Message.UnsupportedFileFormatMsg, Messages.Last());
				Assert.Equal(Path.Combine(dir, "a.hwpx"), list.Items[0].SubItems[1].Text);

				Field<FolderBrowserDialog>(form, "folderBrowserDialog").SelectedPath = Path.Combine(dir, "f");
				Click(form, "btnAddFolder", "bgwAddFolder");
				Assert.Equal(Message.FinishedAddingFilesMsg, Messages.Last());
				// Three rows: a.hwp, x.hwp and sub/y.hwp; a.docx and y.hwpx are not added.
				Assert.Equal(3, list.Items.Count);

				Field<FolderBrowserDialog>(form, "folderBrowserDialog").SelectedPath = dir;
				Call(Field<Button>(form, "btnAddFolder"), "OnClick", EventArgs.Empty);
				Click(form, "btnStop", "bgwAddFolder");
				Assert.Equal(Message.StopAddingFilesMsg, Messages.Last());
				// The exact count depends on how far the scan got before stopping.
				Assert.InRange(list.Items.Count, 3, 2000);
			});
		}

		[Fact]
		public void Window_ConvertsInBatchesWithLimitsAndMessages()
		{
			string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
			OnUi(() =>
			{
				ConverterMain form = new ConverterMain();
				ListView list = Field<ListView>(form, "listView");
				// 31 files, one more than a batch takes, so one row is left waiting.
				for (int i = 0; i < 31; i++)
					Call(form, "AddFile", MakeHwp(Path.Combine(dir, i + ".hwp"), 0, "본문 " + i));
				Field<FolderBrowserDialog>(form, "folderBrowserDialog").SelectedPath = outDir;
				Click(form, "btnSavePath");

				Click(form, "btnConvert", "bgwConvert");
				Assert.Equal(new[] { Message.LimitConvertibleFilesMsg }, Messages);
				Assert.Equal(30, list.Items.Cast<ListViewItem>().Count(item => item.SubItems[2].Text == Constants.ResultSuccess));
				Assert.Equal(new[] { "본문 7" }, ReadHwpx(Path.Combine(outDir, "7.hwpx")));

				// Only the 31st row is still waiting, and its target now lies under the file
				// 0.hwp, so the output folder can't be created and the row fails.
				Field<TextBox>(form, "txtSavePath").Text = Path.Combine(dir, "0.hwp");
				Click(form, "btnConvert", "bgwConvert");
				Assert.Equal(Constants.ResultFail, list.Items[30].SubItems[2].Text);
				Assert.Equal(Message.FailedToConvertFileMsg, Messages.Last());
				// The same-path message isn't reached through the window here, so ConversionResult
				// is checked directly.
				Assert.Equal(Message.ChangeSavePathMsg, Call(form, "ConversionResult", 33));

				Field<TextBox>(form, "txtSavePath").Text = outDir;
				for (int i = 0; i < 30; i++)
					Call(form, "AddFile", Path.Combine(dir, i + ".hwp"));
				// This is the third started batch, so after the stop the next click is expected to
				// be refused by the free-version limit.
				Call(Field<Button>(form, "btnConvert"), "OnClick", EventArgs.Empty);
				Click(form, "btnStop", "bgwConvert");
				Assert.Contains(list.Items.Cast<ListViewItem>(), item => item.SubItems[2].Text == string.Empty);

				int messages = Messages.Count;
				Click(form, "btnConvert", "bgwConvert");
				Assert.Equal(new[] { Message.LimitNumberOfConvertMsg }, Messages.Skip(messages));
			});
		}

		[Fact]
		public void Help_OpensOnlineHelpWhenItAnswersElseLocalFile()
		{
			string opened = Path.Combine(dir, "opened.txt");
			string browser = Path.Combine(dir, "browser.sh");
			// The script set as BROWSER appends each argument it receives to opened.txt, so the
			// test sees in order what help opened.
			File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
			Process.Start("chmod", "+x " + browser).WaitForExit();
			Environment.SetEnvironmentVariable("BROWSER", browser);
			string helpFile = PathManager.GetHelpPathName(null);
			File.WriteAllText(helpFile, "");
			// The listener makes the online help answer only while it is started: the button click
			// happens before it starts and opens the local .chm, and F1 opens the URL.
			TcpListener server = new TcpListener(IPAddress.Loopback, new Uri(PathManager.GetHelpUrl(null)).Port);

			OnUi(() =>
			{
				ConverterMain form = new ConverterMain();
				Click(form, "btnHelp");
				Pump(() => File.Exists(opened));
				server.Start();
				Call(form, "ConverterMain_KeyDown", form, new KeyEventArgs(Keys.F1));
				Pump(() => File.ReadAllLines(opened).Length == 2);
				server.Stop();
				File.WriteAllText(Path.Combine(dir, "Guide.chm"), "");
				// With the listener stopped, both calls fall back to Guide.chm in the given
				// folder.
				HelpUtil.DoHelp("Guide", dir);
				HelpUtil.DoDlgHelp("", "Guide", dir);
				Pump(() => File.ReadAllLines(opened).Length == 4);
			});

			Assert.Equal(new[] { helpFile, PathManager.GetHelpUrl(null), Path.Combine(dir, "Guide.chm"), Path.Combine(dir, "Guide.chm") }, File.ReadAllLines(opened));
			File.Delete(helpFile);
		}

		[Fact]
		public void Library_ConvertsThroughCli()
		{
			string src = MakeHwp(Path.Combine(dir, "a.hwp"), 0, "가나다");
			using (OWPMLConverterCli cli = new OWPMLConverterCli())
			{
				cli.SetActiveWindowHandleCli(new IntPtr(1234));
				// The two asserts show the process name is compared case-sensitively.
				Assert.True(cli.ConfirmProcessPriorityCli("HwpxConverter"));
				Assert.False(cli.ConfirmProcessPriorityCli("hwpxconverter"));

				Assert.Equal(0, cli.FileConverterCli(src, "HWP", Path.Combine(dir, "a.hwpx"), "HWPX"));
				Assert.Equal(33, cli.FileConverterCli(src, "HWP", src, "HWPX"));
			}
			Assert.Equal(new[] { "가나다" }, ReadHwpx(Path.Combine(dir, "a.hwpx")));
		}
	}
}
