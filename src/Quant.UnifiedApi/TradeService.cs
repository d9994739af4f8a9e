/*
 * Wraps the native trading calls exposed by GlobalApi in static methods that forward their
 * arguments unchanged, log any exception through LogHelper and return an error code instead of
 * letting the exception escape. ConnectServer is the only method here that yields a connection
 * handle, through its ref parameter; the login, trade and disconnect methods take such a handle
 * in. Each StringBuilder and size pair is handed to the native side for it to write a reply or
 * error message into. Exceptions map to -1, except that the two trade methods return -2 for an
 * access violation.
 */
using Quant.Core;
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;

namespace Quant.UnifiedApi
{
    public class TradeService
    {
        /// <summary>
        /// Returns whatever the native trade call returns; the optional login organisation and
        /// account are forwarded even when left empty.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static int DoTrade(IntPtr handle, string funcID, string parameter, StringBuilder retMsg, int msgSize, string loginOrgid = "", string loginAccount = "")
        {
            try
            {
                return GlobalApi.Stock_DoTrade(handle, funcID, parameter, retMsg, msgSize, loginOrgid, loginAccount);
            }
            catch (AccessViolationException ex)
            {
                LogHelper.Error("Stock_DoTrade exception", ex);
                return -2;
            }
            catch (Exception ex)
            {
                // Any other failure is only logged, then control falls through to the final return
                // of -1.
                LogHelper.Error("Stock_DoTrade exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Same error contract as DoTrade, -2 for an access violation and -1 otherwise, but it
        /// sends fixedParameter next to parameter and has no login organisation or account.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static int DoTradeWithFixedParameter(IntPtr handle, string funcID, string fixedParameter, string parameter, StringBuilder retMsg, int msgSize)
        {
            try
            {
                return GlobalApi.Stock_DoTradeWithFixedParameter(handle, funcID, fixedParameter, parameter, retMsg, msgSize);
            }
            catch (AccessViolationException ex)
            {
                LogHelper.Error("Stock_DoTradeWithFixedParameter exception", ex);
                return -2;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Stock_DoTradeWithFixedParameter exception", ex);
            }
            return -1;
        }

        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static int ConnectGateway(StringBuilder errorMsg, int msgSize, string address, int port, string username, string password, int timeout = 60)
        {
            try
            {
                return GlobalApi.Stock_ConnectGateway(errorMsg, msgSize, address, port, username, password, timeout);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Stock_ConnectGateway exception", ex);
            }
            return -1;
        }

        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static int ConnectServer(ref IntPtr handle, StringBuilder errorMsg, int msgSize, string address, int port,
            string username, string password, string requestQueue = "req_zb", string answerQueue = "ans_zb",
            int protocol = 0, int timeout = 60, string proxy = "", int useSSL = 0)
        {
            try
            {
                // The handle is passed by ref so the native call can store the new connection
                // handle in the caller's variable; the queue names, protocol, proxy and SSL flag
                // default to the values in the signature.
                return GlobalApi.Stock_ConnectServer(ref handle, errorMsg, msgSize, address, port, username, password, requestQueue, answerQueue, protocol, timeout, proxy, useSSL);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Stock_ConnectServer exception", ex);
            }
            return -1;
        }

        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static void DisconnectServer(IntPtr handle, bool freeMem = true)
        {
            // A zero handle is skipped without calling native code; failures below are only
            // logged, because the method returns nothing.
            if (handle == IntPtr.Zero)
                return;
            try
            {
                GlobalApi.Stock_DisconnectServer(handle, freeMem);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Stock_DisconnectServer exception", ex);
            }
        }

        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static int Login(IntPtr handle, string loginOrgid, string loginType, string loginAccount, string loginPassword, string loginNetaddr,
            StringBuilder retMsg, int msgSize, string operateOrgid = "", string operway = "")
        {
            // Starting at -1 means a caught exception leaves -1 as the result.
            int result = -1;
            try
            {
                result = GlobalApi.Stock_LoginSFJY(handle, loginOrgid, loginType,
                    loginAccount, loginPassword, loginNetaddr,
                    retMsg, msgSize, operateOrgid, operway);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Stock_LoginSFJY exception", ex);
            }

            return result;
        }

        [HandleProcessCorruptedStateExceptions]//容许捕获访问冲突异常 .net4.0以上才有效
        [SecurityCritical]//关键安全性代码
        public static int LoginByToken(IntPtr handle, string loginOrgid, string loginType, string loginAccount, string loginPassword, string dynamicpwd, string tokenkind, string loginNetaddr,
            StringBuilder retMsg, int msgSize, string operateOrgid = "", string operway = "")
        {
            // Same flow as Login, with the dynamic password and token kind added to the native
            // call; -1 again stands for a caught exception.
            int result = -1;
            try
            {
                result = GlobalApi.Stock_LoginSFJYByToken(handle, loginOrgid, loginType,
                    loginAccount, loginPassword, dynamicpwd, tokenkind, loginNetaddr,
                    retMsg, msgSize, operateOrgid, operway);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Stock_LoginSFJYByToken exception", ex);
            }
            return result;
        }
    }
}
