/*
 * Loads one or more native libraries from the application's base directory in the given order and
 * hands out functions from the first of them as managed delegates. The constructor throws at the
 * first library that fails to load. GetUnmanagedFunction looks a name up only in the first
 * library, throws if it is missing, and wraps the pointer with
 * Marshal.GetDelegateForFunctionPointer. Win32NT selects LoadLibrary and GetProcAddress; every
 * other platform goes through libdl.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Quant.UnifiedApi
{
    /// <summary>
    /// 动态库包装：按顺序加载各 DLL（应用程序目录下），以委托形式取出函数
    /// Windows 用 LoadLibrary/GetProcAddress，其他系统用 dlopen/dlsym
    /// </summary>
    public class LibraryWrapper
    {
        private readonly IntPtr _handle; //第一个库，函数从中查找
        private static readonly bool _isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// 构造：依次加载动态库，函数从第一个库中查找
        /// </summary>
        public LibraryWrapper(params string[] dllNames)
        {
            foreach (string name in dllNames)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
                // RTLD_NOW resolves every symbol at load time, so an unresolved dependency fails
                // here rather than at the first call; RTLD_GLOBAL makes a library's symbols
                // available for resolving libraries loaded after it.
                IntPtr handle = _isWindows ? LoadLibrary(path) : dlopen(path, RTLD_NOW | RTLD_GLOBAL);
                if (handle == IntPtr.Zero)
                {
                    // The message names the full path that was tried, the base directory joined
                    // with the given name.
                    throw new DllNotFoundException(string.Format("Failed to load library \"{0}\"", path));
                }
                // Only the first successful handle is kept; later libraries are loaded but never
                // searched.
                if (_handle == IntPtr.Zero) _handle = handle;
            }
        }

        /// <summary>
        /// 取出非托管函数
        /// </summary>
        public T GetUnmanagedFunction<T>(string functionName) where T : class
        {
            IntPtr p = _isWindows ? GetProcAddress(_handle, functionName) : dlsym(_handle, functionName);
            if (p == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(string.Format("Function \"{0}\" not found", functionName));
            }
            // T must be a delegate type matching the native signature; the class constraint does
            // not ensure that, and GetDelegateForFunctionPointer throws for a non-delegate type.
            return Marshal.GetDelegateForFunctionPointer(p, typeof(T)) as T;
        }

        #region 系统函数
        /// <summary>
        /// These are glibc's values for RTLD_NOW and RTLD_GLOBAL.
        /// </summary>
        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        /// <summary>
        /// libdl.so.2 is glibc's dynamic-loading library.
        /// </summary>
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);
        #endregion
    }
}
