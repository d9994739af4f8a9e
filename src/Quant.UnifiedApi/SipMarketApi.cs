/*
 * Wraps a native market-data library behind managed methods. The constructor loads the library
 * through LibraryWrapper and binds one private delegate per exported entry point. Create must run
 * first: it stores the callbacks and keeps the native handle in _handle, and every later call
 * passes that handle back. Each public method catches and logs exceptions, including access
 * violations from native code, and turns them into a failure value (-1, false or the current
 * handle) instead of throwing. The nested structs mirror native record layouts byte for byte, so
 * callers can read buffers the library fills or hands to the data callback.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Quant.Core;

namespace Quant.UnifiedApi
{
    public class SipMarketApi
    {
        #region 全局常量

        /// <summary>
        /// Library name passed to LibraryWrapper and used in the load-failure log message; changing
        /// it changes which file the constructor tries to load.
        /// </summary>
        public const string DllName = "sipuicom.dll";

        #region Stock 市场
        /// <summary>
        /// Service ids for the stock market, passed as nServiceId to the subscribe, unsubscribe,
        /// GenerateAbstract and ReqHistoryData wrappers. The numbers are only unique within one
        /// market group: 1 means the transaction feed here but base info for commodity options and
        /// market data for futures, so always pair an id with its market.
        /// </summary>
        public const int ID_STOCK_INDEXDATA    = 0;      //分钟指数
        public const int ID_STOCK_TRANSACTION  = 1;      //逐笔成交
        public const int ID_STOCK_ORDERQUEUE   = 2;      //委托队列
        public const int ID_STOCK_STEPORDER    = 3;      //分笔委托
        public const int ID_STOCK_MARKETDATA   = 4;      //五档行情
        public const int ID_STOCK_MARKETDATAEX = 5;      //港股五档行情
        public const int ID_SZ_MARKETDATA      = 6;      //深圳L2盘口（实物债）
        public const int ID_MINUTE_KLINE       = 7;      //分钟K线

        public const int ID_SH_FASTDATA        = 9;      //上海高速行情
        #endregion

        #region 商品期权市场
        /// <summary>
        /// Commodity-option service ids; they reuse values that mean something else in the stock
        /// group above.
        /// </summary>
        public const int ID_SHOP_BASEINFO      = 1;      //基本信息
        public const int ID_SHOP_MARKETDATA    = 2;      //科创实时行情
        #endregion

        #region 期货市场
        /// <summary>
        /// Futures service id; the value 1 overlaps with ID_STOCK_TRANSACTION and ID_SHOP_BASEINFO.
        /// </summary>
        public const int ID_FUTURES_MARKETDATA = 1;      //期货实时行情
        #endregion

        #region 港股市场
        /// <summary>
        /// Hong Kong service id; the value 2 overlaps with ID_STOCK_ORDERQUEUE and
        /// ID_SHOP_MARKETDATA.
        /// </summary>
        public const int ID_HKSTOCK_MARKETDATA = 2;      //港股实时行情
        #endregion

        /// <summary>
        /// Values for the nIPType argument of ConnectByDynamic.
        /// </summary>
        public const int SIP_SVR_WAN = 0;
        public const int SIP_SVR_LAN = 1;

        /// <summary>
        /// Value for the nWanType argument of ConnectByDynamic.
        /// </summary>
        public const int WAN_TC = 0;

        /// <summary>
        /// Values for the nLoginMode argument of ConnectByStatic and ConnectByDynamic.
        /// </summary>
        public const int UI_LOGIN_NORMAL = 0;
        public const int UI_LOGIN_UPLINK = 1;

        /// <summary>
        /// Values for the byte ucMode argument of the subscribe wrappers, including the per-item
        /// entries of SubscribeByAbstractIDS.
        /// </summary>
        public const byte RSS_MODE_NEW = 0x00;
        public const byte RSS_MODE_INC = 0x01 ;

        /// <summary>
        /// Start positions for uPos in SubscribeByAbstractID, SubscribeByAbstractIDS and
        /// ReqHistoryData. POSCUR is 0xFFFFFFFF, which is uint.MaxValue, so no real position can
        /// equal it.
        /// </summary>
        public const UInt32 UI_RSS_POSSTART  = 0;     //获取最旧的数据
        public const UInt32 UI_RSS_POSCUR    = 0xFFFFFFFF;   //获取最新的数据

        #endregion

        #region 私有变量

        /// <summary>
        /// Native session handle returned by Create. Zero means no session: most wrappers check it
        /// and return their failure value without calling native code.
        /// </summary>
        private int _handle;
        /// <summary>
        /// Owns the loaded native library and resolves exported names into the delegate fields
        /// below; it is never released in this class.
        /// </summary>
        private LibraryWrapper _wrapper;
        /// <summary>
        /// Keeps the callback delegates passed to Create reachable for as long as this object
        /// lives. A delegate marshaled as a function pointer may be collected once no managed
        /// reference is left, and the native side would then call into freed code.
        /// </summary>
        private ONRECEIVEDATA _funData;
        private ONERRORMSG _funError;

        /// <summary>
        /// One field per native export, filled by the constructor. A field stays null if loading
        /// failed before it was assigned, and a call through it then throws NullReferenceException,
        /// which the calling wrapper catches and logs.
        /// </summary>
        private DelegateCreate create;
        private DelegateDestroy destroy;
        private DelegateConnectByStatic connectByStatic;
        private DelegateConnectByDynamic connectByDynamic;
        private DelegateDisconnect disconnect;
        private DelegateIsConnected isConnected;
        private DelegateSubscribeByCode subscribeByCode;
        private DelegateUnsubscribeByCode unsubscribeByCode;
        private DelegateSubscribeByMarket subscribeByMarket;
        private DelegateUnsubscribeByMarket unsubscribeByMarket;
        private DelegateSubscribeByGroup subscribeByGroup;
        private DelegateUnsubscribeByGroup unsubscribeByGroup;
        private DelegateUnsubscribeAll unsubscribeAll;
        private DelegateGetStockMarketL2Data getStockMarketL2Data;
        private DelegateGetStockMarketL1Data getStockMarketL1Data;
        private DelegateReqStockMarketL2Data reqStockMarketL2Data;
        private DelegateReqStockMarketL1Data reqStockMarketL1Data;
        private DelegateGetIndexMarketData getIndexMarketData;
        private DelegateReqIndexMarketData reqIndexMarketData;
        private DelegateGetCodeTableFirst getCodeTableFirst;
        private DelegateGetCodeTableNext getCodeTableNext;
        private DelegateSubscribeByAbstractID subscribeByAbstractID;
        private DelegateUnsubscribeByAbstractID unsubscribeByAbstractID;
        private DelegateSubscribeByAbstractIDS subscribeByAbstractIDS;
        private DelegateUnsubscribeByAbstractIDS unsubscribeByAbstractIDS;
        private DelegateGetFuturesMarketData getFuturesMarketData;
        private DelegateReqFuturesMarketData reqFuturesMarketData;
        private DelegateGenerateAbstract generateAbstract;
        private DelegateReqDataByAbstractID reqDataByAbstractID;
        private DelegateReqHistoryData reqHistoryData;
        private DelegateAddTdaUser addTdaUser;
        private DelegateDelTdaUser delTdaUser;
        private DelegateGetTdaUser getTdaUser;
        private DelegateSetProxyServer setProxyServer;
        #endregion

        #region 构造析构
        /// <summary>
        /// Binds every entry point up front, so a missing export shows up at construction rather
        /// than on first use. Any failure is only logged. The object is still built, and the
        /// delegates not yet assigned stay null, so later wrapper calls fail inside their try
        /// blocks and return their failure value.
        /// </summary>
        public SipMarketApi()
        {
            try
            {
                // Passes the primary library name and a second library name; how LibraryWrapper
                // uses the second one is decided inside that class.
                _wrapper = new LibraryWrapper(DllName, "sipui2.dll");

                // Each managed delegate is bound to an export by its exact native name, and the
                // delegate's signature must match that export's parameters and return type. A
                // mismatch is not caught here and only shows up as corruption or an exception when
                // the method is called.
                create = _wrapper.GetUnmanagedFunction<DelegateCreate>("TDR_Create");
                destroy = _wrapper.GetUnmanagedFunction<DelegateDestroy>("TDR_Destroy");
                connectByStatic = _wrapper.GetUnmanagedFunction<DelegateConnectByStatic>("TDR_ConnectByStatic");
                connectByDynamic = _wrapper.GetUnmanagedFunction<DelegateConnectByDynamic>("TDR_ConnectByDynamic");
                disconnect = _wrapper.GetUnmanagedFunction<DelegateDisconnect>("TDR_DisConnect");
                isConnected = _wrapper.GetUnmanagedFunction<DelegateIsConnected>("TDR_IsConnected");
                subscribeByCode = _wrapper.GetUnmanagedFunction<DelegateSubscribeByCode>("TDR_SubscribeByCode");
                unsubscribeByCode = _wrapper.GetUnmanagedFunction<DelegateUnsubscribeByCode>("TDR_UnsubscribeByCode");
                subscribeByMarket = _wrapper.GetUnmanagedFunction<DelegateSubscribeByMarket>("TDR_SubscribeByMarket");
                unsubscribeByMarket = _wrapper.GetUnmanagedFunction<DelegateUnsubscribeByMarket>("TDR_UnsubscribeByMarket");
                subscribeByGroup = _wrapper.GetUnmanagedFunction<DelegateSubscribeByGroup>("TDR_SubscribeByGroup");
                unsubscribeByGroup = _wrapper.GetUnmanagedFunction<DelegateUnsubscribeByGroup>("TDR_UnsubscribeByGroup");
                unsubscribeAll = _wrapper.GetUnmanagedFunction<DelegateUnsubscribeAll>("TDR_UnsubscribeAll");
                getStockMarketL1Data = _wrapper.GetUnmanagedFunction<DelegateGetStockMarketL1Data>("TDR_GetStockMarketL1Data");
                // The L2 wrappers bind to the exports without an L2 suffix, while the L1 wrappers
                // use the exports that have one.
                getStockMarketL2Data = _wrapper.GetUnmanagedFunction<DelegateGetStockMarketL2Data>("TDR_GetStockMarketData");
                reqStockMarketL1Data = _wrapper.GetUnmanagedFunction<DelegateReqStockMarketL1Data>("TDR_ReqStockMarketL1Data");
                reqStockMarketL2Data = _wrapper.GetUnmanagedFunction<DelegateReqStockMarketL2Data>("TDR_ReqStockMarketData");
                getIndexMarketData = _wrapper.GetUnmanagedFunction<DelegateGetIndexMarketData>("TDR_GetIndexMarketData");
                reqIndexMarketData = _wrapper.GetUnmanagedFunction<DelegateReqIndexMarketData>("TDR_ReqIndexMarketData");
                getCodeTableFirst = _wrapper.GetUnmanagedFunction<DelegateGetCodeTableFirst>("TDR_GetCodeTableFirst");
                getCodeTableNext = _wrapper.GetUnmanagedFunction<DelegateGetCodeTableNext>("TDR_GetCodeTableNext");
                subscribeByAbstractID = _wrapper.GetUnmanagedFunction<DelegateSubscribeByAbstractID>("TDR_SubscribeByAbstractID");
                unsubscribeByAbstractID = _wrapper.GetUnmanagedFunction<DelegateUnsubscribeByAbstractID>("TDR_UnSubscribeByAbstractID");
                subscribeByAbstractIDS = _wrapper.GetUnmanagedFunction<DelegateSubscribeByAbstractIDS>("TDR_SubscribeByAbstractIDS");
                unsubscribeByAbstractIDS = _wrapper.GetUnmanagedFunction<DelegateUnsubscribeByAbstractIDS>("TDR_UnSubscribeByAbstractIDS");
                getFuturesMarketData = _wrapper.GetUnmanagedFunction<DelegateGetFuturesMarketData>("TDR_GetFuturesMarketData");
                reqFuturesMarketData = _wrapper.GetUnmanagedFunction<DelegateReqFuturesMarketData>("TDR_ReqFuturesMarketData");
                generateAbstract = _wrapper.GetUnmanagedFunction<DelegateGenerateAbstract>("TDR_GenerateAbstract");
                reqDataByAbstractID = _wrapper.GetUnmanagedFunction<DelegateReqDataByAbstractID>("TDR_ReqDataByAbstractID");
                reqHistoryData = _wrapper.GetUnmanagedFunction<DelegateReqHistoryData>("TDR_ReqHistoryData");
                addTdaUser = _wrapper.GetUnmanagedFunction<DelegateAddTdaUser>("TDR_AddTdaUser");
                delTdaUser = _wrapper.GetUnmanagedFunction<DelegateDelTdaUser>("TDR_DelTdaUser");
                getTdaUser = _wrapper.GetUnmanagedFunction<DelegateGetTdaUser>("TDR_GetTdaUser");
                setProxyServer = _wrapper.GetUnmanagedFunction<DelegateSetProxyServer>("TDR_SetProxyServer");
            }
            catch (Exception ex)
            {
                // The exception is logged and then dropped. Callers see no error from the
                // constructor and learn of the failure only from the return values of later calls.
                LogHelper.Error(string.Format("加载{0}失败", DllName), ex);
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// On .NET Framework, HandleProcessCorruptedStateExceptions together with SecurityCritical
        /// lets catch (Exception) catch corrupted-state exceptions such as access violations raised
        /// inside the native call. Every wrapper below carries this pair for that reason.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int Create(string slibpath, ONRECEIVEDATA funData, IntPtr pParamData, ONERRORMSG funError, IntPtr pParamMsg, bool bSnapshot, bool bAutoReRss)
        {
            try
            {
                // The callbacks are stored before the native call so they are already reachable
                // when the library may start invoking them.
                _funData = funData;
                _funError = funError;
                // No _handle check here, so calling Create again overwrites the old handle without
                // destroying it. If create throws, or is null because loading failed, _handle
                // keeps its previous value, which is 0 on a fresh instance.
                _handle = create(slibpath, funData, pParamData, funError, pParamMsg, bSnapshot, bAutoReRss);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Create exception", ex);
            }
            // The caller gets the handle itself; 0 signals that no session exists. For example, a
            // failed load leaves create null, the call throws, the exception is logged, and 0 is
            // returned.
            return _handle;
        }

        /// <summary>
        /// Releases the native session if one was created. _handle is not reset to zero afterwards,
        /// so the other wrappers still treat the object as holding a session.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void Destroy()
        {
            try
            {
                // Guards against passing a zero handle to the native destroy, for example when
                // Create never succeeded.
                if (_handle != 0)
                    destroy(_handle);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Destroy exception", ex);
            }
        }

        /// <summary>
        /// Unlike the other session wrappers, this one has no _handle check, so with no session a
        /// zero handle reaches the native function. It returns the native result directly, or -1 if
        /// an exception was caught; a native -1 looks the same as the managed failure.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ConnectByStatic(string chSvrIP, int nSvrPort, string chUserName, string chPassword, string chInfoIP, int nInfoPort, int nLoginMode, int nTimeOutSec)
        {
            try
            {
                // Argument order is fixed by DelegateConnectByStatic: server address and port,
                // credentials, a second address and port, login mode (UI_LOGIN_*), then timeout in
                // seconds.
                return connectByStatic(_handle, chSvrIP, nSvrPort, chUserName, chPassword, chInfoIP, nInfoPort, nLoginMode, nTimeOutSec);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ConnectByStatic exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// nIPType takes SIP_SVR_WAN or SIP_SVR_LAN, nWanType takes WAN_TC, and nLoginMode takes
        /// UI_LOGIN_*. Returns -1 when _handle is 0 or an exception was caught; otherwise it
        /// returns the native result unchanged.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ConnectByDynamic(string chIP, int nPort, int nIPType, int nWanType, string chUserName, string chPassword, int nLoginMode, int nTimeOutSec)
        {
            try
            {
                if (_handle != 0)
                    return connectByDynamic(_handle, chIP, nPort, nIPType, nWanType, chUserName, chPassword, nLoginMode, nTimeOutSec);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ConnectByDynamic exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 without calling native code when no session exists. It does not destroy the
        /// session; Destroy is still needed afterwards.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int Disconnect()
        {
            try
            {
                if (_handle != 0)
                    return disconnect(_handle);
            }
            catch (Exception ex)
            {
                LogHelper.Error("Disconnect exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Returns false both when there is no handle and when the native call throws, so false
        /// does not always mean a live session dropped. The native bool is marshaled as a 4-byte
        /// Win32 BOOL by default, so any nonzero value reads as true.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool IsConnected()
        {
            try
            {
                if (_handle != 0)
                    return isConnected(_handle);
            }
            catch (Exception ex)
            {
                LogHelper.Error("IsConnected exception", ex);
            }
            // Reached when _handle is 0 or after a caught exception.
            return false;
        }

        /// <summary>
        /// ucMode takes RSS_MODE_NEW or RSS_MODE_INC, and nServiceId is an ID_* value from the
        /// group that matches chMarket. Data then arrives through the ONRECEIVEDATA callback given
        /// to Create, not through this return value.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int SubscribeByCode(string chMarket, string chCode, byte ucMode, int nServiceId)
        {
            try
            {
                if (_handle != 0)
                    return subscribeByCode(_handle, chMarket, chCode, ucMode, nServiceId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SubscribeByCode exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Must use the same market, code and service id as the matching SubscribeByCode call. Like
        /// every wrapper that checks the handle, it returns -1 both when there is no session and on
        /// a caught exception.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int UnsubscribeByCode(string chMarket, string chCode, int nServiceId)
        {
            try
            {
                if (_handle != 0)
                    return unsubscribeByCode(_handle, chMarket, chCode, nServiceId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("UnsubscribeByCode exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Subscribes to a whole market for one service id. The mode byte follows the same
        /// RSS_MODE_* values as the per-code subscription.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int SubscribeByMarket(string chMarket, byte ucMode, int nServiceId)
        {
            try
            {
                if (_handle != 0)
                    return subscribeByMarket(_handle, chMarket, ucMode, nServiceId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SubscribeByMarket exception", ex);
            }
            return -1;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int UnsubscribeByMarket(string chMarket, int nServiceId)
        {
            try
            {
                if (_handle != 0)
                    return unsubscribeByMarket(_handle, chMarket, nServiceId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("UnsubscribeByMarket exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// chCodes is a single string carrying several codes; its format is set by the native
        /// library, and this wrapper passes it through unchanged as an ANSI string.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int SubscribeByGroup(string chMarket, string chCodes, byte ucMode, int nServiceId)
        {
            try
            {
                if (_handle != 0)
                    return subscribeByGroup(_handle, chMarket, chCodes, ucMode, nServiceId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SubscribeByGroup exception", ex);
            }
            return -1;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int UnsubscribeByGroup(string chMarket, string chCodes, int nServiceId)
        {
            try
            {
                if (_handle != 0)
                    return unsubscribeByGroup(_handle, chMarket, chCodes, nServiceId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("UnsubscribeByGroup exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Removes every subscription on the session in one call. It leaves the connection and the
        /// callbacks in place.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int UnsubscribeAll()
        {
            try
            {
                if (_handle != 0)
                    return unsubscribeAll(_handle);
            }
            catch (Exception ex)
            {
                LogHelper.Error("UnsubscribeAll exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// marketData must point to unmanaged memory of at least the size of Stock_MarketDataL1,
        /// for example from Marshal.AllocHGlobal(Marshal.SizeOf&lt;Stock_MarketDataL1&gt;()). The
        /// caller owns that memory and reads it with Marshal.PtrToStructure, because the struct
        /// holds arrays and is not blittable.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GetStockMarketL1Data(string chMarket, string chCode, IntPtr marketData)
        {
            try
            {
                if (_handle != 0)
                    return getStockMarketL1Data(_handle, chMarket, chCode, marketData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetStockMarketDataL1 exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Same contract as the L1 getter, but the buffer has to be sized for Stock_MarketDataL2,
        /// which holds 10 price levels instead of 5. Passing an L1-sized buffer lets the native
        /// side write past its end.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GetStockMarketL2Data(string chMarket, string chCode, IntPtr marketData)
        {
            try
            {
                if (_handle != 0)
                    return getStockMarketL2Data(_handle, chMarket, chCode, marketData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetStockMarketDataL2 exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Same pointer contract as GetStockMarketL1Data; only the native export called differs
        /// (TDR_ReqStockMarketL1Data).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ReqStockMarketL1Data(string chMarket, string chCode, IntPtr marketData)
        {
            try
            {
                if (_handle != 0)
                    return reqStockMarketL1Data(_handle, chMarket, chCode, marketData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ReqStockMarketDataL1 exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Same pointer contract as GetStockMarketL2Data, including the L2-sized buffer, calling
        /// TDR_ReqStockMarketData.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ReqStockMarketL2Data(string chMarket, string chCode, IntPtr marketData)
        {
            try
            {
                if (_handle != 0)
                    return reqStockMarketL2Data(_handle, chMarket, chCode, marketData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ReqStockMarketDataL2 exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// pIndexData should point to caller-owned unmanaged memory sized for Stock_IndexData, read
        /// back with Marshal.PtrToStructure.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GetIndexMarketData(string chMarket, string chCode, IntPtr pIndexData)
        {
            try
            {
                if (_handle != 0)
                    return getIndexMarketData(_handle, chMarket, chCode, pIndexData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetIndexMarketData exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Same buffer rules as GetIndexMarketData; only the native export differs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ReqIndexMarketData(string chMarket, string chCode, IntPtr pIndexData)
        {
            try
            {
                if (_handle != 0)
                    return reqIndexMarketData(_handle, chMarket, chCode, pIndexData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ReqIndexMarketData exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Starts a walk over a market's code table. pos and pcode are passed by reference, so the
        /// native side writes the cursor and the first entry into the caller's variables. The
        /// caller must then pass the same pos into GetCodeTableNext. A false result can also mean
        /// no session or a caught exception, so a loop that stops on false cannot tell the end of
        /// the table apart from a failure.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool GetCodeTableFirst(string sMarket, ref tPOSMAP pos, ref Security_Code pcode)
        {
            try
            {
                if (_handle != 0)
                    return getCodeTableFirst(_handle, sMarket, ref pos, ref pcode);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetCodeTableFirst exception", ex);
            }
            return false;
        }

        /// <summary>
        /// Continues the walk with the cursor left by GetCodeTableFirst or a previous call to this
        /// method. sMarket should match the market used to start the walk.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public bool GetCodeTableNext(string sMarket, ref tPOSMAP pos, ref Security_Code pcode)
        {
            try
            {
                if (_handle != 0)
                    return getCodeTableNext(_handle, sMarket, ref pos, ref pcode);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetCodeTableNext exception", ex);
            }
            return false;
        }

        /// <summary>
        /// uId is the value produced by GenerateAbstract. ucMode takes RSS_MODE_*, and uPos takes a
        /// position such as UI_RSS_POSSTART or UI_RSS_POSCUR.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int SubscribeByAbstractID(uint uId, byte ucMode, uint uPos)
        {
            try
            {
                if (_handle != 0)
                    return subscribeByAbstractID(_handle, uId, ucMode, uPos);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SubscribeByAbstractID exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Removes one subscription made with SubscribeByAbstractID, identified only by its id.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int UnsubscribeByAbstractID(uint uId)
        {
            try
            {
                if (_handle != 0)
                    return unsubscribeByAbstractID(_handle, uId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("UnsubscribeByAbstractID exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Batch form of SubscribeByAbstractID. uId, ucMode, uPos and ucErrorCode are parallel
        /// arrays indexed together, and nSize is the number of entries, which must not exceed any
        /// array's length. These arrays have blittable element types, so they are pinned and passed
        /// as pointers, and the native side works on the caller's buffers directly, including
        /// ucErrorCode.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int SubscribeByAbstractIDS(uint[] uId, byte[] ucMode, uint[] uPos, byte[] ucErrorCode, int nSize)
        {
            try
            {
                if (_handle != 0)
                    return subscribeByAbstractIDS(_handle, uId, ucMode, uPos, ucErrorCode, nSize);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SubscribeByAbstractIDS exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Batch form of UnsubscribeByAbstractID; nSize counts the entries of uId to use.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int UnsubscribeByAbstractIDS(uint[] uId, int nSize)
        {
            try
            {
                if (_handle != 0)
                    return unsubscribeByAbstractIDS(_handle, uId, nSize);
            }
            catch (Exception ex)
            {
                LogHelper.Error("UnsubscribeByAbstractIDS exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// marketData should point to caller-owned unmanaged memory sized for Futures_MarketData.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GetFuturesMarketData(string chMarket, string chCode, IntPtr marketData)
        {
            try
            {
                if (_handle != 0)
                    return getFuturesMarketData(_handle, chMarket, chCode, marketData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetFuturesMarketData exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Same buffer rules as GetFuturesMarketData; only the native export differs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ReqFuturesMarketData(string chMarket, string chCode, IntPtr marketData)
        {
            try
            {
                if (_handle != 0)
                    return reqFuturesMarketData(_handle, chMarket, chCode, marketData);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ReqFuturesMarketData exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Turns a market, code and service id into a numeric id, which the native side writes into
        /// uId by reference. That id is what SubscribeByAbstractID and the batch methods take. The
        /// return value is the native status, or -1 with uId left unchanged when there is no
        /// session or an exception was caught.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GenerateAbstract(string sMarket, string sCode, int nServiceId, ref uint uId)
        {
            try
            {
                if (_handle != 0)
                    return generateAbstract(_handle, sMarket, sCode, nServiceId, ref uId);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GenerateAbstract exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// pt is a caller-owned unmanaged buffer and nSize its size argument. Its layout is decided
        /// by the native export, and this wrapper only forwards the pointer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ReqDataByAbstractID(IntPtr pt, int nSize)
        {
            try
            {
                if (_handle != 0)
                    return reqDataByAbstractID(_handle, pt, nSize);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ReqDataByAbstractID exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Fills the caller's buffer pt from the given start position (for example UI_RSS_POSSTART
        /// or UI_RSS_POSCUR). nSize is passed with the buffer, and the native side reports a record
        /// count through pnRecs. pnRecs is left unchanged when the wrapper returns -1 before
        /// reaching native code.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int ReqHistoryData(string sMarket, string sCode, int nServiceId, uint uPos, IntPtr pt, int nSize, ref int pnRecs)
        {
            try
            {
                if (_handle != 0)
                    return reqHistoryData(_handle, sMarket, sCode, nServiceId, uPos, pt, nSize, ref pnRecs);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ReqHistoryData exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// user and pass are marshaled as ANSI strings and passed on unchanged. Returns -1 without
        /// native code when there is no session.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int AddTdaUser(uint uDataID, string user, string pass)
        {
            try
            {
                if (_handle != 0)
                    return addTdaUser(_handle, uDataID, user, pass);
            }
            catch (Exception ex)
            {
                LogHelper.Error("AddTdaUser exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Takes two numeric ids and no strings; it has the same handle guard and the same -1
        /// failure value as the other wrappers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int DelTdaUser(uint uDataID, uint uDelUserID)
        {
            try
            {
                if (_handle != 0)
                    return delTdaUser(_handle, uDataID, uDelUserID);
            }
            catch (Exception ex)
            {
                LogHelper.Error("DelTdaUser exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// uUserID is passed by reference as an array, so the native side receives a pointer to the
        /// array pointer, and uBufSize should match the capacity the caller provides. The number of
        /// users found comes back through puRetUsers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int GetTdaUser(uint uDataID, ref uint[] uUserID, uint uBufSize, ref uint puRetUsers)
        {
            try
            {
                if (_handle != 0)
                    return getTdaUser(_handle, uDataID, ref uUserID, uBufSize, ref puRetUsers);
            }
            catch (Exception ex)
            {
                LogHelper.Error("GetTdaUser exception", ex);
            }
            return -1;
        }

        /// <summary>
        /// Proxy settings apply to an existing session, so Create must have succeeded before this
        /// call has any effect; otherwise it returns -1.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int SetProxyServer(int uType, string sHost, int uPort, string sUser, string sPass)
        {
            try
            {
                if (_handle != 0)
                    return setProxyServer(_handle, uType, sHost, uPort, sUser, sPass);
            }
            catch (Exception ex)
            {
                LogHelper.Error("SetProxyServer exception", ex);
            }
            return -1;
        }
        #endregion

        #region 回调函数
        /// <summary>
        /// Signature the native library uses to report errors. The instance given to Create is kept
        /// in _funError so it stays valid while the native side holds it; it may be invoked on a
        /// native thread.
        /// </summary>
        public delegate void ONERRORMSG(IntPtr pUserParam, int nError, int nErrSource, UInt32 uData);
        /// <summary>
        /// Signature the native library uses to deliver data. pData and nLen describe a native
        /// buffer that the handler should copy out during the call, for example with
        /// Marshal.PtrToStructure into one of the structs below. The strings arrive already
        /// converted from ANSI. The instance passed to Create is kept in _funData.
        /// </summary>
        public delegate void ONRECEIVEDATA(IntPtr pUserParam, int nDate, int nMarketId, string sCode, string sName, int nServiceId, IntPtr pData, int nLen);
        #endregion

        #region 委托原型

        /// <summary>
        /// Prototypes for the native exports. With no UnmanagedFunctionPointer attribute they use
        /// the platform default calling convention, ANSI strings and a 4-byte BOOL for bool. Each
        /// parameter list must match the export exactly, because GetUnmanagedFunction binds by name
        /// only.
        /// </summary>
        private delegate int DelegateAddTdaUser(int h, uint uDataID, string suser, string spass);
        private delegate int DelegateConnectByDynamic(int handle, string chIP, int nPort, int nIPType, int nWanType, string chUserName, string chPassword, int nLoginMode, int nTimeOutSec);

        private delegate int DelegateConnectByStatic(int handle, string chSvrIP, int nSvrPort, string chUserName, string chPassword, string chInfoIP, int nInfoPort, int nLoginMode, int nTimeOutSec);

        /// <summary>
        /// The callbacks are marshaled as function pointers here. Only the fields _funData and
        /// _funError keep them alive after Create returns.
        /// </summary>
        private delegate int DelegateCreate(
            string slibpath, ONRECEIVEDATA funData, IntPtr pParamData
            , ONERRORMSG funError, IntPtr pParamMsg, bool bSnapshot, bool bAutoReRss);

        private delegate int DelegateDelTdaUser(int h, uint uDataID, uint uDelUserID);

        private delegate void DelegateDestroy(int handle);

        private delegate int DelegateDisconnect(int handle);

        private delegate int DelegateGenerateAbstract(int h, string sMarket, string sCode, int nServiceId, ref uint uId);

        /// <summary>
        /// bool return and ref struct arguments: tPOSMAP is blittable and passed as a pointer.
        /// Security_Code holds ByValTStr strings, so it is copied in and out rather than pinned.
        /// </summary>
        private delegate bool DelegateGetCodeTableFirst(int h, string sMarket, ref tPOSMAP pos, ref Security_Code pcode);

        private delegate bool DelegateGetCodeTableNext(int h, string sMarket, ref tPOSMAP pos, ref Security_Code pcode);

        private delegate int DelegateGetFuturesMarketData(int handle, string chMarket, string chCode, IntPtr marketData);
        private delegate int DelegateGetIndexMarketData(int handle, string chMarket, string chCode, IntPtr pIndexData);

        private delegate int DelegateGetStockMarketL1Data(int handle, string chMarket, string chCode, IntPtr marketData);

        private delegate int DelegateGetStockMarketL2Data(int handle, string chMarket, string chCode, IntPtr marketData);

        /// <summary>
        /// ref uint[] is marshaled as a pointer to an array pointer, not as a flat buffer, which
        /// differs from the plain uint[] used in the batch subscribe prototypes.
        /// </summary>
        private delegate int DelegateGetTdaUser(int h, uint uDataID, ref uint[] uUserID, uint uBufSize, ref uint puRetUsers);

        private delegate bool DelegateIsConnected(int handle);

        private delegate int DelegateReqDataByAbstractID(int h, IntPtr pt, int nSize);

        private delegate int DelegateReqFuturesMarketData(int handle, string chMarket, string chCode, IntPtr marketData);

        private delegate int DelegateReqHistoryData(int h, string sMarket, string sCode, int nServiceId, uint uPos, IntPtr pt, int nSize, ref int pnRecs);

        private delegate int DelegateReqIndexMarketData(int handle, string chMarket, string chCode, IntPtr pIndexData);

        private delegate int DelegateReqStockMarketL1Data(int handle, string chMarket, string chCode, IntPtr marketData);

        private delegate int DelegateReqStockMarketL2Data(int handle, string chMarket, string chCode, IntPtr marketData);

        private delegate int DelegateSetProxyServer(int h, int uType, string sHost, int uPort, string sUser, string sPass);

        private delegate int DelegateSubscribeByAbstractID(int h, uint uId, byte ucMode, uint uPos);

        /// <summary>
        /// The four plain arrays travel as pointers to their first elements, and nSize tells the
        /// native side how many entries to use.
        /// </summary>
        private delegate int DelegateSubscribeByAbstractIDS(int h, uint[] uId, byte[] ucMode, uint[] uPos, byte[] ucErrorCode, int nSize);

        private delegate int DelegateSubscribeByCode(int handle, string chMarket, string chCode, byte ucMode, int nServiceId);
        private delegate int DelegateSubscribeByGroup(int handle, string chMarket, string chCodes, byte ucMode, int nServiceId);

        private delegate int DelegateSubscribeByMarket(int handle, string chMarket, byte ucMode, int nServiceId);

        private delegate int DelegateUnsubscribeAll(int handle);

        private delegate int DelegateUnsubscribeByAbstractID(int h, uint uId);

        private delegate int DelegateUnsubscribeByAbstractIDS(int h, uint[] uId, int nSize);

        private delegate int DelegateUnsubscribeByCode(int handle, string chMarket, string chCode, int nServiceId);
        private delegate int DelegateUnsubscribeByGroup(int handle, string chMarket, string chCodes, int nServiceId);

        private delegate int DelegateUnsubscribeByMarket(int handle, string chMarket, int nServiceId);
        #endregion

        #region 结构体

        /// <summary>
        /// Record layout with an id and an error code first, then a fixed raw byte area, reserved
        /// fields, and market and code strings. Pack=1 leaves no padding, so the offset of each
        /// field is the sum of the sizes before it. The struct's default CharSet is ANSI, so each
        /// char in sData marshals as one byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AbstractData
        {
            // 请求标识
            public uint uId;
            public int nErr;
            /// <summary>
            /// Changing this SizeConst shifts uRes1, uRes2, sMarket and sCode, which follow it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8176)]
            public char[] sData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] uRes1;    
            public uint uRes2;
            /// <summary>
            /// ByValTStr reserves SizeConst bytes including the terminating null, so sMarket holds
            /// up to 7 characters and sCode up to 27; longer managed strings are cut short when
            /// marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string sMarket;   
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
            public string sCode; 
        }

        /// <summary>
        /// Same outer layout as AbstractData, with a SHOP_BaseInfo placed after nErr and a shorter
        /// raw area. The tail fields keep their meaning only while the embedded struct and the
        /// sData size stay as declared.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AbstractData_OptionBaseInfo
        {
            // 请求标识
            public uint uId;
            public int nErr;
            /// <summary>
            /// Parsed in place by PtrToStructure. Any change to SHOP_BaseInfo moves every field
            /// after this one.
            /// </summary>
            public SHOP_BaseInfo OptionBaseInfo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7977)]
            public char[] sData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] uRes1;    
            public uint uRes2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string sMarket;   
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
            public string sCode; 
        }

        /// <summary>
        /// Same outer layout as AbstractData, with a SHOP_MarketData after nErr and a raw area
        /// sized for that variant.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AbstractData_OptionMarketData
        {
            // 请求标识
            public uint uId;
            public int nErr;
            public SHOP_MarketData OptionMarketData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7919)]
            public char[] sData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] uRes1;    
            public uint uRes2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string sMarket;  //证券市场 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
            public string sCode; 
        }

        /// <summary>
        /// Futures snapshot. Prices are integers in li, so nMatch = 12345 is 12.345 in the quote
        /// currency; divide by 1000 before display. There are five order-book levels per side, and
        /// missing levels are zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Futures_MarketData
        {
            public int nTime;						             
            public int nStatus;	
		    public Int64 iPreOpenInterest;				            ///昨持仓量
		    public UInt32 nPreClose;						        ///前收盘价（单位:厘）
		    public UInt32 nPreSettlePrice;		                ///要求保证金的品种的结算价（单位:厘）
		    public UInt32 nOpen;								    ///开盘价（单位:厘）
            public UInt32 nHigh;                                    ///最高价（单位:厘）
		    public UInt32 nLow;								        ///最低价（单位:厘）
		    public UInt32 nMatch;								    ///最近价（单位:厘）
		    public Int64 iVolume;				                    ///成交量，单位手
		    public Int64 iTurnover;				                    ///成交金额（单位:元）
		    public Int64 iOpenInterest;			                    ///持仓量
		    public UInt32 nClose;								    ///今收盘（单位:厘）
		    public UInt32 nSettlePrice;			                    ///要求保证金的品种的结算价（单位:厘）
		    public UInt32 nHighLimited;			                    ///涨停（单位:厘）
		    public UInt32 nLowLimited;			                    ///跌停（单位:厘）
		    public Int32 nPreDelta;				                    ///昨虚实度
		    public Int32 nCurrDelta;				                ///今虚实度

		    /// <summary>
		    /// A ByValArray of 5 UInt32 takes 20 bytes inline. A managed array of another length is
		    /// truncated or zero-filled on marshaling, so the native layout still holds.
		    /// </summary>
		    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		    public UInt32[] nAskPrice;                              ///委卖价（字段缺失时使用零值（单位:厘））
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		    public UInt32[] nAskVol;						        ///委卖量（字段缺失时使用零值（单位:厘））
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		    public UInt32[] nBidPrice;						        ///委买价（字段缺失时使用零值（单位:厘））
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public UInt32[] nBidVol;						        ///委买量（字段缺失时使用零值（单位:厘））
        }

        /// <summary>
        /// Generic record header with a length and a position, followed by a raw byte area whose
        /// meaning depends on the service.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HistoryData
        {
            public uint usLen;
            public uint uPos;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8186)]
            public char[] sData;
        }

        /// <summary>
        /// Same header as HistoryData with a Stock_KData parsed in place; the raw area is shorter
        /// to leave room for it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HistoryData_KData
        {
            public uint usLen;
            public uint uPos;
            public Stock_KData kData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8120)]
            public char[] sData;
        }

        /// <summary>
        /// Same header as HistoryData, with a Stock_MarketDataL1 parsed in place ahead of the raw
        /// area.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HistoryData_Stock
        {
            public uint usLen;
            public uint uPos;
            public Stock_MarketDataL1 marketData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7786)]
            public char[] sData;
        }

        /// <summary>
        /// Packet header (size, message count, sequence number, send time) followed by one Hong
        /// Kong market record and a raw area for further records. ucMsgCout and ucFiller1 are chars
        /// in an ANSI struct, so each takes one byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PomdPacket
        {
            public UInt16 usPkgSize;		 //包长度
            public char ucMsgCout;           //后续消息个数
            public char ucFiller1;           //保留
            public UInt32 uSeqNum;           //序列号
            public ulong ulSendTime;         // 发包时间
            public Stock_HKMarketData MarketData;// 香港市场实时行情
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7856)]
            public char[] pdata;			 //行情数据(N个后面的MD)
        }

        /// <summary>
        /// Option contract static data. Every ByValTStr length includes the null terminator; for
        /// example, SecurityID with SizeConst 9 holds an 8-character code like the one in its
        /// comment.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SHOP_BaseInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string SecurityID; //证券代码,  "10001586"
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 19)]
            public string ContractID; //合约代码,  "10001586"
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string ContractSymbol; //合约名称,  "52ETF购02月2650"
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
            public string UnderlyingSecurityID;//合约标的,  "510050"
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string UnderlyingSymbol; //合约标的名称,  "52ETF"
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string UnderlyingType; //合约标的类型,    "EBS"
            /// <summary>
            /// Single-byte flags; byte keeps each one a single byte under Pack=1, as the native
            /// layout needs.
            /// </summary>
            public byte OptionType; //期权类型0:欧式， 1:美式
            public byte CallOrPut; //期权认购认购购对于投资者，  0:认沽， 1:认购,  可以理解为   0:看跌， 1:看涨
            public uint ContractMultiplierUnit; //合约单位
            public uint ExercisePrice; //行权价格
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string StartDate; //起始日,   "19600101"
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string EndDate; //到期日
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string ExerciseDate; //行权日
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string DeliveryDate; //交割日
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string ExpireDate; //最后交易日
            public byte UpdateVersion; //更新版本号
            public long TotalLongPosition; //总持仓量
            public uint SecurityClosePx; //昨合约收盘价
            public uint SettlPrice; //昨日结算价
            public uint UnderlyingClosePx; //合约标的证券昨收盘
            public byte PriceLimitType; //涨跌幅限制类型
            public uint DailyPriceUpLimit; //合约涨幅上限
            public uint DailyPriceDownLimit; //合约跌幅下限
            public uint MarginUnit; //单位保证金
            public int MarginRatioParam1; //保证金比例参数1
            public int MarginRatioParam2;  //保证金比例参数2
            public uint RoundLot; //整手数
            public uint LmtOrdMinFloor; // 单笔限价申报下限 单笔限价申报下限
            public uint LmtBuyOrdMaxFloor; // 单笔限价买委托数量上限 单笔限价买委托数量上限
            public uint LmtSellOrdMaxFloor; // 单笔限价卖委托数量上限 单笔限价卖委托数量上限
            public uint  MktOrdMinFloor; // 单笔市价申报下限 单笔市价申报下限
            public uint MktBuyOrdMaxFloor; // 单笔市价买委托数量上限 单笔市价买委托数量上限
            public uint MktSellOrdMaxFloor; // 单笔市价卖委托数量上限 单笔市价卖委托数量上限
            public uint TickSize; // 最小报价单位 最小报价单位
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string SecurityStatusFlag;
        }

        /// <summary>
        /// Option real-time quote with 64-bit prices and sizes and five levels per side.
        /// TradingPhaseCode holds up to 4 characters because of the null terminator.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SHOP_MarketData
        {
            public int DataTimeStamp;                  //10100格式行情时间
            public long PreSettlPrice;                  //昨结算价
            public long SettlPrice;                     //结算价
            public long OpenPx;                        //开盘价
            public long HighPx;                        //最高价
            public long LowPx;                      //最低价
            public long LastPx;										//成交价
            public long AuctionPrice;                                //集合竞价成交价
            public long AuctionQty;                                  //集合竞价成交量
            public long TotalLongPosition;                           //合约未平仓量
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public Int64[] BidSize;					                //申买量   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public Int64[] BidPx;					    //申买价   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public Int64[] OfferSize;					                //申卖量   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public Int64[] OfferPx;				        //申卖价   （字段缺失时使用零值）
            public long TotalVolumeTrade;				                    //成交笔数
            public long TotalValueTrade;                                //成交数量
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string TradingPhaseCode;                              //当前交易所交易阶段(详见备注)
        }

        /// <summary>
        /// Shanghai tick-by-tick trade record. With Pack=1 it takes 4 ints, 4 longs, one flag byte
        /// and 3 reserved bytes: 16 + 32 + 1 + 3 = 52 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SH_StockStepTrade
        {
            public int nTradeIndex;	         //成交编号 申买申卖时为0
            public int nTradeChannel;	     //成交通道
            public int nTradeTime;	         //成交时间
            public int nTradePrice;	         //成交价格
            public Int64 iTradeQty;	         //成交数量
            public Int64 iTradeMoney;	     //成交金额
            public Int64 iTradeBuyNo;	     //买方委托序号
            public Int64 iTradeSellNo;	     //卖方委托序号
            public char cTradeBSflag;	     //成交BS标志1买2卖
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] sRes; 	         //预留
        }

        /// <summary>
        /// Shenzhen tick-by-tick trade record. Pack=1 places the 8-byte i64ApplSeqNum right after
        /// the 2-byte channel number with no padding, which is why field order must not change. The
        /// char arrays are raw ANSI bytes with no terminator, so convert them with their fixed
        /// length.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SZ_StockStepTrade
        {
            public UInt16 usChannelNo;          //1	频道代码 //
            public Int64 i64ApplSeqNum;         //8	成交序号 每日从1开始计数，买卖双方一致 //
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] sMDStreamID;          //3	行情类别 逐笔成交：302 //
            public Int64 i64BidApplSeqNum;      //8	买方委托索引 本地采用成交序号处理，及成交序号=i64BidApplSeqNum//
            public Int64 i64OfferApplSeqNum;    //8	卖方委托索引 本地采用成交序号处理，及成交序号=i64OfferApplSeqNum//
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public char[] sSecurityID;          //8	证券代码 ETF申赎 0000个股,市场下线代码 ETF申赎+市场下线 0000总揽（含个股、市场下线、ETF申赎）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] sSecurityIDSource;    //4	证券代码源 102:深交所证券代码 //
            public Int64 i64LastPx;             //4	成交价格 //
            public Int64 i64LastQty;            //4	数量 //
            public char cExecType;              //1	成交代码 4:撤销, F:成交 //
            public Int64 i64TransactTime;       //8	交易时间 //
        }

        /// <summary>
        /// Entry filled by the code-table walk. Two ints and two 28-byte ANSI strings give 64
        /// bytes. sCode and sName each hold up to 27 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Security_Code
        {
            public int uKey;
            public int ucRes1;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
            public string sCode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 28)]
            public string sName;
        }

        /// <summary>
        /// Hong Kong real-time record with 10 price and quantity levels per side. Prices are Int32
        /// and quantities UInt64, so a full set of levels takes 10 × (4 + 8) × 2 = 240 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Stock_HKMarketData
        {
            public UInt16 usMsgSize;            //消息长度
            public UInt16 usMsgType;			//消息类别
            public UInt32 uSecurityCode;		//证券代码
            public Int64 ltime;			        //行情时间戳
            public Int32 iPrelosePrice;			//昨收价
            public Int32 iPrice;			    //实时揭示价
            public UInt64 ulSharesTraded;			//累计成交股数
            public Int64 lTurnover;			   //累计成
            public Int32 iHighPrice;			//最高成交价
            public Int32 iLowPrice;			    //最低成交价
            public Int32 iLastPrice;			    //最后成交价
            public Int32 iVWAP;                  // 加权平均价
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public Int32[] iPrice_b;             //买卖价格S
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public UInt64[] uQuantity_b;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public Int32[] iPrice_s;             //买卖价格S
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public UInt64[] uQuantity_s;
        }

        /// <summary>
        /// Index snapshot. Index values are scaled integers, so read them back as decimals rather
        /// than raw numbers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Stock_IndexData
        {
            /// <summary>
            /// For example, 93005250 reads as 09:30:05.250. The value is an int with no leading
            /// zero, so a morning time has 8 digits.
            /// </summary>
            public int nTime;			    //时间：HHMMSSXXX (XXX为毫秒)

            public int nOpenIndex;			//开盘指数    0-999999999  单位:厘
            public int nHighIndex;			//最高指数    0-999999999
            public int nLowIndex;			//最低指数    0-999999999
            public int nLastIndex;			//最新指数    0-999999999

            public Int64 iTotalVolume;	    //当前交易日的指数序列的成交量之和
            public Int64 iTurnover;		    //当前交易日的指数序列的成交额之和

            public int nPreCloseIndex;		//昨收指数    0-999999999  单位:厘
        }

        /// <summary>
        /// One candle record with 64-bit volume and turnover totals; it is also embedded in
        /// HistoryData_KData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Stock_KData
        {
            public uint nDate;
            public int nTime;               //时间：IHH 其中IHH小于12时为下半天，否则不足
            public int nPreClose;			//昨收盘（单位:厘）
            public int nOpen;			    //开盘价#nChg=（nClose-nPreClose）/nPreClose*1000,保留前值
            public int nHigh;			    //最高价#nVChg=(every5day_avg_val-500)/400.0;nVChg=nVChg<-1 ? -1:nVChg>1 ? 1:nVChg;保留前值
            public int nLow;			    //最低价
            public int nClose;			    //收盘价
            public Int64 iVolume;	        //成交量（单位:手）（需要乘以每手股数才能得到以股为单位的成交量）
            public Int64 iValTotal;	        //成交总额（单位:股）
            public Int64 iTotalVolume;	    //K线周期内的累计成交量
            public Int64 iTotalTurnOver;	//K线周期内的累计成交金额
            public int nTurnoverRate;		//换手力度以成交股数计算#换手率(实际写入)
            public int nValIncrease;		//涨家数
        }

        /// <summary>
        /// Level-1 quote with five levels per side. sTradingPhraseCode is a raw 8-byte ANSI field,
        /// not a terminated string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Stock_MarketDataL1
        {
            public int nTime; 								//行情时间
            public int nStatus;	 							//行情认定状态
            public UInt32 nPreClose; 							//前收盘价（价格单位:厘）
            public UInt32 nOpen; 							//开盘价
            public UInt32 nHigh; 							//最高价
            public UInt32 nLow; 							//最低价
            public UInt32 nMatch; 							//最近价
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public UInt32[] nAskPrice;                           //申卖价   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public UInt32[] nAskVol;					            //申卖量   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public UInt32[] nBidPrice;					            //申买价   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public UInt32[] nBidVol;				                //申买量   （字段缺失时使用零值）
            public UInt32 nNumTrades;						//成交笔数
            public Int64 iVolume;					//成交总量（成交数量）
            public Int64 iTurnover;				//成交总额（总金额）
            public UInt32 nHighLimited;						//涨停价
            public UInt32 nLowLimited;						//跌停价
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public char[] sTradingPhraseCode;                       //当前交易所交易阶段(详见备注)
            public int nPreIOPV;                            //昨日ETF份额参考净值（约20秒更新一次）
            public int nIOPV;                               //ETF份额参考净值（约20秒更新一次）
        }

        /// <summary>
        /// Level-2 quote with ten levels per side plus order totals, weighted average prices and
        /// valuation fields. It is larger than Stock_MarketDataL1, so buffers for the L2 methods
        /// must be sized with this type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Stock_MarketDataL2
        {
            public int nTime; 								//行情时间
            public int nStatus;	 							//行情认定状态
            public UInt32 nPreClose; 							//前收盘价（价格单位:厘）
            public UInt32 nOpen; 							//开盘价
            public UInt32 nHigh; 							//最高价
            public UInt32 nLow; 							//最低价
            public UInt32 nMatch; 							//最近价
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public UInt32[] nAskPrice;                       //申卖价   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public UInt32[] nAskVol;					                //申卖量   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public UInt32[] nBidPrice;					            //申买价   （字段缺失时使用零值）
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public UInt32[] nBidVol;				                //申买量   （字段缺失时使用零值）
            public UInt32 nNumTrades;						//成交笔数
            public Int64 iVolume;					//成交总量（成交数量）
            public Int64 iTurnover;				//成交总额（总金额）
            public Int64 nTotalBidVol; 					//委托买入总量
            public Int64 nTotalAskVol; 					//委托卖出总量
            public UInt32 nWeightedAvgBidPrice; 						//加权平均委买价格
            public UInt32 nWeightedAvgAskPrice; 						//加权平均委卖价格
            public int nIOPV; 						        //IOPV净值估值
            public int nYieldToMaturity; 						//到期收益率
            public UInt32 nHighLimited; 						//涨停价
            public UInt32 nLowLimited; 						//跌停价
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] sPrefix; 						//升跌2标志  D为升 U 为跌
            public int nSyl1; 							//市盈率1
            public int nSyl2; 							//市盈率2
            public int nSD2;							//升跌2
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public char[] sTradingPhraseCode;                       //当前交易所交易阶段(详见备注)
            public int nPreIOPV;                            //昨日ETF参考网址单位净值(10000)
        }

        /// <summary>
        /// Opaque cursor for GetCodeTableFirst and GetCodeTableNext. Both fields are private, so
        /// callers can only keep the value and pass it back by reference. Its two uints make it
        /// blittable, so it is passed as a plain 8-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct tPOSMAP
        {
            private uint npos;
            private uint nlist;
        }
        #endregion
    }
}
