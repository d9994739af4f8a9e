/*
 * Declares the managed copies of a native stock-trading API's request, response and query records,
 * laid out so the interop marshaller can copy each one field by field to or from native memory.
 * Every struct uses sequential layout with ANSI strings, so each char field takes one byte and
 * each string is an inline buffer of SizeConst bytes that includes its terminator. Pack is set per
 * struct to 1, 4 or 8, which decides the padding before int, long and double fields and so every
 * field's native offset. The structs hold no behaviour and share no state; their field order,
 * sizes and packing are the whole contract, so reordering, resizing or re-packing a field shifts
 * every later offset.
 */
using System.Runtime.InteropServices;

namespace CSToraTraderApi
{
    //奇点(Tora)股票交易接口中 ToraTraderApi.cs 所用的请求与应答结构(CTORATstp*Field), 字段次序与长度同C++头文件
    #region 应答与登录
    ///响应信息
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TstpRspInfoField
    {
        /// <summary>
        /// With Pack=4, ErrorID sits at offset 0 and ErrorMsg's buffer at 4..84; the 85 bytes round
        /// up to 4-byte alignment, giving an 88-byte native record.
        /// </summary>
        public int ErrorID;//错误代码
        /// <summary>
        /// ByValTStr reserves the buffer inline; a longer string is cut on the way out so the last
        /// byte stays a terminator, leaving room for 80 ANSI bytes, and multi-byte Chinese text
        /// fits fewer characters than that.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string ErrorMsg;//错误信息
    }

    ///登录应答
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TstpRspUserLoginField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string LoginTime;//登录时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string LogInAccount;//登录账户
        /// <summary>
        /// Under CharSet.Ansi this char is marshalled as one byte, so it lands at offset 30, right
        /// after LogInAccount (9..29), with no padding.
        /// </summary>
        public char LogInAccountType;//登录账户类型 Tstp_LogInAccountType_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string SystemName;//交易系统名称
        /// <summary>
        /// SystemName fills 31..71, so FrontID already falls on a 4-byte boundary at 72, and the
        /// next four ints follow at 76, 80, 84 and 88 without gaps.
        /// </summary>
        public int FrontID;//前置编号
        public int SessionID;//会话编号
        public int MaxOrderRef;//最大报单引用
        public int PrivateFlowCount;//私有流长度
        public int PublicFlowCount;//公有流长度
        /// <summary>
        /// Nine-byte buffers hold eight characters plus the terminator; every date and time field
        /// in this file uses this same 9-byte size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;//交易日
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string UserName;//用户名称
        public char UserType;//用户类型 Tstp_UserType_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string InnerIPAddress;//内网IP地址
        /// <summary>
        /// MacAddress ends at 246, so the 247 bytes round up to a 248-byte record under Pack=4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string MacAddress;//Mac地址
    }

    ///用户登出
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpUserLogoutField
    {
        /// <summary>
        /// Pack=1 with a single buffer gives a 16-byte record; UserID is 16 bytes in every struct
        /// here, so at most 15 characters survive wherever it is passed.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
    }

    ///用户口令变更
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpUserPasswordUpdateField
    {
        /// <summary>
        /// With Pack=1 the three buffers lie back to back at offsets 0, 16 and 57, making a 98-byte
        /// record with no padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string OldPassword;//旧密码
        /// <summary>
        /// Passwords are plain strings copied into 41-byte buffers, so at most 40 ANSI bytes
        /// survive; longer input is truncated by the marshaller rather than rejected.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string NewPassword;//新密码
    }
    #endregion

    #region 报单与成交
    ///输入报单
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpInputOrderField
    {
        /// <summary>
        /// Under Pack=8 the leading fields sit at InvestorID 0..12, SecurityID 13..43, OrderRef
        /// 44..47, UserID 48..63 and the two one-byte codes at 64 and 65.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        public int OrderRef;//报单引用
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        /// <summary>
        /// Each char here is one byte on the wire; its allowed values are those of the code type
        /// named in the trailing comment.
        /// </summary>
        public char OrderPriceType;//报单价格条件 Tstp_OrderPriceType_Type
        public char Direction;//买卖方向 Tstp_Direction_Type
        /// <summary>
        /// CombOffsetFlag and CombHedgeFlag are 5-byte strings at 66..70 and 71..75, so each holds
        /// up to four one-byte flags before its terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string CombOffsetFlag;//组合开平标志
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string CombHedgeFlag;//组合投机套保标志
        /// <summary>
        /// A double needs 8-byte alignment, so padding bytes 76..79 put LimitPrice at 80..87; with
        /// Pack=4 it would sit at 76 and every later field would shift.
        /// </summary>
        public double LimitPrice;//价格
        public int VolumeTotalOriginal;//数量
        public char TimeCondition;//有效期类型 TstpTimeConditionType
        public char VolumeCondition;//成交量类型 Tstp_VolumeCondition_Type
        /// <summary>
        /// TimeCondition and VolumeCondition occupy 92 and 93, so two padding bytes push MinVolume
        /// to 96; three more after ForceCloseReason (100) put RequestID at 104.
        /// </summary>
        public int MinVolume;//最小成交量
        public char ForceCloseReason;//强平原因
        public int RequestID;//请求编号
        public char ExchangeID;//交易所代码 TstpExchangeIdType
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;//股东代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
        /// <summary>
        /// MarketID follows BusinessUnitID (120..136) at 137 and AccountID ends at 150, so the 151
        /// bytes round up to a 152-byte record.
        /// </summary>
        public char MarketID;//证券市场代码 Tstp_MarketID_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
    }

    ///报单(前六段同输入报单)
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpOrderField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        public int OrderRef;//报单引用
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        public char OrderPriceType;//报单价格条件
        public char Direction;//买卖方向
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string CombOffsetFlag;//组合开平标志
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string CombHedgeFlag;//组合投机套保标志
        public double LimitPrice;//价格
        public int VolumeTotalOriginal;//数量
        public char TimeCondition;//有效期类型
        public char VolumeCondition;//成交量类型
        public int MinVolume;//最小成交量
        public char ForceCloseReason;//强平原因
        public int RequestID;//请求编号
        /// <summary>
        /// Here the shared prefix with TstpInputOrderField ends: both agree byte for byte through
        /// RequestID (104..107), but this struct puts OrderLocalID at 108 where the input struct
        /// has ExchangeID, and MarketID right after ExchangeID.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string OrderLocalID;//本地报单编号
        public char ExchangeID;//交易所代码
        public char MarketID;//证券市场代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;//股东代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ExchangeInstID;//合约在交易所的代码
        public char OrderSubmitStatus;//报单提交状态 Tstp_OrderSubmitStatus_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;//交易日
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        public char OrderStatus;//报单状态 Tstp_OrderStatus_Type
        public char OrderType;//报单类型 Tstp_OrderType_Type
        public int VolumeTraded;//今成交数量
        public int VolumeTotal;//剩余数量
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string InsertDate;//报单日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string InsertTime;//委托时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string CancelTime;//撤销时间
        /// <summary>
        /// FrontID, SessionID and OrderRef also appear together in TstpTradeField and both
        /// order-action structs, so an order, its trades and its action requests all carry fields
        /// for these three values.
        /// </summary>
        public int FrontID;//前置编号
        public int SessionID;//会话编号
        /// <summary>
        /// StatusMsg uses the same 81-byte buffer as TstpRspInfoField.ErrorMsg, so at most 80 ANSI
        /// bytes are read back into the string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string StatusMsg;//状态信息
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
    }

    ///输入报单操作(撤单)
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpInputOrderActionField
    {
        /// <summary>
        /// Under Pack=8, InvestorID takes 0..12, three padding bytes follow, and the five ints
        /// OrderActionRef, OrderRef, RequestID, FrontID and SessionID fill 16 through 35.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public int OrderActionRef;//报单操作引用
        public int OrderRef;//报单引用
        public int RequestID;//请求编号
        /// <summary>
        /// Besides the FrontID/SessionID/OrderRef set, the struct also holds ExchangeID (36) and
        /// OrderSysID (37..57), the exchange-side reference that TstpOrderField and TstpTradeField
        /// carry too.
        /// </summary>
        public int FrontID;//前置编号
        public int SessionID;//会话编号
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        public char ActionFlag;//操作标志 Tstp_ActionFlag_Type
        /// <summary>
        /// ActionFlag at 58 is followed by five padding bytes so LimitPrice starts at 64;
        /// VolumeChange then sits at 72..75 and UserID begins at 76.
        /// </summary>
        public double LimitPrice;//价格
        public int VolumeChange;//数量变化
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
    }

    ///报单操作(前段同输入报单操作)
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpOrderActionField
    {
        /// <summary>
        /// Offsets through VolumeChange (0..75) match TstpInputOrderActionField exactly; after that
        /// this struct puts ActionDate at 76 instead of UserID, and UserID and SecurityID move
        /// behind OrderActionStatus and StatusMsg.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public int OrderActionRef;//报单操作引用
        public int OrderRef;//报单引用
        public int RequestID;//请求编号
        public int FrontID;//前置编号
        public int SessionID;//会话编号
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        public char ActionFlag;//操作标志
        public double LimitPrice;//价格
        public int VolumeChange;//数量变化
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string ActionDate;//操作日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string ActionTime;//操作时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string OrderLocalID;//本地报单编号
        public char OrderActionStatus;//报单操作状态 Tstp_OrderActionStatus_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string StatusMsg;//状态信息
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
    }

    ///成交
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpTradeField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string TradeID;//成交编号
        public char Direction;//买卖方向
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        public char MarketID;//证券市场代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;//股东代码
        /// <summary>
        /// MarketID lands at 104 and ShareholderID at 105..115, so four padding bytes align Price
        /// up to 120, with Volume at 128..131.
        /// </summary>
        public double Price;//成交价格
        public int Volume;//成交数量
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradeDate;//成交日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradeTime;//成交时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string OrderLocalID;//本地报单编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;//交易日
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        /// <summary>
        /// The closing OrderRef, FrontID and SessionID ints hold the same three values
        /// TstpOrderField carries; TradeDate and TradeTime stay 9-byte strings, not numeric
        /// timestamps.
        /// </summary>
        public int OrderRef;//报单引用
        public int FrontID;//前置编号
        public int SessionID;//会话编号
    }
    #endregion

    #region 资金
    ///输入资金调拨(集中交易与奇点之间)
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpInputTransferFundField
    {
        /// <summary>
        /// CurrencyID's four bytes fit three characters; the fields run AccountID 0..12, CurrencyID
        /// 13..16, ApplySerial 17..81 and TransferDirection 82, then five padding bytes put Amount
        /// at 88.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
        /// <summary>
        /// At 65 bytes this is the widest buffer here; TstpFundTransferDetailField carries the same
        /// 65-byte ApplySerial next to a separate 31-byte FundSerial.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string ApplySerial;//申请流水号
        public char TransferDirection;//转移方向 Tstp_TransferDirection_Type
        /// <summary>
        /// Amount is a double, as is every money, price and ratio field in this file, so values
        /// carry binary floating-point rounding and need an explicit conversion to the decimal
        /// prices used in MarketRealData.
        /// </summary>
        public double Amount;//转账金额
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
    }

    ///资金转移明细
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpFundTransferDetailField
    {
        /// <summary>
        /// FundSerial 0..30 and ApplySerial 31..95 leave FrontID at 96 and SessionID at 100 without
        /// padding; AccountID 104..116 and CurrencyID 117..120 then put TransferDirection at 121.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string FundSerial;//转账流水号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string ApplySerial;//申请流水号
        public int FrontID;//前置编号
        public int SessionID;//会话编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
        public char TransferDirection;//转移方向
        public double Amount;//出入金金额
        /// <summary>
        /// Amount is aligned from 122 to 128, and TransferStatus follows it at 136; the string
        /// buffers after it need no alignment, so the record ends at 263 bytes and rounds up to
        /// 264.
        /// </summary>
        public char TransferStatus;//转移状态 Tstp_TransferStatus_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string OperatorID;//操作人员
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string OperateDate;//操作日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string OperateTime;//操作时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string StatusMsg;//状态信息
    }

    ///资金转移明细查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryFundTransferDetailField
    {
        /// <summary>
        /// Pack=1 packs this query into 18 bytes: AccountID 0..12, CurrencyID 13..16 and
        /// TransferDirection 17.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
        public char TransferDirection;//转移方向
    }

    ///资金账户
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpTradingAccountField
    {
        /// <summary>
        /// AccountID takes 0..12, so three padding bytes move Available to 16 and WithdrawQuota to
        /// 24; CurrencyID at 32..35 then forces four padding bytes before Deposit at 40.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        public double Available;//可用资金
        public double WithdrawQuota;//可取资金
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
        public double Deposit;//入金金额
        public double Withdraw;//出金金额
        public double FrozenCash;//冻结的资金
        public double FrozenCommission;//冻结的手续费
        public double Commission;//手续费
        public double PreDeposit;//上次结算准备金
        /// <summary>
        /// PreDeposit ends at 87, so DepartmentID takes 88..98, AccountType 99 and InvestorID
        /// 100..112; the 113 bytes round up to a 120-byte record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
        public char AccountType;//资金账户类型 Tstp_AccountType_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
    }

    ///资金账户查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryTradingAccountField
    {
        /// <summary>
        /// The four buffers run back to back at 0..12, 13..16, 17..27 and 28..40, with AccountType
        /// at 41, giving 42 bytes; the field order differs from TstpTradingAccountField, so values
        /// must be copied by name, not by position.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        public char AccountType;//资金账户类型
    }

    ///集中交易资金查询请求
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpReqInquiryJZFundField
    {
        /// <summary>
        /// The request and its answer start with the same three buffers in the same order; Pack=1
        /// versus Pack=8 changes nothing for those 28 bytes, since strings need no alignment.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
    }

    ///集中交易资金查询应答
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpRspInquiryJZFundField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DepartmentID;//营业部代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string AccountID;//资金账户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string CurrencyID;//币种
        /// <summary>
        /// The strings end at 27, so four padding bytes put UsefulMoney at 32 and FetchLimit at 40,
        /// making a 48-byte record.
        /// </summary>
        public double UsefulMoney;//可用金额
        public double FetchLimit;//可取额度
    }

    ///委托资金明细
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpOrderFundDetailField
    {
        /// <summary>
        /// InvestorID 0..12, ExchangeID 13, SecurityID 14..44, OrderSysID 45..65, TradingDay 66..74
        /// and Direction 75 leave TotalFrozen aligned up to 80 and TotalFee at 88.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;//交易日
        public char Direction;//买卖方向
        public double TotalFrozen;//总冻结金额
        public double TotalFee;//总费用
    }

    ///委托资金明细查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryOrderFundDetailField
    {
        /// <summary>
        /// This query places SecurityID before ExchangeID, the reverse of TstpOrderFundDetailField
        /// and TstpQryOrderField, and lacks their MarketID, ShareholderID and BusinessUnitID.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string InsertTimeStart;//开始时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string InsertTimeEnd;//结束时间
    }
    #endregion

    #region 查询
    ///报单查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryOrderField
    {
        /// <summary>
        /// Under Pack=1 every field is byte-adjacent, so the query is 13+1+31+21+9+9+1+11+17 = 113
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string OrderSysID;//报单编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string InsertTimeStart;//开始时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string InsertTimeEnd;//结束时间
        public char MarketID;//证券市场代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;//股东代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
    }

    ///成交查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryTradeField
    {
        /// <summary>
        /// Same shape as TstpQryOrderField, with a 21-byte TradeID in place of OrderSysID and
        /// trade-time bounds in place of insert-time bounds, so it is also 113 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string TradeID;//成交编号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradeTimeStart;//开始时间
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradeTimeEnd;//结束时间
        public char MarketID;//证券市场代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;//股东代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
    }

    ///持仓查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryPositionField
    {
        /// <summary>
        /// Pack=1 makes this 13+1+31+1+11+17 = 74 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        public char MarketID;//证券市场代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;//股东代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
    }

    ///证券信息
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpSecurityField
    {
        /// <summary>
        /// SecurityID 0..30, SecurityName 31..71, ExchangeID 72, ExchangeInstID 73..103 and three
        /// one-byte codes at 104..106 leave LimitBuyTradingUnit aligned up to 108.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string SecurityName;//证券名称
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ExchangeInstID;//合约在交易所的代码
        public char ProductID;//品种代码 TstpProductIdType
        public char SecurityType;//证券类型 Tstp_SecurityType_Type
        public char OrderUnit;//申报单位 Tstp_OrderUnit_Type
        public int LimitBuyTradingUnit;//限价买入交易单位
        public int LimitSellTradingUnit;//限价卖出交易单位
        public int MaxLimitOrderBuyVolume;//限价买最大下单量
        public int MinLimitOrderBuyVolume;//限价买最小下单量
        /// <summary>
        /// The four ints fill 108..123, so four padding bytes put PriceTick at 128 and the next
        /// three doubles at 136, 144 and 152; MarketID and OpenDate then end a 176-byte record.
        /// </summary>
        public double PriceTick;//最小变动价位
        public double UpperLimitPrice;//涨停板价
        public double LowerLimitPrice;//跌停板价
        public double PreClosePrice;//昨收盘
        public char MarketID;//证券市场代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string OpenDate;//上市日期
    }

    ///行情
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpMarketDataField
    {
        /// <summary>
        /// TradingDay, SecurityID, ExchangeID and SecurityName fill 0..81, so six padding bytes
        /// align PreClosePrice to 88; every later double and long is eight bytes and follows
        /// without gaps up to 191.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;//交易日
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string SecurityName;//证券名称
        public double PreClosePrice;//昨收盘
        public double OpenPrice;//今开盘
        /// <summary>
        /// Volume and the two order-book quantities are 64-bit longs, unlike the int volumes in the
        /// order and trade structs.
        /// </summary>
        public long Volume;//数量
        public double Turnover;//成交金额
        public double LastPrice;//最新价
        public double HighestPrice;//最高价
        public double LowestPrice;//最低价
        /// <summary>
        /// Only one bid and one ask level is carried here, whereas MarketRealData keeps five levels
        /// per side as decimal arrays.
        /// </summary>
        public double BidPrice1;//申买价一
        public double AskPrice1;//申卖价一
        public long BidVolume1;//申买量一
        public long AskVolume1;//申卖量一
        public double UpperLimitPrice;//涨停板价
        public double LowerLimitPrice;//跌停板价
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string UpdateTime;//最后修改时间
    }

    ///ETF清单信息
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpETFFileField
    {
        /// <summary>
        /// TradingDay 0..8, ExchangeID 9 and the two 31-byte codes at 10..40 and 41..71 put
        /// CreationRedemptionUnit at 72, and four padding bytes put MaxCashRatio at 80.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;//交易日
        public char ExchangeID;//交易所代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ETFSecurityID;//ETF代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ETFCreRedSecurityID;//ETF申赎代码
        public int CreationRedemptionUnit;//最小申购赎回单位份数
        public double MaxCashRatio;//最大现金替代比例
        /// <summary>
        /// CreationStatus and RedemptionStatus sit at 88 and 89, so six padding bytes move
        /// EstimateCashComponent to 96; the remaining four doubles follow at 104, 112, 120 and 128,
        /// giving a 136-byte record.
        /// </summary>
        public char CreationStatus;//是否允许申购
        public char RedemptionStatus;//是否允许赎回
        public double EstimateCashComponent;//预估现金差额
        public double CashComponent;//前一交易日现金差额
        public double NAV;//前一交易日基金单位净值
        public double NAVperCU;//前一交易日申赎基准单位净值
        public double DividendPerCU;//当日申购赎回基准单位的红利金额
    }

    ///交易费用
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpTradingFeeField
    {
        /// <summary>
        /// Three one-byte codes, SecurityID at 3..33 and BizClass at 34 leave five padding bytes
        /// before the first double at 40.
        /// </summary>
        public char ExchangeID;//交易所代码
        public char ProductID;//品种代码
        public char SecurityType;//证券类型
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;//证券代码
        public char BizClass;//业务类别 Tstp_Bizenum_Type
        /// <summary>
        /// Each fee kind comes as an amount ratio plus a minimum and maximum; the struct only
        /// carries these nine doubles and applies no clamping of its own.
        /// </summary>
        public double StampTaxRatioByAmt;//印花税按金额比例
        public double StampTaxFeeMin;//印花税最低收取
        public double StampTaxFeeMax;//印花税最高收取
        public double TransferFeeRatioByAmt;//过户费按金额比例
        public double TransferFeeMin;//过户费最低收取
        public double TransferFeeMax;//过户费最高收取
        public double HandlingFeeRatioByAmt;//经手费按金额比例
        public double HandlingFeeMin;//经手费最低收取
        public double HandlingFeeMax;//经手费最高收取
    }

    ///单元代理查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryBUProxyField
    {
        /// <summary>
        /// Pack=1 gives 13+17+16 = 46 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;//单元代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
    }

    ///用户
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TstpUserField
    {
        /// <summary>
        /// UserID 0..15 and UserName 16..96 put UserType at 97 and Status at 98; one padding byte
        /// aligns LoginLimit to 100, and PasswordFailLimit ends the 108-byte record at 107.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string UserName;//用户名称
        public char UserType;//用户类型 Tstp_UserType_Type
        public char Status;//是否活跃 Tstp_IsActive_Type
        public int LoginLimit;//登录限制
        public int PasswordFailLimit;//密码连续错误限制
    }

    ///用户查询
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryUserField
    {
        /// <summary>
        /// Under Pack=1 this is 17 bytes: the 16-byte UserID and a one-byte UserType.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string UserID;//用户代码
        public char UserType;//用户类型
    }

    ///投资者
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpInvestorField
    {
        /// <summary>
        /// With Pack=1 nothing is padded, so the record is 13+1+81+1+51+9+41+21 = 218 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;//投资者代码
        public char InvestorType;//投资者类型 Tstp_InvestorType_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string InvestorName;//投资者名称
        public char IdCardType;//证件类型 Tstp_IdCardType_Type
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string IdCardNo;//证件号码
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string OpenDate;//开户日期
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string Telephone;//联系电话
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string Mobile;//手机
    }
    #endregion
}
