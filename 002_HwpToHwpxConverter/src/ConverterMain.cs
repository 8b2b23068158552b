/*
 * Runs the converter window. The user queues .hwp files one at a time or by scanning a folder
 * tree, may pick a save folder, and converts the queue in the background through
 * OWPMLConverterCli. Each list row holds the source path, the target path and a result, and an
 * empty result marks a row still waiting, which is how a stopped or capped batch carries over to
 * the next click. Both BackgroundWorkers report through Worker_ProgressChanged on the UI thread,
 * and result messages are gathered during a run and shown once it completes.
 */
using HwpToHwpxConverter.Controls;
using HwpToHwpxConverter.Define;
using HwpToHwpxConverter.Util;
using OWPMLWrapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace HwpToHwpxConverter
{
	/// <summary>
	/// 변환기 메인 화면
	/// </summary>
	public partial class ConverterMain : Form
	{
		/// <summary>
		/// 이번 실행에서 변환한 횟수
		/// </summary>
		private int convertCount = 0;

		/// <summary>
		/// 변환 대기 파일이 한 번에 변환할 수 있는 수보다 많은지 여부
		/// </summary>
		private bool limitExceeded = false;

		/// <summary>
		/// 이번 변환에서 보여줄 메시지
		/// </summary>
		private List<string> resultMessages = new List<string>();

		public ConverterMain()
		{
			InitializeComponent();
			columnHwpx.Width = Constants.HwpxPathColumnWidth;
			columnResult.Width = Constants.ResultColumnWidth;
			listView.DoubleBuffered(true);
		}

		/// <summary>
		/// 사용 기간 확인
		/// </summary>
		private void ConverterMain_Load(object sender, EventArgs e)
		{
			// ParseExact with the invariant culture keeps '/' a literal slash instead of the
			// user's date separator; the last allowed day still runs with a notice, and only later
			// days close the form.
			DateTime endDate = DateTime.ParseExact(Constants.EndDate, "yyyy/MM/dd", CultureInfo.InvariantCulture);
			if (DateTime.Today > endDate)
			{
				MessageBoxEx.Show(Message.ExpiredMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Close();
			}
			else if (DateTime.Today == endDate)
			{
				MessageBoxEx.Show(Message.ExpriationForTodayMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// F1 도움말
		/// </summary>
		private void ConverterMain_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
				HelpUtil.DoHelp();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			HelpUtil.DoHelp();
		}

		private void btnAddFile_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) != DialogResult.OK)
				return;

			foreach (string fileName in openFileDialog.FileNames)
				AddFile(fileName);
		}

		private void btnAddFolder_Click(object sender, EventArgs e)
		{
			// IsBusy is tested first so a running scan doesn't even open the dialog;
			// RunWorkerAsync on a busy worker would throw InvalidOperationException.
			if (bgwAddFolder.IsBusy || folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
				return;

			bgwAddFolder.RunWorkerAsync(folderBrowserDialog.SelectedPath);
		}

		private void btnSavePath_Click(object sender, EventArgs e)
		{
			// The save path shares folderBrowserDialog with folder adding, so the dialog opens at
			// whichever folder was chosen last.
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
				txtSavePath.Text = folderBrowserDialog.SelectedPath;
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			// Cancellation is cooperative: CancelAsync only sets CancellationPending, which each
			// DoWork loop checks before its next file, so the file in progress finishes first, and
			// RunWorkerAsync clears the flag, so calling this on an idle worker has no lasting
			// effect.
			bgwAddFolder.CancelAsync();
			bgwConvert.CancelAsync();
		}

		/// <summary>
		/// 변환 대기 파일을 최대 MaxConvertCount개까지 변환
		/// </summary>
		private void btnConvert_Click(object sender, EventArgs e)
		{
			if (bgwConvert.IsBusy)
				return;

			// In the free build the cap counts started batches, not files: convertCount grows once
			// for each click that starts a run.
			if (Constants.IsFreeVersion && convertCount >= Constants.ConvertCount)
			{
				MessageBoxEx.Show(Message.LimitNumberOfConvertMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			List<ListViewItem> items = new List<ListViewItem>();
			foreach (ListViewItem item in listView.Items)
			{
				// Column 2 is the result, so rows that already succeeded or failed are never
				// queued again by a later click.
				if (item.SubItems[2].Text == string.Empty)
					items.Add(item);
			}
			if (items.Count == 0)
				return;

			// Example: with a cap of 30 and 31 waiting rows, the last row is dropped from this
			// batch, keeps its empty result, and limitExceeded makes the completion handler warn
			// about it.
			limitExceeded = items.Count > Constants.MaxConvertCount;
			if (limitExceeded)
				items.RemoveRange(Constants.MaxConvertCount, items.Count - Constants.MaxConvertCount);

			foreach (ListViewItem item in items)
				item.SubItems[1].Text = GetTargetPath(item.Text);

			convertCount++;
			resultMessages.Clear();
			// Handle is read here on the UI thread, since reading it on the worker would be a
			// cross-thread control access; the handle and items travel to the worker in one array.
			bgwConvert.RunWorkerAsync(new object[] { Handle, items });
		}

		/// <summary>
		/// 목록에 HWP 파일 추가
		/// </summary>
		private void AddFile(string path)
		{
			// The extension test ignores case, so .HWP passes; other files warn and are not added,
			// and the same path can be queued more than once.
			if (!string.Equals(Path.GetExtension(path), ".hwp", StringComparison.CurrentCultureIgnoreCase))
			{
				MessageBoxEx.Show(Message.UnsupportedFileFormatMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			listView.Items.Add(new ListViewItem(new string[] { path, GetTargetPath(path), string.Empty }));
		}

		/// <summary>
		/// 변환 파일 경로: 저장 폴더(없으면 원본 폴더)에 같은 이름의 .hwpx
		/// </summary>
		private string GetTargetPath(string path)
		{
			// Example: with no save folder, C:\docs\a.hwp maps to C:\docs\a.hwpx; with D:\out
			// chosen, it maps to D:\out\a.hwpx.
			string dir = txtSavePath.Text == string.Empty ? Path.GetDirectoryName(path) : txtSavePath.Text;
			return Path.Combine(dir, Path.GetFileNameWithoutExtension(path) + ".hwpx");
		}

		/// <summary>
		/// 변환 결과에 따른 메시지 (없으면 null)
		/// </summary>
		private string ConversionResult(int result)
		{
			// Only the same-path, file I/O and output-folder codes have a message; any other
			// nonzero code still marks the row failed but adds nothing.
			switch ((HwpFilterResult)result)
			{
				case HwpFilterResult.HNC_EXIT_SAME_FILE_PATH:
					return Message.ChangeSavePathMsg;
				case HwpFilterResult.HNC_EXIT_FILE_IO:
				case HwpFilterResult.HNC_EXIT_FAIL_TO_CREATE_OUTPUT_DIR:
					return Message.FailedToConvertFileMsg;
			}
			return null;
		}

		/// <summary>
		/// 폴더 안의 HWP 파일 찾기
		/// </summary>
		private void bgwAddFolder_DoWork(object sender, DoWorkEventArgs e)
		{
			// EnumerateFiles yields paths while it walks the tree, so a stop request is seen
			// between files rather than after the whole tree is listed.
			foreach (string path in Directory.EnumerateFiles((string)e.Argument, "*", SearchOption.AllDirectories))
			{
				if (bgwAddFolder.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				if (string.Equals(Path.GetExtension(path), ".hwp", StringComparison.CurrentCultureIgnoreCase))
					bgwAddFolder.ReportProgress((int)ResultCode.RESULT_CODE_ADDING_FILE, path);
			}
			// Reached only when the scan ran to the end; a cancelled scan returns earlier, so the
			// user sees the stop message instead.
			bgwAddFolder.ReportProgress((int)ResultCode.RESULT_CODE_END_ADDING_FILE);
		}

		private void bgwAddFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
				MessageBoxEx.Show(Message.StopAddingFilesMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// 파일 변환
		/// </summary>
		private void bgwConvert_DoWork(object sender, DoWorkEventArgs e)
		{
			object[] args = (object[])e.Argument;
			using (OWPMLConverterCli cli = new OWPMLConverterCli())
			{
				// The converter lives only on the worker thread and is disposed when the batch
				// ends or is stopped.
				cli.SetActiveWindowHandleCli((IntPtr)args[0]);
				cli.ConfirmProcessPriorityCli(Process.GetCurrentProcess().ProcessName);
				foreach (ListViewItem item in (List<ListViewItem>)args[1])
				{
					if (bgwConvert.CancellationPending)
					{
						// Tells the UI thread that the batch was cut short so the cap warning is
						// dropped.
						bgwConvert.ReportProgress((int)ResultCode.RESULT_CODE_STOP_CONVERTING_FILE);
						e.Cancel = true;
						return;
					}
					// Returns a HwpFilterResult code, 0 on success; the row itself is updated by
					// the progress handler, not here.
					int result = cli.FileConverterCli(item.Text, "HWP", item.SubItems[1].Text, "HWPX");
					bgwConvert.ReportProgress((int)ResultCode.RESULT_CODE_CONVERTING_FILE, new object[] { item, result });
				}
			}
		}

		private void bgwConvert_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The cap warning is added last, so it appears after any conversion messages.
			if (limitExceeded)
				resultMessages.Add(Message.LimitConvertibleFilesMsg);
			foreach (string message in resultMessages)
				MessageBoxEx.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// 파일 추가, 변환 진행 상황 표시
		/// </summary>
		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			switch ((ResultCode)e.ProgressPercentage)
			{
				case ResultCode.RESULT_CODE_ADDING_FILE:
					AddFile((string)e.UserState);
					break;
				case ResultCode.RESULT_CODE_END_ADDING_FILE:
					MessageBoxEx.Show(Message.FinishedAddingFilesMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;
				case ResultCode.RESULT_CODE_CONVERTING_FILE:
					object[] state = (object[])e.UserState;
					int result = (int)state[1];
					((ListViewItem)state[0]).SubItems[2].Text = result == 0 ? Constants.ResultSuccess : Constants.ResultFail;
					// Each distinct message is kept once, so many files failing the same way give
					// one box at the end.
					string message = ConversionResult(result);
					if (message != null && !resultMessages.Contains(message))
						resultMessages.Add(message);
					break;
				// Clearing limitExceeded keeps the completion handler from also warning about the
				// cap for a batch the user halted.
				case ResultCode.RESULT_CODE_STOP_CONVERTING_FILE:
					// 남은 파일은 결과가 비어 있어 다음 변환에서 처리
					limitExceeded = false;
					break;
			}
		}
	}
}
