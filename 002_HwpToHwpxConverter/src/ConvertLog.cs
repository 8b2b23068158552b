using System;
using System.IO;

namespace HwpToHwpxConverter
{
	/// <summary>
	/// 로그 파일 생성 
	/// </summary>
	public static class ConvertLog
	{
		/// <summary>
		/// 로그 날짜 
		/// </summary>
		public static string dateTime;

		/// <summary>
		/// 로그 날짜 반환 
		/// </summary>
		/// <returns></returns>
		public static string GetDateTime()
		{
			// Returns null until SetDateTime has run, so callers that log need SetDateTime first.
			return dateTime;
		}

		/// <summary>
		/// 로그 날짜 설정
		/// </summary>
		public static void SetDateTime()
		{
			// Second-resolution stamp names the log file, so every run started within the same
			// second appends to one file.
			dateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
		}

		/// <summary>
		/// 로그 파일 헤더 설정
		/// </summary>
		public static void WriteLogHeader()
		{
			// Columns are tab-separated; each conversion line later supplies source, target,
			// reason and result in this order.
			string logHeader = "원본파일:\t변환된 파일:\t원인\t성공여부\r\n";
			Log_Info(logHeader);
		}

		/// <summary>
		/// 로그 파일 생성 
		/// </summary>
		/// <param name="strMsg"> 로그 내용 </param>
		/// <returns></returns>
		public static bool Log_Info(string strMsg)
		{
			try
			{
				string path = StringAppDataUserAppDir;

				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				// Opened in append mode so header, source path and result written by separate
				// calls end up on one line of one file.
				StreamWriter sw = new StreamWriter(path + "\\" + dateTime + ".txt", true);
				sw.Write(strMsg);
				sw.Flush();
				sw.Close();
			}
			catch (Exception)
			{
				// Logging failures are swallowed and reported only through the return value, which
				// the callers ignore.
				return false;
			}
			return true;
		}

		/// <summary>
		/// 오래된 로그파일 삭제(일 단위)
		/// </summary>
		public static void DeleteServiceLogByDay()
		{
			try
			{
				// 며칠전 로그파일 삭제 할지 여부 결정
				int DATE = 5;

				DirectoryInfo fileDir = null;

				GetDateTime();
				fileDir = new DirectoryInfo(StringAppDataUserAppDir);
				if (fileDir.Exists)
				{
					fileDir.GetDirectories();
					DateTime checkDate = DateTime.Today;
					checkDate = checkDate.AddDays(-DATE);
					checkDate.ToString("yyyyMMdd");

					foreach (FileInfo file in fileDir.GetFiles())
					{
						if (file.Extension == ".txt")
						{
							DateTime creationTime = file.CreationTime;
							checkDate = DateTime.Now;
							// Deletes any .txt in the log folder created more than 5 days before
							// now, e.g. created on the 1st at 09:00, deleted from the 6th at
							// 09:01.
							if (creationTime < checkDate.AddDays(-DATE)) file.Delete();
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 앱 데이터 
		/// </summary>
		public static string AppDataDir
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify); }
		}

		/// <summary>
		/// TALRETEC 데이터
		/// </summary>
		public static string AppDataTalretecDir
		{
			get { return String.Format("{0}\\TALRETEC\\", AppDataDir); }
		}

		/// <summary>
		/// 사용자 데이터
		/// </summary>
		public static string AppDataUserDir
		{
			get { return String.Format("{0}User\\", AppDataTalretecDir); }
		}

		/// <summary>
		/// 로그 위치 
		/// </summary>
		public static string StringAppDataUserAppDir => String.Format("{0}Log\\{1}\\", AppDataTalretecDir, "HwpxConverter");
	}
}
