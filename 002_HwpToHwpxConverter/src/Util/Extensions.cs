/*
 * Lets any control switch on double buffering by setting its non-public DoubleBuffered property
 * through reflection.
 */
using System.Reflection;
using System.Windows.Forms;

namespace HwpToHwpxConverter.Util
{
	/// <summary>
	/// 컨트롤 더블버퍼 설정
	/// </summary>
	public static class Extensions
	{
		public static void DoubleBuffered(this Control control, bool enabled)
		{
			var prop = control.GetType().GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance);
			prop.SetValue(control, enabled, null);
		}
	}
}
