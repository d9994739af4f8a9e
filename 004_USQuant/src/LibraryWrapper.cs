using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Quant.UnifiedApi
{
    /// <summary>
    /// 动态库包装：按顺序加载各 DLL（应用程序目录下），以委托形式取出函数
    /// Windows 用 LoadLibrary/GetProcAddress，其他系统用 dlopen/dlsym
    /// </summary>
    public class LibraryWrapper : IDisposable
    {
        private readonly List<IntPtr> _handles = new List<IntPtr>();
        private static readonly bool _isWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// 构造：依次加载动态库，函数从第一个库中查找
        /// </summary>
        public LibraryWrapper(params string[] dllNames)
        {
            foreach (string name in dllNames)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
                IntPtr handle = _isWindows ? LoadLibrary(path) : dlopen(path, RTLD_NOW | RTLD_GLOBAL);
                if (handle == IntPtr.Zero)
                {
                    throw new DllNotFoundException(string.Format("Failed to load library \"{0}\"", path));
                }
                _handles.Add(handle);
            }
        }

        /// <summary>
        /// 取出非托管函数
        /// </summary>
        public T GetUnmanagedFunction<T>(string functionName) where T : class
        {
            IntPtr p = _isWindows ? GetProcAddress(_handles[0], functionName) : dlsym(_handles[0], functionName);
            if (p == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(string.Format("Function \"{0}\" not found", functionName));
            }
            return Marshal.GetDelegateForFunctionPointer(p, typeof(T)) as T;
        }

        public void Dispose()
        {
            for (int i = _handles.Count - 1; i >= 0; i--)
            {
                if (_isWindows) FreeLibrary(_handles[i]); else dlclose(_handles[i]);
            }
            _handles.Clear();
        }

        #region 系统函数
        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr handle);
        #endregion
    }
}
