using System.Runtime.InteropServices;

namespace CSToraTraderApi
{
    /// <summary>
    /// 委托途径类型
    /// </summary>
    public enum TstpOperwayType : byte
    {
        //电话委托
        TORA_TSTP_OPERW_Telephone = (byte)'0',
        //柜台委托
        TORA_TSTP_OPERW_OTC = (byte)'1',
        //移动终端委托
        TORA_TSTP_OPERW_MobileClient = (byte)'2',
        //电脑终端委托
        TORA_TSTP_OPERW_PCClient = (byte)'3',
        //通用柜台委托
        TORA_TSTP_OPERW_TY = (byte)'4'
    }

    /// <summary>
    /// 合约类型枚举
    /// </summary>
    public enum TstpProductIdType : byte
    {
        //公共
        ToraTstpPidCommon = (byte)'0',//公共

        //上海
        ToraTstpPidShStock = (byte)'1',//A股
        /// <summary>
        /// Each member's byte is the character code of its digit or letter, so '2' is 50, not 2. A
        /// raw byte read from a char field maps onto this enum by casting it directly. Subtracting
        /// '0' first would give the wrong member. A zeroed value (byte 0) is also not
        /// ToraTstpPidCommon, which is 48.
        /// </summary>
        ToraTstpPidShWarrant = (byte)'2',//权证
        ToraTstpPidShFund = (byte)'3',//基金
        ToraTstpPidShBond = (byte)'4',//债券
        /// <summary>
        /// Standard bonds have separate codes on the two exchanges: '5' for Shanghai and 'b' for
        /// Shenzhen. The same product kind never shares a code across exchanges, so the code alone
        /// fixes both the product kind and the exchange.
        /// </summary>
        TORA_TSTP_PID_SHStandard = (byte)'5',//标准券
        /// <summary>
        /// Pledged repurchase follows the same split: '6' here and 'c' on the Shenzhen side.
        /// </summary>
        TORA_TSTP_PID_SHRepurchase = (byte)'6',//质押式回购

        //深圳
        TORA_TSTP_PID_SZStock = (byte)'7',//A股
        /// <summary>
        /// Shenzhen codes continue the Shanghai digit sequence ('7' is 55) rather than starting
        /// again at '1'. No two members share a value.
        /// </summary>
        TORA_TSTP_PID_SZWarrant = (byte)'8',//权证
        TORA_TSTP_PID_SZFund = (byte)'9',//基金

        /// <summary>
        /// After '9' (57) the codes jump to lowercase letters, so this value is 97, not 58. The
        /// numeric range is therefore not contiguous. A range check such as "between '0' and '9'"
        /// would leave out the Shenzhen bond, standard bond and repurchase codes.
        /// </summary>
        TORA_TSTP_PID_SZBond = (byte)'a',//债券

        /// <summary>
        /// This follows 'a' in letter order: 'b' is 98.
        /// </summary>
        TORA_TSTP_PID_SZStandard = (byte)'b',//标准券

        /// <summary>
        /// Letter codes are compared as exact byte values, so case matters. 'c' is 99 while 'C' is
        /// 67, and an uppercase letter would match no member of this enum.
        /// </summary>
        TORA_TSTP_PID_SZRepurchase = (byte)'c',//质押式回购
    }

    /// <summary>
    /// [持仓合并方式]类型
    /// </summary>
    public enum TstpPositionTypeType : byte
    {
        /// <summary>
        /// This enum has no member for byte 0 or for '0' (48). A default-initialised or zero-filled
        /// value therefore falls outside the named set. Handle it explicitly rather than treating
        /// it as net or gross.
        /// </summary>
        ToraTstpPtNet = (byte)'1', //净持仓
        /// <summary>
        /// Gross is '2' (50) and net is '1' (49). These two are the only defined values, and any
        /// other byte cast to this type remains an unnamed value.
        /// </summary>
        ToraTstpPtGross = (byte)'2' //总持仓
    }

    /// <summary>
    /// TstpInvestorTradingFeeField is a 交易所交易费用 structure that 
    ///中登交收费
    ///行情单元推送
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct TstpInvestorTradingFeeField
    {
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 品种代码
        /// </summary>
        public char ProductID;
        /// <summary>
        /// 证券类型
        /// </summary>
        public char SecurityType;
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
        /// <summary>
        /// 业务类型
        /// </summary>
        public char BizClass;
        /// <summary>
        /// 交易所佣金类型
        /// </summary>
        public char BrokerageType;
        /// <summary>
        /// 按金额收取的比例
        /// </summary>
        public double RatioByAmt;
        /// <summary>
        /// 按面值收取的比例
        /// </summary>
        public double RatioByPar;
        /// <summary>
        /// 按笔收取的费用
        /// </summary>
        public double FeePerOrder;
        /// <summary>
        /// 最低收取
        /// </summary>
        public double FeeMin;
        /// <summary>
        /// 最高收取
        /// </summary>
        public double FeeMax;
        /// <summary>
        /// 按成交量收取的费用
        /// </summary>
        public double FeeByVolume;
    }

    /// <summary>
    /// TstpMarketField is a 市场代码查询 structure that 
    ///证券市场代码查询
    ///行情单元推送
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpMarketField
    {
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
        /// <summary>
        /// 证券市场名称
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
        public string MarketName;
        /// <summary>
        /// 交易所编码
        /// </summary>
        public char ExchangeID;
    }

    /// <summary>
    /// TstpMarketStatusField is a 市场状态响应 structure that 
    ///证券市场状态查询
    ///行情单元推送
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpMarketStatusField
    {
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
        /// <summary>
        /// 证券市场状态
        /// </summary>
        public char MarketStatus;
    }

    /// <summary>
    /// TstpPositionField is a 证券持仓响应 structure that 
    ///股东账户持仓查询
    ///交易服务器推送
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct TstpPositionField
    {
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
        /// <summary>
        /// 单元代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
        /// <summary>
        /// 股东代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;
        /// <summary>
        /// 交易日
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;
        /// <summary>
        /// 历史持仓
        /// </summary>
        public int HistoryPos;
        /// <summary>
        /// 历史持仓冻结
        /// </summary>
        public int HistoryPosFrozen;
        /// <summary>
        /// 当日买卖持仓
        /// </summary>
        public int TodayBSPos;
        /// <summary>
        /// 当日买卖持仓冻结
        /// </summary>
        public int TodayBSFrozen;
        /// <summary>
        /// 当日申赎持仓
        /// </summary>
        public int TodayPRPos;
        /// <summary>
        /// 当日申赎持仓冻结
        /// </summary>
        public int TodayPRFrozen;
        /// <summary>
        /// 总持仓成本
        /// </summary>
        public double TotalPosCost;
        /// <summary>
        /// 当日转换持仓
        /// </summary>
        public int TodaySMPos;
        /// <summary>
        /// 当日转换持仓冻结
        /// </summary>
        public int TodaySMPosFrozen;
        /// <summary>
        /// 融资买入标的证券数量
        /// </summary>
        public int MarginBuyPos;
        /// <summary>
        /// 融券卖出标的证券数量
        /// </summary>
        public int ShortSellPos;
        /// <summary>
        /// 昨日持仓
        /// </summary>
        public int PrePosition;
        /// <summary>
        /// 可用持仓
        /// </summary>
        public int AvailablePosition;
        /// <summary>
        /// 当前持仓
        /// </summary>
        public int CurrentPosition;
    }

    /// <summary>
    /// TstpPositionTransferDetailField is a 股票持仓转移明细响应 structure that 
    ///股票持仓转移明细查询
    ///交易服务器推送
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TstpPositionTransferDetailField
    {
        /// <summary>
        /// 持仓转移流水
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string PositionSerial;
        /// <summary>
        /// 申请流水
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string ApplySerial;
        /// <summary>
        /// 前置编号
        /// </summary>
        public int FrontID;
        /// <summary>
        /// 会话编号
        /// </summary>
        public int SessionID;
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 股东代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
        /// <summary>
        /// 交易日
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string TradingDay;
        /// <summary>
        /// 转出方向
        /// </summary>
        public char TransferDirection;
        /// <summary>
        /// 持仓种类
        /// </summary>
        public char TransferPositionType;
        /// <summary>
        /// 转移状态
        /// </summary>
        public char TransferStatus;
        /// <summary>
        /// 历史持仓数量
        /// </summary>
        public int HistoryVolume;
        /// <summary>
        /// 当日买卖持仓数量
        /// </summary>
        public int TodayBSVolume;
        /// <summary>
        /// 当日申赎持仓数量
        /// </summary>
        public int TodayPRVolume;
        /// <summary>
        /// 操作员代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string OperatorID;
        /// <summary>
        /// 委托日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string OperateDate;
        /// <summary>
        /// 委托时间
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string OperateTime;
        /// <summary>
        /// 单元代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string BusinessUnitID;
        /// <summary>
        /// 状态信息
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string StatusMsg;
        /// <summary>
        /// 委托途径
        /// </summary>
        public char Operway;
    }

    /// <summary>
    /// TstpQryConversionBondInfoField is a 可转债基本信息请求 structure that 
    ///可转债基本信息查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryConversionBondInfoField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
    }

    /// <summary>
    /// TstpQryETFBasketField is a 申赎股票清单请求 structure that 
    ///股票型ETF基金实时统计
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryETFBasketField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// ETF代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ETFSecurityID;
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
    }

    /// <summary>
    /// TstpQryETFFileField is a 股票申赎信息请求 structure that 
    ///股票型ETF基金股票申赎信息统计
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryETFFileField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// ETF代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ETFSecurityID;
        /// <summary>
        /// ETF申赎代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ETFCreRedSecurityID;
    }

    /// <summary>
    /// TstpQryExchangeField is a 交易所查询 structure that 
    ///交易所查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryExchangeField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
    }

    /// <summary>
    /// TstpQryIPOInfoField is a 新股配号基本信息请求 structure that 
    ///新股配号基本信息查询请求
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryIPOInfoField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
    }

    /// <summary>
    /// TstpQryIPOQuotaField is a IPO额度请求 structure
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryIPOQuotaField
    {
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
        /// <summary>
        /// 股东代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;
    }

    /// <summary>
    /// TstpQryInvestorField is a 投资者查询 structure that 
    ///登录完成后查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryInvestorField
    {
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
    }

    /// <summary>
    /// TstpQryInvestorTradingFeeField is a 交易所交易费用请求 structure that 
    ///交易所交易费用查询
    ///登录完成后查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryInvestorTradingFeeField
    {
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
    }

    /// <summary>
    /// TstpQryMarketDataField is a 行情查询 structure that 
    ///证券快照查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryMarketDataField
    {
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
        /// <summary>
        /// 交易所编码
        /// </summary>
        public char ExchangeID;
    }

    /// <summary>
    /// TstpQryMarketField is a 市场代码查询 structure that 
    ///证券市场代码查询
    ///客户端登录完成后查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryMarketField
    {
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
    }

    /// <summary>
    /// TstpQryOrderActionField is a 报单操作查询 structure that 
    ///委托查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TstpQryOrderActionField
    {
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 证券市场代码
        /// </summary>
        public char MarketID;
        /// <summary>
        /// 股东代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;
        /// <summary>
        /// 产品群代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string BInfo;
        /// <summary>
        /// 委托日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string SInfo;
        /// <summary>
        /// 委托编号
        /// </summary>
        public int IInfo;
    }

    /// <summary>
    /// TstpQryPositionTransferDetailField is a 持仓转移明细查询 structure that 
    ///股票持仓转移明细查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryPositionTransferDetailField
    {
        /// <summary>
        /// 股东代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string ShareholderID;
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
        /// <summary>
        /// 转出方向
        /// </summary>
        public char TransferDirection;
    }

    /// <summary>
    /// TstpQrySecurityField is a 证券查询 structure that 
    ///登录完成后查询
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQrySecurityField
    {
        /// <summary>
        /// 证券代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string SecurityID;
        /// <summary>
        /// 交易所代码
        /// </summary>
        public char ExchangeID;
        /// <summary>
        /// 限制交易所内部代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public string ExchangeInstID;
        /// <summary>
        /// 品种代码
        /// </summary>
        public char ProductID;
    }

    /// <summary>
    /// TstpQryBusinessUnitField is a 单元查询 structure that 
    ///投资者单元查询请求
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TstpQryBusinessUnitField
    {
        /// <summary>
        /// 投资者代码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string InvestorID;
    }
}
