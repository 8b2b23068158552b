/*
 * Opens application help by trying web help first and falling back to a local HTML Help file. Web
 * help is attempted only when the default http handler is acceptable and InternetCheckConnection
 * reports a connection; the URL is then launched through ShellExecute. Otherwise HtmlHelpW is
 * called on the help file from PathManager. DoDlgHelp picks a topic when given "/topic", and the
 * file also builds a feedback URL from a product name and the OS name read from the registry.
 */
using System;
using System.Text;
using System.Windows.Forms;

using System.Diagnostics;
using System.IO;

namespace HwpToHwpxConverter.Controls
{
    public static class HelpUtil
    {
        #region helpfile
        public static void DoDlgHelp(string relativeHelp, string appName = null, string resourceAppDir = null)
        {
            // Only a value starting with '/' selects a topic; an empty value or any other value
            // opens the general help page.
            if (string.IsNullOrEmpty(relativeHelp))
                DoHelp(appName, resourceAppDir);
            else if (relativeHelp[0] != '/')
                DoHelp(appName, resourceAppDir);
            else
            {
                StringBuilder sb = new StringBuilder();
                // For relativeHelp "/a.htm" the web address becomes "<help url>#t=a.htm", because
                // Substring(1) drops the slash; the unchanged "/a.htm" is passed on for the local
                // help path.
                sb.AppendFormat("{0}#t={1}", PathManager.GetHelpUrl(appName), relativeHelp.Substring(1));
                DoHelp(sb.ToString(), PathManager.GetHelpPathName(appName, resourceAppDir), relativeHelp, appName, resourceAppDir);
            }
        }

        public static void DoHelp(string appName = null, string resourceAppDir = null) //Ctrl+F1, Help 버튼
        {
            DoHelp(PathManager.GetHelpUrl(appName), PathManager.GetHelpPathName(appName, resourceAppDir), null, appName, resourceAppDir);
        }

        private static void DoHelp(string url, string pathName, string relativeHelp, string appName = null, string resourceAppDir = null)
        {
            // Local help is opened only when web help fails, so a single help request never opens
            // both.
            if (DoWebHelp(url) == true)
            {
                return;
            }

            DoHtmlHelp(pathName, relativeHelp, appName, resourceAppDir);
        }

        private static bool DoWebHelp(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.Assert(false, "url을 알 수 없음");
                return false;
            }

            if (!IsSupportWebHelp())
                return false;

            // Only Success lets the browser launch; ConnectionCheck returns either Success or
            // Fail.
            if (CheckEnableWeb(url, "IDS_InternetCheck", "IDS_InternetCheckTitle") != EnableWebState.Success)
                return false;

            IntPtr result = NativeMethods.ShellExecute(new IntPtr(0), "open", url, null, null, NativeMethods.ShowCommands.SW_SHOW);
            // ShellExecute returns a value above 32 on success and a small error code otherwise.
            return result.ToInt32() > 32; //반환값 메뉴얼 참조. 
        }

        private static bool DoHtmlHelp(string pathName, string relativeHelp, string appName = null, string resourceAppDir = null)
        {
            if (string.IsNullOrEmpty(pathName))
            {
                Debug.Assert(false, "pathName을 알 수 없음");
                return false;
            }

            if (File.Exists(pathName) == false)
                return false;
            
            StringBuilder sb = new StringBuilder();
            // The string is rebuilt from PathManager rather than from pathName; both callers pass
            // that same value. With path P and relativeHelp "/a.htm" it reads "P::/a.htm".
            if (string.IsNullOrEmpty(relativeHelp))
                sb.AppendFormat("{0}", PathManager.GetHelpPathName(appName, resourceAppDir));
            else
                sb.AppendFormat("{0}::{1}", PathManager.GetHelpPathName(appName, resourceAppDir),  relativeHelp);
            // The HtmlHelpW result is not checked, so true means only that the file existed and
            // the call was made.
            NativeMethods.HtmlHelpW(new IntPtr(0), sb.ToString(), NativeMethods.HTMLHelpCommand.HH_DISPLAY_TOPIC, new IntPtr(0));
            return true;
        }


        private static bool IsSupportWebHelp()
        {
            uint sizeOfExecutablePath = 0;
            // With a null buffer AssocQueryString stores the needed length in sizeOfExecutablePath
            // and returns 1 (S_FALSE); the second call fills a buffer of that length and must
            // return 0 (S_OK).
            if (NativeMethods.AssocQueryString(
                NativeMethods.ASSOCF.ASSOCF_NONE ,
                NativeMethods.ASSOCSTR.ASSOCSTR_EXECUTABLE,
                "http",
                "open",
                null,
                ref sizeOfExecutablePath) != 1)
            {
                Debug.Assert(false);
                return false;
            }

            StringBuilder executablePath = new StringBuilder((int)sizeOfExecutablePath);
            if (NativeMethods.AssocQueryString(
                NativeMethods.ASSOCF.ASSOCF_NONE,
                NativeMethods.ASSOCSTR.ASSOCSTR_EXECUTABLE,
                "http",
                "open",
                executablePath,
                ref sizeOfExecutablePath) != 0)
            {
                Debug.Assert(false);
                return false;
            }

            string path =  executablePath.ToString();
            // Internet Explorer below major version 8 rejects web help; any other handler is
            // accepted whatever its version.
            if (Path.GetFileNameWithoutExtension(path) == "iexplore" &&
                FileVersionInfo.GetVersionInfo(path).FileMajorPart < 8 )
            {
                return false;
            }

            return true;
        }
        #endregion


        public static EnableWebState CheckEnableWeb(string url, string messageKey, string titleKey, bool isDelayShow = false)
        {
            return ConnectionCheck(url,  messageKey, titleKey);
        }

        private static EnableWebState ConnectionCheck(string url, string message, string title)
        {
            // Flag 1 makes InternetCheckConnection try a real connection to the URL's host.
            int freq = 1;

            bool haveConnection = NativeMethods.InternetCheckConnection(url, freq, 0);

            EnableWebState enable = EnableWebState.Success;

            if (haveConnection == false)
            {
                enable = EnableWebState.Fail;
            }

            return enable;
        }

        /// <summary>
        /// Given url "U", versionNum "1.0" and productName "Hwp", this returns
        /// "U?prdtNm=1.0&amp;osNm=&lt;product name&gt; (&lt;OS version
        /// string&gt;)&amp;csCtgrCd=001001005"; any product name not listed gets "001001001".
        /// </summary>
        private static string GetUserFeedbackUrl(string url, string versionNum, string productName)
        {
            Debug.Assert(!string.IsNullOrEmpty(url));
            Debug.Assert(!string.IsNullOrEmpty(versionNum));
            Debug.Assert(!string.IsNullOrEmpty(productName));

            OperatingSystem osInfo = Environment.OSVersion;

            string prdtNm = string.Format("prdtNm={0}", versionNum);
            string osNm = string.Format("osNm={0} ({1})", GetOSProductName(), osInfo.VersionString);
            string csCtgrCd = string.Empty;
            switch (productName)
            {
                case "Hwp":
                    csCtgrCd = "001001005"; break;
                case "HCell":
                    csCtgrCd = "001001006"; break;
                case "HShow":
                    csCtgrCd = "001001007"; break;
                case "Hword":
                    csCtgrCd = "001001009"; break;
                case "Hpdf":
                    csCtgrCd = "001001010"; break;
                default:
                    csCtgrCd = "001001001"; break;
            }
            string csCtgrCdStr = string.Format("csCtgrCd={0}", csCtgrCd);

            string wellformedUrl = string.Format("{0}?{1}&{2}&{3}", url, prdtNm, osNm, csCtgrCdStr);

            byte[] bytes = Encoding.Default.GetBytes(wellformedUrl);
            wellformedUrl = Encoding.UTF8.GetString(bytes);   // 한글유니코드 처리를 위한 인코딩
            return wellformedUrl;
        }

        // Windows 버전 확인해서 OS 제품 이름 얻어옴.
        private static string GetOSProductName()
        {
            string osProduct = string.Empty;

            // Reads ProductName under HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion and
            // returns an empty string when the key is not valid or the value is missing.
            Registry regKey = new Registry(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false, Registry.RootKeyType.LocalMachine);
            if (regKey.IsValid() && regKey.GetValue("ProductName") != null)
                osProduct = regKey.GetValue("ProductName").ToString();

            return osProduct;
        }
    }
}
