/*
 * Wraps a natively allocated converter object for managed callers. The constructor allocates and
 * constructs it, FileConverterCli forwards paths and formats to the native conversion along with
 * the window handle last set, and Dispose destroys and frees it.
 */
using System;

namespace OWPMLWrapper
{
    public class OWPMLConverterCli : IDisposable
    {
        private unsafe OwpmlConverterLib* owpmlConverterLib;
        private unsafe HWND__* hRequestWnd;

        private bool confirmed;

        unsafe public OWPMLConverterCli()
        {
            // Allocates 1 byte. If that yields null, construction is skipped and the field stays
            // null.
            OwpmlConverterLib* owpmlConverterLib = (OwpmlConverterLib*)ConverterNative.New(1u);
            OwpmlConverterLib* constructed;
            try
            {
                constructed = owpmlConverterLib != null
                    ? ConverterNative.ConstructConverterLib(owpmlConverterLib)
                    : null;
            }
            catch
            {
                // If construction throws, the raw memory is freed before rethrowing.
                ConverterNative.Delete(owpmlConverterLib, 1u);
                throw;
            }
            this.owpmlConverterLib = constructed;
            this.hRequestWnd = null;
            this.confirmed = false;
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseConverterLib();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        private unsafe void ReleaseConverterLib()
        {
            OwpmlConverterLib* ptr = this.owpmlConverterLib;
            if (ptr != null)
            {
                // Destroy runs before Delete, the reverse of allocate-then-construct in the
                // constructor. Clearing the field afterwards makes a second Dispose a no-op.
                ConverterNative.DestroyConverterLib(ptr);
                ConverterNative.Delete(ptr, 1u);
                this.owpmlConverterLib = null;
            }
        }

        unsafe public HWND__* GetActiveWindowHandleCli()
        {
            return hRequestWnd;
        }

        unsafe public void SetActiveWindowHandleCli(System.IntPtr handle)
        {
            hRequestWnd = (HWND__*)handle.ToPointer();
        }

        public bool ConfirmProcessPriorityCli(string processName)
        {
            // Exact, case-sensitive match. Any other name, including null, returns false and
            // leaves confirmed unchanged.
            if (processName == "HwpxConverter")
            {
                confirmed = true;
                return true;
            }
            return false;
        }

        unsafe public int FileConverterCli(string srcPath, string srcFormat, string desPath, string desFormat)
        {
            // Uses the handle set last, or null if none was set. The native return code is passed
            // back unchanged.
            return ConverterNative.FileConverter(owpmlConverterLib, hRequestWnd, srcPath, srcFormat, desPath, desFormat);
        }
    }
}
