/*
 * Wraps a native trading library for .NET code. Private extern declarations bind request exports
 * and callback-registration exports by exact entry-point name, and public methods and events
 * expose them. Requests go out through wrapper methods that copy a managed struct into unmanaged
 * memory, call the export, free the buffer and return the native int unchanged. Replies come back
 * the other way: each event's add and remove accessors update a private delegate field and pass
 * the whole combined delegate to the matching registration export. Connection settings and
 * credentials kept in properties and fields feed Connect, UserLogin and UserLogout.
 */
using System;
using System.Runtime.InteropServices;

namespace CSToraTraderApi
{
    public class ToraTraderApi
    {
        #region 私有静态变量
        /// <summary>
        /// Library name shared by every DllImport in this class. The DLL is loaded on the first
        /// call to any extern, not at construction. A missing library or a misspelled entry point
        /// therefore surfaces at that first call as DllNotFoundException or
        /// EntryPointNotFoundException.
        /// </summary>
        private const String dllName = "ToraTraderApi.dll";

        /// <summary>
        /// Password taken by the constructor and overwritten by each UserLogin call. It is not
        /// exposed through any property.
        /// </summary>
        private String _passWord;

        /// <summary>
        /// Flow path passed to the native connect call. Only the constructor sets it, with an empty
        /// string by default, so Connect sends an empty string unless one was supplied.
        /// </summary>
        private String _flowPath;

        //C#中的枚举类型默认是 int,所以参数中使用 int;C#中默认为 byte 类型,所以参数中使用 byte。
        //其他类型的请参考http://www.codeproject.com/Articles/66266/P-Invoke-in-C
        #endregion

        #region C#与C++最直接的中介
        [DllImport(dllName, EntryPoint = "?GetApiVersion@@YAPBDXZ", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr getApiVersion();

        /// <summary>
        /// Request-side externs use cdecl, while the registration externs further down use stdcall.
        /// In a 32-bit process, changing a convention here without the native export changing too
        /// unbalances the stack. Strings without a CharSet are marshaled as null-terminated ANSI
        /// copies that live only for the duration of the call.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?Connect@@YAXPAD0@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern void connect(String FrontAddr, String FlowPath);

        /// <summary>
        /// Takes nothing and returns nothing, so the managed side gets no result from
        /// disconnecting.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?DisConnect@@YAXXZ", CallingConvention = CallingConvention.Cdecl)]
        private static extern void disConnect();

        /// <summary>
        /// Credentials cross as plain strings, and the int result goes back to UserLogin's caller
        /// unchanged.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?ReqUserLogin@@YAHHQAD00@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqUserLogin(int requestID, String USERID, String PASSWORD, String DEPARTMENTID);

        /// <summary>
        /// Needs only the account string; the UserLogout wrapper supplies the LoginAccount
        /// property.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?ReqUserLogout@@YAHHQAD@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqUserLogout(int requestID, String LOGINACCOUNT);

        /// <summary>
        /// Struct-bearing requests take an IntPtr rather than a ref struct, so each wrapper owns
        /// the unmanaged copy: it allocates it, fills it and frees it around the call.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?ReqUserPasswordUpdate@@YAHHPAUCTORATstpUserPasswordUpdateField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqUserPasswordUpdate(int requestID, IntPtr pUserPasswordUpdateField);

        [DllImport(dllName, EntryPoint = "?ReqOrderInsert@@YAHHPAUCTORATstpInputOrderField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqOrderInsert(int requestID, IntPtr pInputOrderField);

        [DllImport(dllName, EntryPoint = "?ReqOrderAction@@YAHHPAUCTORATstpInputOrderActionField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqOrderAction(int requestID, IntPtr pInputOrderActionField);

        /// <summary>
        /// Query externs share one shape: a request id plus a pointer to a filter struct, returning
        /// int.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?ReqQryOrder@@YAHHPAUCTORATstpQryOrderField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryOrder(int requestID, IntPtr pQryOrderField);

        [DllImport(dllName, EntryPoint = "?ReqTransferFund@@YAHHPAUCTORATstpInputTransferFundField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqTransferFund(int requestID, IntPtr pInputTransferFundField);

        [DllImport(dllName, EntryPoint = "?ReqQryInvestorTradingFee@@YAHHPAUCTORATstpQryInvestorTradingFeeField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryInvestorTradingFee(int requestID, IntPtr pQryInvestorTradingFeeField);

        [DllImport(dllName, EntryPoint = "?ReqQryETFFile@@YAHHPAUCTORATstpQryETFFileField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryETFFile(int requestID, IntPtr pQryETFFileField);

        [DllImport(dllName, EntryPoint = "?ReqQryBUProxy@@YAHHPAUCTORATstpQryBUProxyField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryBUProxy(int requestID, IntPtr pQryBUProxyField);
        [DllImport(dllName, EntryPoint = "?ReqQryTradingAccount@@YAHHPAUCTORATstpQryTradingAccountField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryTradingAccount(int requestID, IntPtr pQryTradingAccountField);
        [DllImport(dllName, EntryPoint = "?ReqQryExchange@@YAHHPAUCTORATstpQryExchangeField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryExchange(int requestID, IntPtr pQryExchangeField);
        [DllImport(dllName, EntryPoint = "?ReqQryOrderAction@@YAHHPAUCTORATstpQryOrderActionField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryOrderAction(int requestID, IntPtr pQryOrderActionField);
        [DllImport(dllName, EntryPoint = "?ReqQryUser@@YAHHPAUCTORATstpQryUserField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryUser(int requestID, IntPtr pQryUserField);
        [DllImport(dllName, EntryPoint = "?ReqQryInvestor@@YAHHPAUCTORATstpQryInvestorField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryInvestor(int requestID, IntPtr pQryInvestorField);
        [DllImport(dllName, EntryPoint = "?ReqQryPositionTransferDetail@@YAHHPAUCTORATstpQryPositionTransferDetailField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryPositionTransferDetail(int requestID, IntPtr pQryPositionTransferDetailField);
        [DllImport(dllName, EntryPoint = "?ReqQryTradingFee@@YAHHPAUCTORATstpQryTradingFeeField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryTradingFee(int requestID, IntPtr pQryTradingFeeField);
        [DllImport(dllName, EntryPoint = "?ReqQryIPOInfo@@YAHHPAUCTORATstpQryIPOInfoField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryIPOInfo(int requestID, IntPtr pQryIPOInfoField);
        [DllImport(dllName, EntryPoint = "?ReqQryFundTransferDetail@@YAHHPAUCTORATstpQryFundTransferDetailField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryFundTransferDetail(int requestID, IntPtr pQryFundTransferDetailField);
        [DllImport(dllName, EntryPoint = "?ReqQryPosition@@YAHHPAUCTORATstpQryPositionField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryPosition(int requestID, IntPtr pQryPositionField);
        [DllImport(dllName, EntryPoint = "?ReqQrySecurity@@YAHHPAUCTORATstpQrySecurityField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQrySecurity(int requestID, IntPtr pQrySecurityField);
        [DllImport(dllName, EntryPoint = "?ReqQryIPOQuota@@YAHHPAUCTORATstpQryIPOQuotaField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryIPOQuota(int requestID, IntPtr pQryIPOQuotaField);
        [DllImport(dllName, EntryPoint = "?ReqQryTrade@@YAHHPAUCTORATstpQryTradeField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryTrade(int requestID, IntPtr pQryTradeField);
        [DllImport(dllName, EntryPoint = "?ReqQryShareholderAccount@@YAHHPAUCTORATstpQryShareholderAccountField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryShareholderAccount(int requestID, IntPtr pQryShareholderAccountField);
        [DllImport(dllName, EntryPoint = "?ReqQryETFBasket@@YAHHPAUCTORATstpQryETFBasketField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryETFBasket(int requestID, IntPtr pQryETFBasketField);
        [DllImport(dllName, EntryPoint = "?ReqQryMarketData@@YAHHPAUCTORATstpQryMarketDataField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryMarketData(int requestID, IntPtr pQryMarketDataField);
        [DllImport(dllName, EntryPoint = "?ReqQryOrderFundDetail@@YAHHPAUCTORATstpQryOrderFundDetailField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryOrderFundDetail(int requestID, IntPtr pQryOrderFundDetailField);
        [DllImport(dllName, EntryPoint = "?ReqQryMarket@@YAHHPAUCTORATstpQryMarketField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqQryMarket(int requestID, IntPtr pQryMarketField);
        [DllImport(dllName, EntryPoint = "?ReqInquiryJZFund@@YAHHPAUCTORATstpReqInquiryJZFundField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqInquiryJZFund(int requestID, IntPtr pReqInquiryJZFundField);
        /// <summary>
        /// Parameter names do not affect P/Invoke binding; only the pointer value and the entry
        /// point matter.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?ReqTransferCollateral@@YAHHPAUCTORATstpInputTransferCollateralField@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int reqTransferCollateral(int requestID, IntPtr pReqTransferCollateralField);

        //回调注册方法 注意方法参数类型与定义的回调方法参数类型要一致
        // return int -> public {method}  IntPtr         -> ref {struct}
        // return char->    {method}  [MarshalAs(UnmanagedType.LPStr)]String  -> {struct}
        // bool                       bool               -> {bool}   
        // char*->            [In, MarshalAs(UnmanagedType.LPStr)]String
        [DllImport(dllName, EntryPoint = "?RegOnFrontConnected@@YGXP6GHXZ@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnFrontConnected(FrontConnect fc);
        /// <summary>
        /// Registration externs take a managed delegate, which the marshaler turns into a native
        /// function pointer. A null delegate is sent as a null pointer, and the remove accessors
        /// send exactly that once no handlers remain.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?RegOnFrontDisconnected@@YGXP6GHH@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnDisConnected(DisConnected dc);
        /// <summary>
        /// Takes the error callback, whose delegate has no data struct, only the response info,
        /// request id and flag.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?RegOnRspError@@YGXP6GHPAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regRspError(RspError cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspUserLogin@@YGXP6GHPAUCTORATstpRspUserLoginField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regRspUserLogin(RspUserLogin cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspUserLogout@@YGXP6GHPAUCTORATstpUserLogoutField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regRspUserLogout(RspUserLogout cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspUserPasswordUpdate@@YGXP6GHPAUCTORATstpUserPasswordUpdateField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regRspUserPasswordUpdate(RspUserPasswordUpdate cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspOrderInsert@@YGXP6GHPAUCTORATstpInputOrderField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regRspOrderInsert(RspOrderInsert cb);
        /// <summary>
        /// Error-return registrations take delegates without request id or flag parameters. The
        /// registered delegate's parameters must match what the native side calls with, or the
        /// arguments are read from the wrong places.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?RegOnErrRtnOrderInsert@@YGXP6GHPAUCTORATstpInputOrderField@@PAUCTORATstpRspInfoField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnErrRtnOrderInsert(ErrRtnOrderInsert cb);
        [DllImport(dllName, EntryPoint = "?RegOnRtnOrder@@YGXP6GHPAUCTORATstpOrderField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRtnOrder(RtnOrder cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspOrderAction@@YGXP6GHPAUCTORATstpInputOrderActionField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regRspOrderAction(RspOrderAction cb);
        [DllImport(dllName, EntryPoint = "?RegOnErrRtnOrderAction@@YGXP6GHPAUCTORATstpOrderActionField@@PAUCTORATstpRspInfoField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnErrRtnOrderAction(ErrRtnOrderAction cb);
        /// <summary>
        /// Trade returns are registered with a single-struct delegate, like order returns.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?RegOnRtnTrade@@YGXP6GHPAUCTORATstpTradeField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRtnTrade(RtnTrade cb);
        [DllImport(dllName, EntryPoint = "?RegOnRtnMarketStatus@@YGXP6GHPAUCTORATstpMarketStatusField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRtnMarketStatus(RtnMarketStatus cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspTransferFund@@YGXP6GHPAUCTORATstpInputTransferFundField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspTransferFund(RspTransferFund cb);
        [DllImport(dllName, EntryPoint = "?RegOnRtnTransferFund@@YGXP6GHPAUCTORATstpInputTransferFundField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRtnTransferFund(RtnTransferFund cb);
        [DllImport(dllName, EntryPoint = "?RegOnErrRtnTransferFund@@YGXP6GHPAUCTORATstpInputTransferFundField@@PAUCTORATstpRspInfoField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnErrRtnTransferFund(ErrRtnTransferFund cb);
        [DllImport(dllName, EntryPoint = "?RegOnRtnTransferPosition@@YGXP6GHPAUCTORATstpTransferPositionField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRtnTransferPosition(RtnTransferPosition cb);
        [DllImport(dllName, EntryPoint = "?RegOnErrRtnTransferPosition@@YGXP6GHPAUCTORATstpTransferPositionField@@@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnErrRtnTransferPosition(ErrRtnTransferPosition cb);
        /// <summary>
        /// Query-reply registrations, through to the collateral one, all take delegates of the
        /// four-parameter response shape.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?RegOnRspQryETFFile@@YGXP6GHPAUCTORATstpETFFileField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryETFFile(RspQryETFFile cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryBUProxy@@YGXP6GHPAUCTORATstpETFFileField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryBUProxy(RspQryBUProxy cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryTradingAccount@@YGXP6GHPAUCTORATstpTradingAccountField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryTradingAccount(RspQryTradingAccount cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryExchange@@YGXP6GHPAUCTORATstpExchangeField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryExchange(RspQryExchange cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryOrderAction@@YGXP6GHPAUCTORATstpOrderActionField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryOrderAction(RspQryOrderAction cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryUser@@YGXP6GHPAUCTORATstpUserField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryUser(RspQryUser cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryInvestor@@YGXP6GHPAUCTORATstpInvestorField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryInvestor(RspQryInvestor cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryShareholderAccount@@YGXP6GHPAUCTORATstpShareholderAccountField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryShareholderAccount(RspQryShareholderAccount cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryPositionTransferDetail@@YGXP6GHPAUCTORATstpPositionTransferDetailField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryPositionTransferDetail(RspQryPositionTransferDetail cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryTradingFee@@YGXP6GHPAUCTORATstpTradingFeeField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryTradingFee(RspQryTradingFee cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryIPOInfo@@YGXP6GHPAUCTORATstpIPOInfoField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryIPOInfo(RspQryIPOInfo cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryFundTransferDetail@@YGXP6GHPAUCTORATstpFundTransferDetailField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryFundTransferDetail(RspQryFundTransferDetail cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryPosition@@YGXP6GHPAUCTORATstpPositionField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryPosition(RspQryPosition cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQrySecurity@@YGXP6GHPAUCTORATstpSecurityField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQrySecurity(RspQrySecurity cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryOrder@@YGXP6GHPAUCTORATstpOrderField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryOrder(RspQryOrder cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryIPOQuota@@YGXP6GHPAUCTORATstpIPOQuotaField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryIPOQuota(RspQryIPOQuota cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryInvestorTradingFee@@YGXP6GHPAUCTORATstpInvestorTradingFeeField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryInvestorTradingFee(RspQryInvestorTradingFee cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryTrade@@YGXP6GHPAUCTORATstpTradeField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryTrade(RspQryTrade cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryETFBasket@@YGXP6GHPAUCTORATstpETFBasketField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryETFBasket(RspQryETFBasket cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryMarketData@@YGXP6GHPAUCTORATstpMarketDataField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryMarketData(RspQryMarketData cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryOrderFundDetail@@YGXP6GHPAUCTORATstpOrderFundDetailField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryOrderFundDetail(RspQryOrderFundDetail cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspQryMarket@@YGXP6GHPAUCTORATstpMarketField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspQryMarket(RspQryMarket cb);
        /// <summary>
        /// Registration for the JZ fund inquiry reply; its data struct type differs from the
        /// TstpReqInquiryJZFundField sent by ReqInquiryJZFund.
        /// </summary>
        [DllImport(dllName, EntryPoint = "?RegOnRspInquiryJZFund@@YGXP6GHPAUCTORATstpRspInquiryJZFundField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspInquiryJZFund(RspInquiryJZFund cb);
        [DllImport(dllName, EntryPoint = "?RegOnRspTransferCollateral@@YGXP6GHPAUCTORATstpInputTransferCollateralField@@PAUCTORATstpRspInfoField@@H_N@Z@Z", CallingConvention = CallingConvention.StdCall)]
        private static extern void regOnRspTransferCollateral(RspTransferCollateral cb);
        #endregion

        #region 属性
        /// <summary>
        /// Front address read by Connect at call time, so changing it after construction affects
        /// the next Connect.
        /// </summary>
        public String FrontAddr { get; set; }

        /// <summary>
        /// Set by the constructor and by UserLogin, and read by UserLogout. Logout therefore
        /// targets the account of the most recent UserLogin or, if there was none, the
        /// constructor's account.
        /// </summary>
        public String LoginAccount { get; set; }

        /// <summary>
        /// Set only from the constructor's investor argument. No call in this class sends it to the
        /// native side.
        /// </summary>
        public String InvestorID { get; set; }

        /// <summary>
        /// No member of this class assigns FrontID, SessionID, UserID or MaxOrderRef. They keep
        /// their defaults, 0 or null, until a caller sets them.
        /// </summary>
        public int FrontID { get; set; }

        public int SessionID { get; set; }

        public String UserID { get; set; }

        public int MaxOrderRef { get; set; }

        /// <summary>
        /// Written only by UserLogin, so it stays null from construction until the first login
        /// call.
        /// </summary>
        public String DepartmentID { get; set; }
        #endregion

        #region 申明-定义事件
        #region 构造方法
        /// <summary>
        /// Only stores values: it loads nothing native and opens no connection. Note the argument
        /// order: account, investor, then password. DepartmentID is not a parameter here and stays
        /// null.
        /// </summary>
        public ToraTraderApi(String loginAccount, String investor, String pwd, String addr = "tcp://10.189.146.211:6500", String flowPath = "")
        {
            FrontAddr = addr;
            InvestorID = investor;
            _passWord = pwd;
            _flowPath = flowPath;
            LoginAccount = loginAccount;
        }
        #endregion

        #region 回调方法申明 注意方法参数的类型与C中函数定义时的参数类型要一致
        #region 连接
        /// <summary>
        /// Delegate types for native callbacks. Each ref struct parameter is filled from the
        /// pointer the native side passes, so the managed struct's layout must match the native one
        /// field for field, or values land at the wrong offsets.
        /// </summary>
        public delegate void FrontConnect();
        public delegate void DisConnected(int reason);
        /// <summary>
        /// Generic error delivery, carrying only response info, the request id and the flag, with
        /// no data struct.
        /// </summary>
        public delegate void RspError(ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        #endregion

        #region 登录
        /// <summary>
        /// Login, logout and password-update replies share one four-argument shape: data struct,
        /// response info, request id and flag.
        /// </summary>
        public delegate void RspUserLogin(ref TstpRspUserLoginField pRspUserLogin, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        public delegate void RspUserLogout(ref TstpUserLogoutField pUserLogout, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        public delegate void RspUserPasswordUpdate(ref TstpUserPasswordUpdateField pUserPasswordUpdate, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        #endregion

        #region 交易
        public delegate void RspOrderInsert(ref TstpInputOrderField pInputOrderField, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        /// <summary>
        /// Asynchronous error for an order insert, carrying only the input order and response info.
        /// With no request id in this signature, handlers must correlate by the order fields
        /// themselves.
        /// </summary>
        public delegate void ErrRtnOrderInsert(ref TstpInputOrderField pInputOrderField, ref TstpRspInfoField pRspInfo);
        /// <summary>
        /// Order and trade returns pass a single struct with no response info or request id.
        /// </summary>
        public delegate void RtnOrder(ref TstpOrderField pOrderField);
        public delegate void RspOrderAction(ref TstpInputOrderActionField pInputOrderActionField, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        public delegate void ErrRtnOrderAction(ref TstpOrderActionField pOrderAction, ref TstpRspInfoField pRspInfo);
        public delegate void RtnTrade(ref TstpTradeField pTradeField);
        /// <summary>
        /// Market status arrives as a single struct, in the same shape as the order and trade
        /// returns.
        /// </summary>
        public delegate void RtnMarketStatus(ref TstpMarketStatusField marketStatusField);
        public delegate void RspTransferFund(ref TstpInputTransferFundField inputTransferFundField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        /// <summary>
        /// Unlike the other Rtn delegates, this one has the request id and flag parameters,
        /// matching the response delegates.
        /// </summary>
        public delegate void RtnTransferFund(ref TstpInputTransferFundField inputTransferFundField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void ErrRtnTransferFund(ref TstpInputTransferFundField inputTransferFundField, ref TstpRspInfoField rspInfoField);
        public delegate void RtnTransferPosition(ref TstpTransferPositionField transferPositionField);
        /// <summary>
        /// Position-transfer errors carry only the transfer struct and no response info, unlike the
        /// other ErrRtn delegates.
        /// </summary>
        public delegate void ErrRtnTransferPosition(ref TstpTransferPositionField transferPositionField);
        #endregion

        #region 查询
        /// <summary>
        /// Query replies all use the same four-parameter shape; only the data struct type changes
        /// from one to the next.
        /// </summary>
        public delegate void RspQryETFFile(ref TstpETFFileField eTFFileField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryBUProxy(ref TstpETFFileField eTFFileField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryTradingAccount(ref TstpTradingAccountField tradingAccountField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryExchange(ref TstpExchangeField exchangeField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryOrderAction(ref TstpOrderActionField orderActionField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryUser(ref TstpUserField userField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryInvestor(ref TstpInvestorField investorField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryShareholderAccount(ref TstpShareholderAccountField shareholderAccountField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryPositionTransferDetail(ref TstpPositionTransferDetailField positionTransferDetailField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryTradingFee(ref TstpTradingFeeField tradingFeeField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryIPOInfo(ref TstpIPOInfoField iPOInfoField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryFundTransferDetail(ref TstpFundTransferDetailField fundTransferDetailField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryPosition(ref TstpPositionField positionField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQrySecurity(ref TstpSecurityField securityField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryOrder(ref TstpOrderField orderField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryIPOQuota(ref TstpIPOQuotaField iPOQuotaField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryInvestorTradingFee(ref TstpInvestorTradingFeeField investorTradingFeeField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryTrade(ref TstpTradeField tradeField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryETFBasket(ref TstpETFBasketField eTFBasketField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryMarketData(ref TstpMarketDataField marketDataField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryOrderFundDetail(ref TstpOrderFundDetailField orderFundDetailField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        public delegate void RspQryMarket(ref TstpMarketField marketField, ref TstpRspInfoField rspInfoField, int nRequestID, bool bIsLast);
        /// <summary>
        /// Inquiry and collateral replies use the same shape as the query replies.
        /// </summary>
        public delegate void RspInquiryJZFund(ref TstpRspInquiryJZFundField rspInquiryJZFundField, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        public delegate void RspTransferCollateral(ref TstpInputTransferCollateralField inputTransferCollateralField, ref TstpRspInfoField pRspInfo, int nRequestID, bool bIsLast);
        #endregion
        #endregion

        #region 申明委托事件
        #region 连接
        /// <summary>
        /// Custom accessors instead of a field-like event. Delegates are immutable, so += produces
        /// a new combined instance that the native side would not see unless it is registered
        /// again. The registration call on each add is also what first loads the DLL if no other
        /// extern has run.
        /// </summary>
        public event FrontConnect OnFrontConnected
        {
            add
            {
                frontConnected += value;
                regOnFrontConnected(frontConnected);
            }
            remove
            {
                // Removing the last handler leaves the field null, so null is registered and the
                // native callback pointer is cleared. Removing a handler that was never added
                // leaves the field as it was but still re-registers it.
                frontConnected -= value;
                regOnFrontConnected(frontConnected);
            }
        }
        public event DisConnected OnDisConnected
        {
            // Disconnect handlers receive the reason as a plain int. Attach them before Connect if
            // the first disconnect must be seen, because nothing here queues callbacks.
            add { disConnected += value; regOnDisConnected(disConnected); }
            remove { disConnected -= value; regOnDisConnected(disConnected); }
        }
        public event RspError OnRspError
        {
            // The combined delegate runs its handlers in the order they were added. If one handler
            // throws, the ones after it do not run for that call.
            add { rspError += value; regRspError(rspError); }
            remove { rspError -= value; regRspError(rspError); }
        }
        #endregion

        #region 登录相关
        public event RspUserLogin OnRspUserLogin
        {
            // Attaching a login handler after UserLogin may miss a reply that arrives first,
            // because the native side only reaches handlers registered at that moment.
            add { rspUserLogin += value; regRspUserLogin(rspUserLogin); }
            remove { rspUserLogin -= value; regRspUserLogin(rspUserLogin); }
        }
        public event RspUserLogout OnRspUserLogout
        {
            // Logout replies go through the same re-registration pattern as login.
            add { rspUserLogout += value; regRspUserLogout(rspUserLogout); }
            remove { rspUserLogout -= value; regRspUserLogout(rspUserLogout); }
        }
        public event RspUserPasswordUpdate OnRspUserPasswordUpdate
        {
            // Password-update replies arrive here after UserPasswordUpdate's buffer has already
            // been freed. The struct handed to handlers comes from the native side, not from that
            // buffer.
            add { rspUserPasswordUpdate += value; regRspUserPasswordUpdate(rspUserPasswordUpdate); }
            remove { rspUserPasswordUpdate -= value; regRspUserPasswordUpdate(rspUserPasswordUpdate); }
        }
        #endregion

        #region 交易相关
        public event RspOrderInsert OnRspOrderInsert
        {
            // Insert responses carry the request id passed to OrderInsert's native call in their
            // int parameter, alongside the input order struct.
            add { rspOrderInsert += value; regRspOrderInsert(rspOrderInsert); }
            remove { rspOrderInsert -= value; regRspOrderInsert(rspOrderInsert); }
        }
        public event ErrRtnOrderInsert OnErrRtnOrderInsert
        {
            // Registers the ErrRtnOrderInsert shape, which has no request id, so handlers added
            // here cannot use one.
            add { errRtnOrderInsert += value; regOnErrRtnOrderInsert(errRtnOrderInsert); }
            remove { errRtnOrderInsert -= value; regOnErrRtnOrderInsert(errRtnOrderInsert); }
        }
        public event RtnOrder OnRtnOrder
        {
            // Order returns come with a single struct and no request context.
            add { rtnOrder += value; regOnRtnOrder(rtnOrder); }
            remove { rtnOrder -= value; regOnRtnOrder(rtnOrder); }
        }
        public event RspOrderAction OnRspOrderAction
        {
            // Action responses mirror the insert responses but carry the input action struct.
            add { rspOrderAction += value; regRspOrderAction(rspOrderAction); }
            remove { rspOrderAction -= value; regRspOrderAction(rspOrderAction); }
        }
        public event ErrRtnOrderAction OnErrRtnOrderAction
        {
            add { errRtnOrderAction += value; regOnErrRtnOrderAction(errRtnOrderAction); }
            remove { errRtnOrderAction -= value; regOnErrRtnOrderAction(errRtnOrderAction); }
        }
        public event RtnTrade OnRtnTrade
        {
            // Trade returns are registered separately from order returns, so a handler on one does
            // not receive the other.
            add { rtnTrade += value; regOnRtnTrade(rtnTrade); }
            remove { rtnTrade -= value; regOnRtnTrade(rtnTrade); }
        }
        public event RtnMarketStatus OnRtnMarketStatus
        {
            // Market status handlers are registered the same way as the trading callbacks, though
            // no request in this class asks for status.
            add { rtnMarketStatus += value; regOnRtnMarketStatus(rtnMarketStatus); }
            remove { rtnMarketStatus -= value; regOnRtnMarketStatus(rtnMarketStatus); }
        }
        public event RspTransferFund OnRspTransferFund
        {
            // Transfer-fund responses and returns use two separate fields and registrations
            // despite having identical delegate shapes.
            add { rspTransferFund += value; regOnRspTransferFund(rspTransferFund); }
            remove { rspTransferFund -= value; regOnRspTransferFund(rspTransferFund); }
        }
        public event RtnTransferFund OnRtnTransferFund
        {
            add { rtnTransferFund += value; regOnRtnTransferFund(rtnTransferFund); }
            remove { rtnTransferFund -= value; regOnRtnTransferFund(rtnTransferFund); }
        }
        public event ErrRtnTransferFund OnErrRtnTransferFund
        {
            // Fund-transfer errors lack the request id and flag, as the other ErrRtn events do.
            add { errRtnTransferFund += value; regOnErrRtnTransferFund(errRtnTransferFund); }
            remove { errRtnTransferFund -= value; regOnErrRtnTransferFund(errRtnTransferFund); }
        }
        public event RtnTransferPosition OnRtnTransferPosition
        {
            add { rtnTransferPosition += value; regOnRtnTransferPosition(rtnTransferPosition); }
            remove { rtnTransferPosition -= value; regOnRtnTransferPosition(rtnTransferPosition); }
        }
        public event ErrRtnTransferPosition OnErrRtnTransferPosition
        {
            // Position-transfer error handlers receive only the transfer struct, with no response
            // info.
            add { errRtnTransferPosition += value; regOnErrRtnTransferPosition(errRtnTransferPosition); }
            remove { errRtnTransferPosition -= value; regOnErrRtnTransferPosition(errRtnTransferPosition); }
        }
        #endregion

        #region  查询相关
        public event RspQryETFFile OnRspQryETFFile
        {
            // Query-reply events from here on are wired identically: combine or remove, then
            // re-register the whole field.
            add { rspQryETFFile += value; regOnRspQryETFFile(rspQryETFFile); }
            remove { rspQryETFFile -= value; regOnRspQryETFFile(rspQryETFFile); }
        }
        public event RspQryBUProxy OnRspQryBUProxy
        {
            add { rspQryBUProxy += value; regOnRspQryBUProxy(rspQryBUProxy); }
            remove { rspQryBUProxy -= value; regOnRspQryBUProxy(rspQryBUProxy); }
        }
        public event RspQryTradingAccount OnRspQryTradingAccount
        {
            // Account query replies; each handler sees the same struct instance through the ref
            // parameter, so a handler that modifies it changes what later handlers read.
            add { rspQryTradingAccount += value; regOnRspQryTradingAccount(rspQryTradingAccount); }
            remove { rspQryTradingAccount -= value; regOnRspQryTradingAccount(rspQryTradingAccount); }
        }
        public event RspQryExchange OnRspQryExchange
        {
            add { rspQryExchange += value; regOnRspQryExchange(rspQryExchange); }
            remove { rspQryExchange -= value; regOnRspQryExchange(rspQryExchange); }
        }
        public event RspQryOrderAction OnRspQryOrderAction
        {
            add { rspQryOrderAction += value; regOnRspQryOrderAction(rspQryOrderAction); }
            remove { rspQryOrderAction -= value; regOnRspQryOrderAction(rspQryOrderAction); }
        }
        public event RspQryUser OnRspQryUser
        {
            add { rspQryUser += value; regOnRspQryUser(rspQryUser); }
            remove { rspQryUser -= value; regOnRspQryUser(rspQryUser); }
        }
        public event RspQryInvestor OnRspQryInvestor
        {
            add { rspQryInvestor += value; regOnRspQryInvestor(rspQryInvestor); }
            remove { rspQryInvestor -= value; regOnRspQryInvestor(rspQryInvestor); }
        }
        public event RspQryShareholderAccount OnRspQryShareholderAccount
        {
            add { rspQryShareholderAccount += value; regOnRspQryShareholderAccount(rspQryShareholderAccount); }
            remove { rspQryShareholderAccount -= value; regOnRspQryShareholderAccount(rspQryShareholderAccount); }
        }
        public event RspQryPositionTransferDetail OnRspQryPositionTransferDetail
        {
            add { rspQryPositionTransferDetail += value; regOnRspQryPositionTransferDetail(rspQryPositionTransferDetail); }
            remove { rspQryPositionTransferDetail -= value; regOnRspQryPositionTransferDetail(rspQryPositionTransferDetail); }
        }
        public event RspQryTradingFee OnRspQryTradingFee
        {
            add { rspQryTradingFee += value; regOnRspQryTradingFee(rspQryTradingFee); }
            remove { rspQryTradingFee -= value; regOnRspQryTradingFee(rspQryTradingFee); }
        }
        public event RspQryIPOInfo OnRspQryIPOInfo
        {
            add { rspQryIPOInfo += value; regOnRspQryIPOInfo(rspQryIPOInfo); }
            remove { rspQryIPOInfo -= value; regOnRspQryIPOInfo(rspQryIPOInfo); }
        }
        public event RspQryFundTransferDetail OnRspQryFundTransferDetail
        {
            add { rspQryFundTransferDetail += value; regOnRspQryFundTransferDetail(rspQryFundTransferDetail); }
            remove { rspQryFundTransferDetail -= value; regOnRspQryFundTransferDetail(rspQryFundTransferDetail); }
        }
        public event RspQryPosition OnRspQryPosition
        {
            // Position query replies, paired in name with ReqQryPosition below.
            add { rspQryPosition += value; regOnRspQryPosition(rspQryPosition); }
            remove { rspQryPosition -= value; regOnRspQryPosition(rspQryPosition); }
        }
        public event RspQrySecurity OnRspQrySecurity
        {
            add { rspQrySecurity += value; regOnRspQrySecurity(rspQrySecurity); }
            remove { rspQrySecurity -= value; regOnRspQrySecurity(rspQrySecurity); }
        }
        public event RspQryOrder OnRspQryOrder
        {
            // Order query replies use the same TstpOrderField type as OnRtnOrder, but through a
            // separate delegate type and registration.
            add { rspQryOrder += value; regOnRspQryOrder(rspQryOrder); }
            remove { rspQryOrder -= value; regOnRspQryOrder(rspQryOrder); }
        }
        public event RspQryIPOQuota OnRspQryIPOQuota
        {
            add { rspQryIPOQuota += value; regOnRspQryIPOQuota(rspQryIPOQuota); }
            remove { rspQryIPOQuota -= value; regOnRspQryIPOQuota(rspQryIPOQuota); }
        }
        public event RspQryInvestorTradingFee OnRspQryInvestorTradingFee
        {
            add { rspQryInvestorTradingFee += value; regOnRspQryInvestorTradingFee(rspQryInvestorTradingFee); }
            remove { rspQryInvestorTradingFee -= value; regOnRspQryInvestorTradingFee(rspQryInvestorTradingFee); }
        }
        public event RspQryTrade OnRspQryTrade
        {
            add { rspQryTrade += value; regOnRspQryTrade(rspQryTrade); }
            remove { rspQryTrade -= value; regOnRspQryTrade(rspQryTrade); }
        }
        public event RspQryETFBasket OnRspQryETFBasket
        {
            add { rspQryETFBasket += value; regOnRspQryETFBasket(rspQryETFBasket); }
            remove { rspQryETFBasket -= value; regOnRspQryETFBasket(rspQryETFBasket); }
        }
        public event RspQryMarketData OnRspQryMarketData
        {
            // Market data query replies use the same add and re-register pattern.
            add { rspQryMarketData += value; regOnRspQryMarketData(rspQryMarketData); }
            remove { rspQryMarketData -= value; regOnRspQryMarketData(rspQryMarketData); }
        }
        public event RspQryOrderFundDetail OnRspQryOrderFundDetail
        {
            add { rspQryOrderFundDetail += value; regOnRspQryOrderFundDetail(rspQryOrderFundDetail); }
            remove { rspQryOrderFundDetail -= value; regOnRspQryOrderFundDetail(rspQryOrderFundDetail); }
        }
        public event RspQryMarket OnRspQryMarket
        {
            add { rspQryMarket += value; regOnRspQryMarket(rspQryMarket); }
            remove { rspQryMarket -= value; regOnRspQryMarket(rspQryMarket); }
        }
        #endregion

        #region 质押相关
        public event RspInquiryJZFund OnRspInquiryJZFund
        {
            // Inquiry replies for the JZ fund request, registered through their own export.
            add { rspInquiryJZFund += value; regOnRspInquiryJZFund(rspInquiryJZFund); }
            remove { rspInquiryJZFund -= value; regOnRspInquiryJZFund(rspInquiryJZFund); }
        }
        public event RspTransferCollateral OnRspTransferCollateral
        {
            // Collateral transfer replies deliver the same input struct type that
            // ReqTransferCollateral sends.
            add { rspTransferCollateral += value; regOnRspTransferCollateral(rspTransferCollateral); }
            remove { rspTransferCollateral -= value; regOnRspTransferCollateral(rspTransferCollateral); }
        }
        #endregion

        #region 申明委托变量
        #region 连接
        /// <summary>
        /// Backing fields for the events. They are the only managed references here to the
        /// delegates handed to native code, which keeps those delegates from being
        /// garbage-collected. This instance must therefore stay reachable for as long as callbacks
        /// can arrive.
        /// </summary>
        private FrontConnect frontConnected;
        private DisConnected disConnected;
        private RspError rspError;
        #endregion
        #region 登录
        private RspUserLogin rspUserLogin;
        private RspUserLogout rspUserLogout;
        private RspUserPasswordUpdate rspUserPasswordUpdate;
        #endregion
        #region 交易
        /// <summary>
        /// Trading callback fields; each one is the whole invocation list last registered for its
        /// event.
        /// </summary>
        private RspOrderInsert rspOrderInsert;
        private ErrRtnOrderInsert errRtnOrderInsert;
        private RtnOrder rtnOrder;
        private RspOrderAction rspOrderAction;
        private ErrRtnOrderAction errRtnOrderAction;
        private RtnTrade rtnTrade;
        private RtnMarketStatus rtnMarketStatus;
        private RspTransferFund rspTransferFund;
        private RtnTransferFund rtnTransferFund;
        private ErrRtnTransferFund errRtnTransferFund;
        private RtnTransferPosition rtnTransferPosition;
        private ErrRtnTransferPosition errRtnTransferPosition;
        #endregion
        #region 查询
        /// <summary>
        /// Query callback fields, null until a handler is attached to the matching event.
        /// </summary>
        private RspQryETFFile rspQryETFFile;
        private RspQryBUProxy rspQryBUProxy;
        private RspQryTradingAccount rspQryTradingAccount;
        private RspQryExchange rspQryExchange;
        private RspQryOrderAction rspQryOrderAction;
        private RspQryUser rspQryUser;
        private RspQryInvestor rspQryInvestor;
        private RspQryShareholderAccount rspQryShareholderAccount;
        private RspQryPositionTransferDetail rspQryPositionTransferDetail;
        private RspQryTradingFee rspQryTradingFee;
        private RspQryIPOInfo rspQryIPOInfo;
        private RspQryFundTransferDetail rspQryFundTransferDetail;
        private RspQryPosition rspQryPosition;
        private RspQrySecurity rspQrySecurity;
        private RspQryOrder rspQryOrder;
        private RspQryIPOQuota rspQryIPOQuota;
        private RspQryInvestorTradingFee rspQryInvestorTradingFee;
        private RspQryTrade rspQryTrade;
        private RspQryETFBasket rspQryETFBasket;
        private RspQryMarketData rspQryMarketData;
        private RspQryOrderFundDetail rspQryOrderFundDetail;
        private RspQryMarket rspQryMarket;
        #endregion
        #region 质押
        /// <summary>
        /// Fields for the inquiry and collateral replies.
        /// </summary>
        private RspInquiryJZFund rspInquiryJZFund;
        private RspTransferCollateral rspTransferCollateral;
        #endregion
        #endregion
        #endregion
        #endregion

        #region 调用C#与C++中介方法
        #region 公有方法
        /// <summary>
        /// Copies the native ANSI string into a new managed string. The pointer is not freed here,
        /// so that memory stays owned by the DLL. A null pointer yields null.
        /// </summary>
        public string GetApiVersion()
        {
            return Marshal.PtrToStringAnsi(getApiVersion());
        }
        /// <summary>
        /// Uses FrontAddr and the flow path as they are at call time. It returns nothing, so this
        /// method reports no outcome itself.
        /// </summary>
        public void Connect()
        {
            connect(FrontAddr, _flowPath);
        }
        /// <summary>
        /// Delegates directly to the native disconnect with no managed state changed.
        /// </summary>
        public void DisConnect()
        {
            disConnect();
        }
        /// <summary>
        /// Stores the account, password and department before the native call, so they change even
        /// when the request is refused. The native int is returned unchanged.
        /// </summary>
        public int UserLogin(int requestID, String loginAccount, String passWord, String departmentID)
        {
            LoginAccount = loginAccount;
            _passWord = passWord;
            DepartmentID = departmentID;
            return reqUserLogin(requestID, loginAccount, passWord, departmentID);
        }

        /// <summary>
        /// Uses LoginAccount rather than taking an account argument, so it logs out whichever
        /// account the last UserLogin or the constructor set.
        /// </summary>
        public int UserLogout(int requestID)
        {
            return reqUserLogout(requestID, LoginAccount);
        }

        /// <summary>
        /// Template for every struct request below: copy the struct to unmanaged memory, call the
        /// export with the pointer, then free the memory.
        /// </summary>
        public int UserPasswordUpdate(int requestID, TstpUserPasswordUpdateField userPasswordUpdateField)
        {
            // Marshal.SizeOf gives the unmanaged size defined by the struct's layout attributes,
            // which can differ from its managed size. That unmanaged size is the number of bytes
            // StructureToPtr will write.
            int ptrSize = Marshal.SizeOf(userPasswordUpdateField);
            // AllocHGlobal returns uninitialised memory of exactly that size and throws
            // OutOfMemoryException if it cannot allocate.
            IntPtr pUserPasswordUpdateField = Marshal.AllocHGlobal(ptrSize);
            // fDeleteOld is false because the block is fresh. Passing true would try to free
            // pointer fields read from uninitialised memory.
            Marshal.StructureToPtr(userPasswordUpdateField, pUserPasswordUpdateField, false);
            // The finally frees the buffer when the native call returns or throws. The pointer is
            // valid only during the call, so the native side must copy anything it keeps.
            try { return reqUserPasswordUpdate(requestID, pUserPasswordUpdateField); }
            finally { Marshal.FreeHGlobal(pUserPasswordUpdateField); }
        }

        /// <summary>
        /// The struct arrives by value and the buffer is never read back. Anything the native side
        /// writes into it does not reach the caller's copy.
        /// </summary>
        public int OrderInsert(int requestID, TstpInputOrderField inputOrderField)
        {
            int ptrSize = Marshal.SizeOf(inputOrderField);
            IntPtr pInputOrderField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(inputOrderField, pInputOrderField, false);
            try { return reqOrderInsert(requestID, pInputOrderField); }
            finally { Marshal.FreeHGlobal(pInputOrderField); }
        }

        /// <summary>
        /// Order actions follow the same pattern, and the native side must copy the action during
        /// reqOrderAction because the buffer is freed right after.
        /// </summary>
        public int OrderAction(int requestID, TstpInputOrderActionField inputOrderActionField)
        {
            int ptrSize = Marshal.SizeOf(inputOrderActionField);
            IntPtr pInputOrderActionField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(inputOrderActionField, pInputOrderActionField, false);
            try { return reqOrderAction(requestID, pInputOrderActionField); }
            finally { Marshal.FreeHGlobal(pInputOrderActionField); }
        }

        /// <summary>
        /// Unlike the query wrappers that follow, this one has no Req prefix, but it behaves the
        /// same way.
        /// </summary>
        public int QryOrder(int requestID, TstpQryOrderField qryOrderField)
        {
            int ptrSize = Marshal.SizeOf(qryOrderField);
            IntPtr pQryOrderField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryOrderField, pQryOrderField, false);
            try { return reqQryOrder(requestID, pQryOrderField); }
            finally { Marshal.FreeHGlobal(pQryOrderField); }
        }

        /// <summary>
        /// Fund transfer request: the native return value goes back as is, and later outcomes come
        /// through the transfer-fund events.
        /// </summary>
        public int ReqTransferFund(int requestID, TstpInputTransferFundField inputTransferFundField)
        {
            int ptrSize = Marshal.SizeOf(inputTransferFundField);
            IntPtr pInputTransferFundField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(inputTransferFundField, pInputTransferFundField, false);
            try { return reqTransferFund(requestID, pInputTransferFundField); }
            finally { Marshal.FreeHGlobal(pInputTransferFundField); }
        }

        /// <summary>
        /// Investor trading-fee query; the filter struct is copied fresh on each call, so reusing
        /// one struct value across calls is fine.
        /// </summary>
        public int ReqQryInvestorTradingFee(int requestID, TstpQryInvestorTradingFeeField qryInvestorTradingFeeField)
        {
            int ptrSize = Marshal.SizeOf(qryInvestorTradingFeeField);
            IntPtr pQryInvestorTradingFeeField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryInvestorTradingFeeField, pQryInvestorTradingFeeField, false);
            try { return reqQryInvestorTradingFee(requestID, pQryInvestorTradingFeeField); }
            finally { Marshal.FreeHGlobal(pQryInvestorTradingFeeField); }
        }

        /// <summary>
        /// ETF file query, using the same allocate, copy, call and free steps.
        /// </summary>
        public int ReqQryETFFile(int requestID, TstpQryETFFileField qryETFFileField)
        {
            int ptrSize = Marshal.SizeOf(qryETFFileField);
            IntPtr pQryETFFileField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryETFFileField, pQryETFFileField, false);
            try { return reqQryETFFile(requestID, pQryETFFileField); }
            finally { Marshal.FreeHGlobal(pQryETFFileField); }
        }
        /// <summary>
        /// BU proxy query; the buffer size comes from TstpQryBUProxyField's layout.
        /// </summary>
        public int ReqQryBUProxy(int requestID, TstpQryBUProxyField qryBUProxyField)
        {
            int ptrSize = Marshal.SizeOf(qryBUProxyField);
            IntPtr pQryBUProxyField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryBUProxyField, pQryBUProxyField, false);
            try { return reqQryBUProxy(requestID, pQryBUProxyField); }
            finally { Marshal.FreeHGlobal(pQryBUProxyField); }
        }
        /// <summary>
        /// Trading account query; replies arrive through OnRspQryTradingAccount's registered
        /// delegate, not through this return value.
        /// </summary>
        public int ReqQryTradingAccount(int requestID, TstpQryTradingAccountField qryTradingAccountField)
        {
            int ptrSize = Marshal.SizeOf(qryTradingAccountField);
            IntPtr pQryTradingAccountField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryTradingAccountField, pQryTradingAccountField, false);
            try { return reqQryTradingAccount(requestID, pQryTradingAccountField); }
            finally { Marshal.FreeHGlobal(pQryTradingAccountField); }
        }
        /// <summary>
        /// Exchange query, wrapped the same way.
        /// </summary>
        public int ReqQryExchange(int requestID, TstpQryExchangeField qryExchangeField)
        {
            int ptrSize = Marshal.SizeOf(qryExchangeField);
            IntPtr pQryExchangeField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryExchangeField, pQryExchangeField, false);
            try { return reqQryExchange(requestID, pQryExchangeField); }
            finally { Marshal.FreeHGlobal(pQryExchangeField); }
        }
        /// <summary>
        /// Order action query, as distinct from OrderAction, which submits an action.
        /// </summary>
        public int ReqQryOrderAction(int requestID, TstpQryOrderActionField qryOrderActionField)
        {
            int ptrSize = Marshal.SizeOf(qryOrderActionField);
            IntPtr pQryOrderActionField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryOrderActionField, pQryOrderActionField, false);
            try { return reqQryOrderAction(requestID, pQryOrderActionField); }
            finally { Marshal.FreeHGlobal(pQryOrderActionField); }
        }
        /// <summary>
        /// User query with the usual unmanaged copy of the filter.
        /// </summary>
        public int ReqQryUser(int requestID, TstpQryUserField qryUserField)
        {
            int ptrSize = Marshal.SizeOf(qryUserField);
            IntPtr pQryUserField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryUserField, pQryUserField, false);
            try { return reqQryUser(requestID, pQryUserField); }
            finally { Marshal.FreeHGlobal(pQryUserField); }
        }
        /// <summary>
        /// Investor query; it takes the filter struct from the caller and does not fill in
        /// InvestorID from this object.
        /// </summary>
        public int ReqQryInvestor(int requestID, TstpQryInvestorField qryInvestorField)
        {
            int ptrSize = Marshal.SizeOf(qryInvestorField);
            IntPtr pQryInvestorField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryInvestorField, pQryInvestorField, false);
            try { return reqQryInvestor(requestID, pQryInvestorField); }
            finally { Marshal.FreeHGlobal(pQryInvestorField); }
        }
        /// <summary>
        /// Position transfer detail query.
        /// </summary>
        public int ReqQryPositionTransferDetail(int requestID, TstpQryPositionTransferDetailField qryPositionTransferDetailField)
        {
            int ptrSize = Marshal.SizeOf(qryPositionTransferDetailField);
            IntPtr pQryPositionTransferDetailField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryPositionTransferDetailField, pQryPositionTransferDetailField, false);
            try { return reqQryPositionTransferDetail(requestID, pQryPositionTransferDetailField); }
            finally { Marshal.FreeHGlobal(pQryPositionTransferDetailField); }
        }
        /// <summary>
        /// Trading fee query, separate from the investor-specific fee query above.
        /// </summary>
        public int ReqQryTradingFee(int requestID, TstpQryTradingFeeField qryTradingFeeField)
        {
            int ptrSize = Marshal.SizeOf(qryTradingFeeField);
            IntPtr pQryTradingFeeField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryTradingFeeField, pQryTradingFeeField, false);
            try { return reqQryTradingFee(requestID, pQryTradingFeeField); }
            finally { Marshal.FreeHGlobal(pQryTradingFeeField); }
        }
        /// <summary>
        /// IPO info query.
        /// </summary>
        public int ReqQryIPOInfo(int requestID, TstpQryIPOInfoField qryIPOInfoField)
        {
            int ptrSize = Marshal.SizeOf(qryIPOInfoField);
            IntPtr pQryIPOInfoField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryIPOInfoField, pQryIPOInfoField, false);
            try { return reqQryIPOInfo(requestID, pQryIPOInfoField); }
            finally { Marshal.FreeHGlobal(pQryIPOInfoField); }
        }
        /// <summary>
        /// Fund transfer detail query; the filter struct is copied and freed around the call like
        /// the others.
        /// </summary>
        public int ReqQryFundTransferDetail(int requestID, TstpQryFundTransferDetailField qryFundTransferDetailField)
        {
            int ptrSize = Marshal.SizeOf(qryFundTransferDetailField);
            IntPtr pQryFundTransferDetailField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryFundTransferDetailField, pQryFundTransferDetailField, false);
            try { return reqQryFundTransferDetail(requestID, pQryFundTransferDetailField); }
            finally { Marshal.FreeHGlobal(pQryFundTransferDetailField); }
        }
        /// <summary>
        /// Position query, using the same copy, call and free pattern.
        /// </summary>
        public int ReqQryPosition(int requestID, TstpQryPositionField qryPositionField)
        {
            int ptrSize = Marshal.SizeOf(qryPositionField);
            IntPtr pQryPositionField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryPositionField, pQryPositionField, false);
            try { return reqQryPosition(requestID, pQryPositionField); }
            finally { Marshal.FreeHGlobal(pQryPositionField); }
        }
        /// <summary>
        /// Security query.
        /// </summary>
        public int ReqQrySecurity(int requestID, TstpQrySecurityField qrySecurityField)
        {
            int ptrSize = Marshal.SizeOf(qrySecurityField);
            IntPtr pQrySecurityField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qrySecurityField, pQrySecurityField, false);
            try { return reqQrySecurity(requestID, pQrySecurityField); }
            finally { Marshal.FreeHGlobal(pQrySecurityField); }
        }
        /// <summary>
        /// IPO quota query.
        /// </summary>
        public int ReqQryIPOQuota(int requestID, TstpQryIPOQuotaField qryIPOQuotaField)
        {
            int ptrSize = Marshal.SizeOf(qryIPOQuotaField);
            IntPtr pQryIPOQuotaField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryIPOQuotaField, pQryIPOQuotaField, false);
            try { return reqQryIPOQuota(requestID, pQryIPOQuotaField); }
            finally { Marshal.FreeHGlobal(pQryIPOQuotaField); }
        }
        /// <summary>
        /// Trade query; its replies use a different delegate from the OnRtnTrade trade returns.
        /// </summary>
        public int ReqQryTrade(int requestID, TstpQryTradeField qryTradeField)
        {
            int ptrSize = Marshal.SizeOf(qryTradeField);
            IntPtr pQryTradeField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryTradeField, pQryTradeField, false);
            try { return reqQryTrade(requestID, pQryTradeField); }
            finally { Marshal.FreeHGlobal(pQryTradeField); }
        }
        /// <summary>
        /// Shareholder account query.
        /// </summary>
        public int ReqQryShareholderAccount(int requestID, TstpQryShareholderAccountField qryShareholderAccountField)
        {
            int ptrSize = Marshal.SizeOf(qryShareholderAccountField);
            IntPtr pQryShareholderAccountField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryShareholderAccountField, pQryShareholderAccountField, false);
            try { return reqQryShareholderAccount(requestID, pQryShareholderAccountField); }
            finally { Marshal.FreeHGlobal(pQryShareholderAccountField); }
        }
        /// <summary>
        /// ETF basket query.
        /// </summary>
        public int ReqQryETFBasket(int requestID, TstpQryETFBasketField qryETFBasketField)
        {
            int ptrSize = Marshal.SizeOf(qryETFBasketField);
            IntPtr pQryETFBasketField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryETFBasketField, pQryETFBasketField, false);
            try { return reqQryETFBasket(requestID, pQryETFBasketField); }
            finally { Marshal.FreeHGlobal(pQryETFBasketField); }
        }
        /// <summary>
        /// Market data query.
        /// </summary>
        public int ReqQryMarketData(int requestID, TstpQryMarketDataField qryMarketDataField)
        {
            int ptrSize = Marshal.SizeOf(qryMarketDataField);
            IntPtr pQryMarketDataField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryMarketDataField, pQryMarketDataField, false);
            try { return reqQryMarketData(requestID, pQryMarketDataField); }
            finally { Marshal.FreeHGlobal(pQryMarketDataField); }
        }
        /// <summary>
        /// Order fund detail query.
        /// </summary>
        public int ReqQryOrderFundDetail(int requestID, TstpQryOrderFundDetailField qryOrderFundDetailField)
        {
            int ptrSize = Marshal.SizeOf(qryOrderFundDetailField);
            IntPtr pQryOrderFundDetailField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryOrderFundDetailField, pQryOrderFundDetailField, false);
            try { return reqQryOrderFundDetail(requestID, pQryOrderFundDetailField); }
            finally { Marshal.FreeHGlobal(pQryOrderFundDetailField); }
        }
        /// <summary>
        /// Market query.
        /// </summary>
        public int ReqQryMarket(int requestID, TstpQryMarketField qryMarketField)
        {
            int ptrSize = Marshal.SizeOf(qryMarketField);
            IntPtr pQryMarketField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(qryMarketField, pQryMarketField, false);
            try { return reqQryMarket(requestID, pQryMarketField); }
            finally { Marshal.FreeHGlobal(pQryMarketField); }
        }

        /// <summary>
        /// JZ fund inquiry request; the TstpReqInquiryJZFundField sent here differs from the struct
        /// delivered to OnRspInquiryJZFund handlers.
        /// </summary>
        public int ReqInquiryJZFund(int requestID, TstpReqInquiryJZFundField reqInquiryJZFundField)
        {
            int ptrSize = Marshal.SizeOf(reqInquiryJZFundField);
            IntPtr pReqInquiryJZFundField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(reqInquiryJZFundField, pReqInquiryJZFundField, false);
            try { return reqInquiryJZFund(requestID, pReqInquiryJZFundField); }
            finally { Marshal.FreeHGlobal(pReqInquiryJZFundField); }
        }
        /// <summary>
        /// Collateral transfer request, built from the same struct type that
        /// OnRspTransferCollateral handlers later receive.
        /// </summary>
        public int ReqTransferCollateral(int requestID, TstpInputTransferCollateralField inputTransferCollateralField)
        {
            int ptrSize = Marshal.SizeOf(inputTransferCollateralField);
            IntPtr pReqTransferCollateralField = Marshal.AllocHGlobal(ptrSize);
            Marshal.StructureToPtr(inputTransferCollateralField, pReqTransferCollateralField, false);
            try { return reqTransferCollateral(requestID, pReqTransferCollateralField); }
            finally { Marshal.FreeHGlobal(pReqTransferCollateralField); }
        }
        #endregion
        #endregion
    }
}
