using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace HwpToHwpxConverter.Controls
{
    /// <summary>
    /// 도움말 경로
    /// </summary>
    public static class PathManager
    {
        /// <summary>
        /// 온라인 도움말 주소 (App.config의 HelpUrl)
        /// </summary>
        public static string GetHelpUrl(string appName)
        {
            return ConfigurationManager.AppSettings["HelpUrl"];
        }

        /// <summary>
        /// 로컬 도움말 파일: resourceAppDir(없으면 실행 파일 폴더)의 appName(없으면 제품 이름).chm
        /// </summary>
        public static string GetHelpPathName(string appName, string resourceAppDir = null)
        {
            string dir = string.IsNullOrEmpty(resourceAppDir) ? AppDomain.CurrentDomain.BaseDirectory : resourceAppDir;
            return Path.Combine(dir, (appName ?? Application.ProductName) + ".chm");
        }
    }
}
