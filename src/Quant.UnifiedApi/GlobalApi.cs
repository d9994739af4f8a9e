/*
 * Declares P/Invoke entry points into GlobalApi.dll for the trading counter: connecting to a
 * gateway or server, logging in by password or token, sending trade requests by function id, and
 * registering a callback for pushed algorithm-order reports. Every import uses the cdecl
 * convention and ANSI strings, and reply text is written into caller-supplied StringBuilder
 * buffers whose size is passed alongside. The session handle filled by Stock_ConnectServer is the
 * first argument of the later calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Quant.UnifiedApi
{
    /// <summary>
    /// 算法单状态推送回调（report：一条记录，键值对以 \u0001 分隔）
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public delegate void ReportCallback(IntPtr handle, string report);

    /// <summary>
    /// 交易柜台接口（GlobalApi.dll）声明
    /// </summary>
    public static class GlobalApi
    {
        private const string DllName = "GlobalApi.dll";

        /// <summary>
        /// The marshaler passes a native buffer only as large as the StringBuilder's capacity, so
        /// msgSize must not exceed that capacity.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_ConnectGateway(StringBuilder errorMsg, int msgSize, string address, int port, string username, string password, int timeout);

        /// <summary>
        /// handle is passed by ref so the DLL can return the session handle that login, trade,
        /// report and disconnect calls take.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_ConnectServer(ref IntPtr handle, StringBuilder errorMsg, int msgSize, string address, int port,
            string username, string password, string requestQueue, string answerQueue, int protocol, int timeout, string proxy, int useSSL);

        /// <summary>
        /// freeMem is marshaled as a 4-byte Win32 BOOL, the default for bool in P/Invoke.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void Stock_DisconnectServer(IntPtr handle, bool freeMem);

        /// <summary>
        /// retMsg receives the reply text up to msgSize; the int result is the only status this
        /// declaration returns.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_LoginSFJY(IntPtr handle, string loginOrgid, string loginType, string loginAccount, string loginPassword, string loginNetaddr,
            StringBuilder retMsg, int msgSize, string operateOrgid, string operway);

        /// <summary>
        /// Takes the same arguments as the password login plus dynamicpwd and tokenkind.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_LoginSFJYByToken(IntPtr handle, string loginOrgid, string loginType, string loginAccount, string loginPassword, string dynamicpwd, string tokenkind, string loginNetaddr,
            StringBuilder retMsg, int msgSize, string operateOrgid, string operway);

        /// <summary>
        /// funcID selects the counter function and parameter carries its whole input as one string;
        /// the reply is written into retMsg.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_DoTrade(IntPtr handle, string funcID, string parameter, StringBuilder retMsg, int msgSize, string loginOrgid, string loginAccount);

        /// <summary>
        /// Variant with a separate fixedParameter string and without the login organization and
        /// account arguments.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_DoTradeWithFixedParameter(IntPtr handle, string funcID, string fixedParameter, string parameter, StringBuilder retMsg, int msgSize);

        /// <summary>
        /// 注册算法单状态推送（callback 为 null 时注销）；注册期间调用方须保持委托的引用
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int Stock_RegisterReport(IntPtr handle, ReportCallback callback);
    }
}
