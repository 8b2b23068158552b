/*
 * Starts the single-instance GUI when run with no arguments, or converts HWP files to HWPX from
 * the command line. Before either mode it deletes old logs and checks the registry for a required
 * office installation, and exits with a warning if none is found. In command-line mode, one
 * argument converts a file, or every .hwp file found under a folder, into the source's own folder.
 * Two arguments name a target file or folder. An assembly-resolve handler extracts the converter
 * library from embedded resources into the temp folder, and each conversion appends one
 * tab-separated row to the timestamped log.
 */
using HwpToHwpxConverter.Controls;
using HwpToHwpxConverter.Util;
using Microsoft.Win32;
using OWPMLWrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

namespace HwpToHwpxConverter
{
    /// <summary>
    /// 실행 메인 
    /// </summary>
    static class Program
	{
        /// <summary>
        /// 프로그램 시작 지점
        /// </summary>
        [STAThread]
		static void Main(string[] args)
		{
			//로그 생성 전 이전 로그파일 정리
			ConvertLog.DeleteServiceLogByDay();

			// A failed check stops both modes. The log timestamp is set first because Log_Info
			// names the log file after it.
			if (!CheckProductCertification())
			{
				ConvertLog.SetDateTime();
				string errorMessage = "Hwpx 변환기를 실행할 수 없습니다. 이 프로그램을 사용하려면 한컴오피스 2014 VP 이상의 버전이 설치되어 있어야 합니다.";
				ConvertLog.Log_Info($"{errorMessage}\t");
				MessageBoxEx.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			int argCount = args.Length;
			//GUI로 실행

			if (argCount == 0)
			{
				//중복실행 방지
				bool onlyInstance = false;
				// The mutex is named after the product, so onlyInstance is false when another
				// process already owns it, and the second copy only shows a warning.
				Mutex mutex = new Mutex(true, Application.ProductName, out onlyInstance);
				if (onlyInstance)
				{
					//임시파일 삭제
					RemoveTempFile();
					// The handler is attached before the main form is created so the converter
					// library can be found when its types are first needed.
					AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
					ApplicationStart();
					// 다른 프로세스에서 안쓰도록 mutex 지움
					mutex.ReleaseMutex();
				}
				else
				{
					ConvertLog.SetDateTime();
					MessageBoxEx.Show("프로그램이 이미 실행 중이므로 프로그램을 시작할 수 없습니다.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return;
			}

			//CLI로 실행
			ConvertLog.SetDateTime();

			// With the timestamp set, the header row starts a new log file named after the current
			// second, and later calls append to it.
			ConvertLog.WriteLogHeader();

			// 기존 임시파일 삭제
			RemoveTempFile();
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

			// Only one or two arguments lead to conversion; any other count leaves just the header
			// in the log.
			if (argCount == 1)
			{
				string path = args[0];

				if (IsExistPath(path))
				{
					try
					{
						//폴더일 경우
						if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
						{
							List<string> pathList = DirSearch(path);

							foreach (var item in pathList)
							{
								// The output keeps the source folder and name with the extension
								// swapped, e.g. C:\docs\a.hwp becomes C:\docs\a.hwpx.
								string fileName = Path.GetFileNameWithoutExtension(item);
								fileName += ".hwpx";
								string downPath = Path.Combine(Path.GetDirectoryName(item), fileName);

								// The source path and a tab open a log row that ConvertFile
								// finishes with target, reason and result.
								ConvertLog.Log_Info(item + "\t");
								ConvertFile(item, "HWP", downPath, "HWPX");
							}
						}
						else
						{
							//단일 파일
							string fileName = Path.GetFileNameWithoutExtension(path);
							fileName += ".hwpx";

							string downPath = Path.Combine(Path.GetDirectoryName(path), fileName);

							ConvertLog.Log_Info(path + "\t");
							ConvertFile(path, "HWP", downPath, "HWPX");
						}
					}
					catch (Exception e)
					{
						// Because the loop sits inside the try, an exception here also ends the
						// remaining files of a folder run.
						ConvertLog.Log_Info(e.Message);
					}
				}
			}
			else if (argCount == 2)
			{
				string srcPath = args[0];
				string desPath = args[1];

				if (IsExistPath(srcPath))
				{
					try
					{
						if ((File.GetAttributes(srcPath) & FileAttributes.Directory) == FileAttributes.Directory)
						{
							// 폴더일 경우
							if (IsExistPath(desPath))
							{
								// Subfolders are searched too, but every output lands directly in
								// desPath whichever subfolder its source came from.
								List<string> pathList = DirSearch(srcPath);
								foreach (var path in pathList)
								{
									string fileName = Path.GetFileNameWithoutExtension(path) + ".hwpx";
									String downPath = desPath + "\\" + fileName;
									ConvertLog.Log_Info(path + "\t");
									ConvertFile(path, "HWP", downPath, "HWPX");
								}
							}
						}
						else
						{
							//단일  파일
							if (string.Equals(Path.GetExtension(srcPath), ".hwp", StringComparison.CurrentCultureIgnoreCase))
							{
								// A target without an extension is rejected as an invalid path,
								// while a target with any extension other than .hwpx is reported
								// as unsupported.
								if (Path.GetExtension(desPath) != string.Empty)
								{
									if (string.Equals(Path.GetExtension(desPath), ".hwpx", StringComparison.CurrentCultureIgnoreCase))
									{
										ConvertLog.Log_Info(srcPath + "\t");
										ConvertFile(srcPath, "HWP", desPath, "HWPX");
									}
									else
									{
										ConvertLog.Log_Info("지원하지 않는 파일 형식입니다.");
									}
								}
								else
								{
									ConvertLog.Log_Info("지정한 파일 경로가 올바르지 않습니다. 다른 경로를 입력하세요.");
								}
							}
							else
							{
								ConvertLog.Log_Info("지원하지 않는 파일 형식입니다.");
							}
						}
					}
					catch (Exception e)
					{
						ConvertLog.Log_Info(e.Message);
					}
				}
			}
		}

		/// <summary>
		/// 기존 임시파일 삭제
		/// </summary>
		private static void RemoveTempFile()
		{
			try
			{
				// Deleting the extracted copy at startup makes Load write a fresh one from the
				// embedded resource on the first resolve.
				string tmpPath = Path.GetTempPath() + "OWPMLConverterLib.dll";
				if (File.Exists(tmpPath))
				{
					File.Delete(tmpPath);
				}
			}
			catch (Exception e)
			{
				ConvertLog.Log_Info(e.Message);
			}
		}

		/// <summary>
		/// Assembly Load
		/// </summary>
		/// <param name="dllName"></param>
		/// <returns></returns>
		private static Assembly Load(string dllName)
		{
			byte[] data = null;
			string resourceName = "HwpxConverter.ref." + dllName;

			using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
			{
				data = new byte[stream.Length];
				stream.Read(data, 0, (int)stream.Length);
			}

			bool exist = false;
			string temp = "";
			using (SHA1CryptoServiceProvider SHA1 = new SHA1CryptoServiceProvider())
			{
				// Hashes are compared as hex strings without dashes, and an identical temp copy is
				// reused instead of being rewritten.
				string resourceHash = BitConverter.ToString(SHA1.ComputeHash(data)).Replace("-", string.Empty);

				temp = Path.GetTempPath() + dllName;

				if (File.Exists(temp))
				{
					byte[] baTemp = File.ReadAllBytes(temp);
					string tempHash = BitConverter.ToString(SHA1.ComputeHash(baTemp)).Replace("-", string.Empty);

					// 해쉬값이 같으면 pass
					if (resourceHash == tempHash)
					{
						exist = true;
					}
					else
					{
						exist = false;
					}
				}
				else
				{
					exist = false;
				}
			}
			//파일명을 넣어준 위치에 dll 파일 생성
			if (!exist)
			{
				File.WriteAllBytes(temp, data);
			}
			// LoadFile reads from the temp path, so the bytes must already be written there at
			// this point.
			return Assembly.LoadFile(temp);
		}

		/// <summary>
		/// Assembly Resolve
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			//dll 로드시 파일명을 넣어줌
			if (new AssemblyName(args.Name).Name != "OWPMLConverterLib")
				return null;
			// Requests for any other assembly get null above, which leaves them to the runtime's
			// normal lookup.
			return Load("OWPMLConverterLib.dll");
		}

		/// <summary>
		/// Convert GUI 실행 
		/// </summary>
		private static void ApplicationStart()
		{
			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				// Run blocks until the main form closes, after which Main releases the mutex.
				Application.Run(new ConverterMain());
			}
			catch (Exception e)
			{
				MessageBoxEx.Show(e.Message);
			}
		}

		/// <summary>
		/// OwpmlConverter 라이브러리 호출하여 파일 변환 
		/// </summary>
		/// <param name="srcPath"> 원본 파일 </param>
		/// <param name="srcFormat"> 원본 포멧 </param>
		/// <param name="desPath"> 변환 파일 </param>
		/// <param name="desFormat"> 변환 포멧 </param>
		static void ConvertFile(string srcPath, string srcFormat, string desPath, string desFormat)
		{
			OWPMLConverterCli cli = new OWPMLConverterCli();
			string processName = Process.GetCurrentProcess().ProcessName;
			// Called before each conversion with this process's name.
			cli.ConfirmProcessPriorityCli(processName);
			// The library returns an integer code where 0 means success, and both the reason text
			// and the success flag are derived from it.
			int result = cli.FileConverterCli(srcPath, srcFormat, desPath, desFormat);
			string successOrFail = "";
			// Any non-zero library code counts as failure; its text comes from
			// GetConvertResultString.
			if (result != 0)
				successOrFail = Constants.ResultFail;
			else
				successOrFail = Constants.ResultSuccess;

			// Codes without a listed text give an empty reason, which leaves that log column
			// blank.
			string convertResult = ConverterValue.GetConvertResultString(result);
			// Example row, continuing the source path written earlier: C:\docs\a.hwp, tab,
			// C:\docs\a.hwpx, tab, the reason for code 0, tab, the success text.
			ConvertLog.Log_Info(desPath + "\t" + convertResult + "\t" + successOrFail + "\r\n");
		}

		/// <summary>
		/// dir에서 문서 파일만 30개만 찾음 
		/// </summary>
		/// <param name="sDir">지정 경로</param>
		/// <param name="pathList"></param>
		/// <returns></returns>
		private static List<string> DirSearch(string sDir, List<string> pathList = null)
		{
			// One list is shared across the recursive calls so the count limit applies to the
			// whole tree.
			if (pathList == null)
				pathList = new List<string>();

			// Testing for equality is enough because additions stop exactly when the count reaches
			// the limit.
			if (pathList.Count == Constants.MaxConvertCount)
			{
				return pathList;
			}
			DirectoryInfo dir = new DirectoryInfo(sDir);

			// Subfolders are searched depth-first before this folder's own files, so once the
			// limit is reached the top folder's files can be left out.
			foreach (string d in Directory.GetDirectories(sDir))
			{
				DirSearch(d, pathList);
			}
			foreach (FileInfo f in dir.GetFiles())
			{
				if (pathList.Count == Constants.MaxConvertCount)
				{
					break;
				}

				// The match ignores case, so .HWP counts, while .hwpx files never match.
				if (String.Equals(Path.GetExtension(f.FullName), ".hwp", StringComparison.CurrentCultureIgnoreCase))
				{
					pathList.Add(f.FullName);
				}
			}
			return pathList;
		}

		/// <summary>
		/// 입력한 경로에 파일 유무 확인
		/// </summary>
		private static bool IsExistPath(string path)
		{
			try
			{
				//폴더인 경우
				if (Directory.Exists(path) || (Path.GetExtension(path) == String.Empty && !File.Exists(path)))
				{
					// A path counts as a folder if one exists there, or if it has no extension and
					// no file of that name. For example, C:\out with nothing there takes this
					// branch and fails.
					DirectoryInfo dir = new DirectoryInfo(path);
					if (!dir.Exists)
					{
						ConvertLog.Log_Info("지정한 파일 경로가 존재하지 않습니다. 다른 경로를 입력하세요.");
						return false;
					}
				}
				else
				{
					// Any path with an extension must be an existing file.
					if (!File.Exists(path))
					{
						ConvertLog.Log_Info("지정한 경로에 파일이 없습니다. 다른 경로를 입력하세요.");
						return false;
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions, such as those from malformed paths, are logged and the path is
				// treated as missing.
				ConvertLog.Log_Info(e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 컴퓨터에 한컴오피스 2014VP 이상 설치 여부 확인
		/// </summary>
		/// <returns></returns>
		private static bool CheckProductCertification()
		{
			try
			{
				string path;
				if (Environment.Is64BitOperatingSystem)
				{
					// On 64-bit Windows the 32-bit registry view is read through Wow6432Node.
					path = @"SOFTWARE\Wow6432Node\TALRETEC\SHARED";
				}
				else
				{
					path = @"SOFTWARE\TALRETEC\SHARED";
				}
				// If the key is absent, OpenSubKey returns null; the following call then throws
				// and the catch below makes the method return false.
				using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path))
				{
					string[] valNames = key.GetValueNames();
					foreach (string value in valNames)
					{
						// The presence of any one of these value names is enough to pass.
						if (value == "Talretec Path90"
							|| value == "Talretec Path96"
							|| value == "Talretec Path100"
							|| value == "Talretec Path110"
							|| value == "Talretec Path120")
						{
							return true;
						}
					}
				}
			}
			catch
			{

			}

			return false;
		}
	}
}
