/*
 * Keeps the single trading-counter session: Login connects and authenticates on a new handle, and
 * only after the reply succeeds does it, under a lock, log out any earlier session and swap in the
 * new handle, account, fund IDs and credit flags, then register StrategyManager.OnReport for order
 * status pushes. Logout undoes this under the same lock. The fund-ID helpers read the current
 * FundIDs and flags to pick an account and tell credit accounts from normal ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quant.Common;
using Quant.Core;
using Quant.UnifiedApi;

namespace Quant.Services
{
    /// <summary>
    /// 账户管理：柜台会话（连接、登录、状态推送）与登录返回的资金账号
    /// </summary>
    public static class AccountManager
    {
        #region Fields
        private const string LoginType = "Z"; //按资金账号登录
        private static readonly object _sync = new object();
        private static readonly ReportCallback _reportCallback = StrategyManager.OnReport; //注册期间保持引用
        /// <summary>
        /// Fund ID to credit flag from the login reply; Login and Logout replace the whole
        /// dictionary rather than changing it in place.
        /// </summary>
        private static Dictionary<string, string> _creditFlags = new Dictionary<string, string>();
        #endregion

        #region Properties
        /// <summary>
        /// 柜台会话句柄（未登录为 IntPtr.Zero）
        /// </summary>
        public static IntPtr Handle { get; private set; }

        /// <summary>
        /// 登录账号
        /// </summary>
        public static string LoginAccount { get; private set; }

        /// <summary>
        /// 登录返回的资金账号（按柜台返回顺序）
        /// </summary>
        public static IList<string> FundIDs { get; private set; } = new string[0];
        #endregion

        #region 会话
        /// <summary>
        /// 连接柜台并登录：成功后替换原会话，记下资金账号并注册算法单状态推送；失败时原会话不变
        /// </summary>
        /// <param name="address">柜台地址</param>
        /// <param name="port">端口</param>
        /// <param name="account">登录账号</param>
        /// <param name="password">密码</param>
        /// <param name="dynamicPassword">动态口令（空为普通登录）</param>
        public static DataResult Login(string address, int port, string account, string password, string dynamicPassword = null)
        {
            // A 65,536-character buffer the native calls write their message into; its capacity is
            // passed as the buffer size.
            var msg = new StringBuilder(1 << 16);
            IntPtr handle = IntPtr.Zero;
            int code = TradeService.ConnectServer(ref handle, msg, msg.Capacity, address, port, string.Empty, string.Empty);
            // Login is only tried when the connection succeeded; otherwise the connect error code
            // is what gets parsed below.
            if (code == 0)
            {
                code = string.IsNullOrEmpty(dynamicPassword)
                    ? TradeService.Login(handle, string.Empty, LoginType, account, password, string.Empty, msg, msg.Capacity)
                    : TradeService.LoginByToken(handle, string.Empty, LoginType, account, password, dynamicPassword, string.Empty, string.Empty, msg, msg.Capacity);
            }
            TradeReply reply = TradeRequest.Parse(code, msg.ToString());
            if (!reply.IsSuccess)
            {
                // Closing the new handle on failure leaves the current session, if any, untouched.
                TradeService.DisconnectServer(handle);
                LogHelper.Error("柜台登录失败：" + reply.Message);
                return reply.ToResult();
            }

            lock (_sync)
            {
                // Logout takes the same lock again, which is allowed because Monitor locks are
                // reentrant.
                Logout();
                _creditFlags = reply.Records.ToDictionary(r => r.Get("fundid"), r => r.Get("creditflag"));
                FundIDs = reply.Records.Select(r => r.Get("fundid")).ToList().AsReadOnly();
                LoginAccount = account;
                Handle = handle;
                // A failed registration is only logged; the login still counts as successful.
                if (GlobalApi.Stock_RegisterReport(handle, _reportCallback) != 0)
                    LogHelper.Error("注册算法单状态推送失败");
            }
            return reply.ToResult();
        }

        /// <summary>
        /// 注销推送并断开柜台
        /// </summary>
        public static void Logout()
        {
            lock (_sync)
            {
                if (Handle == IntPtr.Zero) return;
                GlobalApi.Stock_RegisterReport(Handle, null);
                TradeService.DisconnectServer(Handle);
                Handle = IntPtr.Zero;
                LoginAccount = null;
                FundIDs = new string[0];
                _creditFlags = new Dictionary<string, string>();
            }
        }
        #endregion

        #region 资金账号
        /// <summary>
        /// 当前资金账号：标签页账号中第一个已登录的，否则登录的第一个资金账号
        /// </summary>
        /// <param name="accounts">标签页使用的资金账号</param>
        public static string GetCurrentFundID(IEnumerable<string> accounts)
        {
            // Reading FundIDs once keeps one list even if Login or Logout swaps it meanwhile.
            // Example: accounts [A, B] with logged-in [B, C] gives B; accounts null with [C] gives
            // C; with nothing logged in the result is an empty string.
            IList<string> funds = FundIDs;
            return (accounts ?? Enumerable.Empty<string>()).FirstOrDefault(funds.Contains) ?? funds.FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// 信用标识（0 普通、1 信用），未知资金账号为 0
        /// </summary>
        public static string GetCreditFlag(string fundID)
        {
            string flag;
            return fundID != null && _creditFlags.TryGetValue(fundID, out flag) ? flag : "0";
        }

        /// <summary>
        /// 是否信用账户
        /// </summary>
        public static bool IsCreditAccount(string fundID)
        {
            return GetCreditFlag(fundID) == "1";
        }
        #endregion
    }
}
