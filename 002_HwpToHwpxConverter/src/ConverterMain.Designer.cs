namespace HwpToHwpxConverter
{
	partial class ConverterMain
	{
		/// <summary>
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		/// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form 디자이너에서 생성한 코드

		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다.
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView = new System.Windows.Forms.ListView();
			this.columnHwp = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHwpx = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnResult = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.btnAddFile = new System.Windows.Forms.Button();
			this.btnAddFolder = new System.Windows.Forms.Button();
			this.lblSavePath = new System.Windows.Forms.Label();
			this.txtSavePath = new System.Windows.Forms.TextBox();
			this.btnSavePath = new System.Windows.Forms.Button();
			this.btnConvert = new System.Windows.Forms.Button();
			this.btnStop = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.bgwAddFolder = new System.ComponentModel.BackgroundWorker();
			this.bgwConvert = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHwp,
			this.columnHwpx,
			this.columnResult});
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(12, 41);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(560, 280);
			this.listView.TabIndex = 2;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			// 
			// columnHwp
			// 
			this.columnHwp.Text = "HWP 파일";
			this.columnHwp.Width = 242;
			// 
			// columnHwpx
			// 
			this.columnHwpx.Text = "HWPX 파일";
			// 
			// columnResult
			// 
			this.columnResult.Text = "결과";
			// 
			// btnAddFile
			// 
			this.btnAddFile.Location = new System.Drawing.Point(12, 12);
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.Size = new System.Drawing.Size(90, 23);
			this.btnAddFile.TabIndex = 0;
			this.btnAddFile.Text = "파일 추가";
			this.btnAddFile.UseVisualStyleBackColor = true;
			this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
			// 
			// btnAddFolder
			// 
			this.btnAddFolder.Location = new System.Drawing.Point(108, 12);
			this.btnAddFolder.Name = "btnAddFolder";
			this.btnAddFolder.Size = new System.Drawing.Size(90, 23);
			this.btnAddFolder.TabIndex = 1;
			this.btnAddFolder.Text = "폴더 추가";
			this.btnAddFolder.UseVisualStyleBackColor = true;
			this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
			// 
			// lblSavePath
			// 
			this.lblSavePath.AutoSize = true;
			this.lblSavePath.Location = new System.Drawing.Point(12, 332);
			this.lblSavePath.Name = "lblSavePath";
			this.lblSavePath.Size = new System.Drawing.Size(57, 12);
			this.lblSavePath.TabIndex = 3;
			this.lblSavePath.Text = "저장 경로";
			// 
			// txtSavePath
			// 
			this.txtSavePath.Location = new System.Drawing.Point(75, 329);
			this.txtSavePath.Name = "txtSavePath";
			this.txtSavePath.ReadOnly = true;
			this.txtSavePath.Size = new System.Drawing.Size(401, 21);
			this.txtSavePath.TabIndex = 4;
			// 
			// btnSavePath
			// 
			this.btnSavePath.Location = new System.Drawing.Point(482, 327);
			this.btnSavePath.Name = "btnSavePath";
			this.btnSavePath.Size = new System.Drawing.Size(90, 23);
			this.btnSavePath.TabIndex = 5;
			this.btnSavePath.Text = "찾아보기";
			this.btnSavePath.UseVisualStyleBackColor = true;
			this.btnSavePath.Click += new System.EventHandler(this.btnSavePath_Click);
			// 
			// btnConvert
			// 
			this.btnConvert.Location = new System.Drawing.Point(290, 360);
			this.btnConvert.Name = "btnConvert";
			this.btnConvert.Size = new System.Drawing.Size(90, 23);
			this.btnConvert.TabIndex = 6;
			this.btnConvert.Text = "변환";
			this.btnConvert.UseVisualStyleBackColor = true;
			this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
			// 
			// btnStop
			// 
			this.btnStop.Location = new System.Drawing.Point(386, 360);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(90, 23);
			this.btnStop.TabIndex = 7;
			this.btnStop.Text = "중지";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(482, 360);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(90, 23);
			this.btnHelp.TabIndex = 8;
			this.btnHelp.Text = "도움말";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "HWP 문서 (*.hwp)|*.hwp";
			this.openFileDialog.Multiselect = true;
			// 
			// bgwAddFolder
			// 
			this.bgwAddFolder.WorkerReportsProgress = true;
			this.bgwAddFolder.WorkerSupportsCancellation = true;
			this.bgwAddFolder.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwAddFolder_DoWork);
			this.bgwAddFolder.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Worker_ProgressChanged);
			this.bgwAddFolder.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwAddFolder_RunWorkerCompleted);
			// 
			// bgwConvert
			// 
			this.bgwConvert.WorkerReportsProgress = true;
			this.bgwConvert.WorkerSupportsCancellation = true;
			this.bgwConvert.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwConvert_DoWork);
			this.bgwConvert.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Worker_ProgressChanged);
			this.bgwConvert.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwConvert_RunWorkerCompleted);
			// 
			// ConverterMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 395);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.btnAddFile);
			this.Controls.Add(this.btnAddFolder);
			this.Controls.Add(this.lblSavePath);
			this.Controls.Add(this.txtSavePath);
			this.Controls.Add(this.btnSavePath);
			this.Controls.Add(this.btnConvert);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.btnHelp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "ConverterMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HWPX 변환기";
			this.Load += new System.EventHandler(this.ConverterMain_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConverterMain_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHwp;
		private System.Windows.Forms.ColumnHeader columnHwpx;
		private System.Windows.Forms.ColumnHeader columnResult;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.Button btnAddFolder;
		private System.Windows.Forms.Label lblSavePath;
		private System.Windows.Forms.TextBox txtSavePath;
		private System.Windows.Forms.Button btnSavePath;
		private System.Windows.Forms.Button btnConvert;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.ComponentModel.BackgroundWorker bgwAddFolder;
		private System.ComponentModel.BackgroundWorker bgwConvert;
	}
}
