using System.Runtime.InteropServices;

namespace CSToraTraderApi
{
	///请求查询网络服务器可转债信息结构
	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct CTORATstpBondPutbackInfoField
	{
		/// <summary>
		/// Sequential with Pack=8 and no CharSet, so each char field marshals as one ANSI byte and
		/// the double is aligned to 8. Offsets are the two codes at 0 and 1, the 31-byte strings at
		/// 2 and 33, PutbackPrice at 64, the three ints at 72, 76 and 80, the dates at 84 and 93,
		/// and IsSupportCancel at 104, for 112 bytes in all. Field order and Pack must match the
		/// native struct or every later field shifts.
		/// </summary>
		public char ExchangeID;//交易所
		public char MarketID;//市场代码
		/// <summary>
		/// ByValTStr stores the text inline in a fixed 31-byte buffer that includes the terminator,
		/// so at most 30 characters fit and longer values are cut when marshaled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]	///回售申报单编号
		public string PutbackOrderID;
		/// <summary>
		/// Lands on offset 64 with no padding, because the two codes and the two 31-byte strings
		/// fill exactly 64 bytes.
		/// </summary>
		public double PutbackPrice;//回售价格
		public int PutbackVolUnit;//回售单位
		public int PutbackVolMax;//回售数量上限
		public int PutbackVolMin;	///回售数量下限
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]	///开始日期
		public string BeginDate;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]	///结束日期
		public string EndDate;
		/// <summary>
		/// Marshals as 4 bytes at offset 104, after two padding bytes that follow EndDate.
		/// </summary>
		public int IsSupportCancel;//是否可撤销	0－ 否    1－是
	};
	///请求查询网络服务器可转债信息结构QryBondPutbackInfo
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct CTORATstpQryBondPutbackInfoField
	{
		/// <summary>
		/// Pack=1 puts SecurityID right after ExchangeID with no padding, so the struct is 32
		/// bytes.
		/// </summary>
		public char ExchangeID;///交易所
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]	///证券代码
		public string SecurityID;
	};

	
	public interface IByteSwap
	{
		/// <summary>
		/// A struct implementing this is boxed when Swap is called through the interface, so the
		/// swap then changes the boxed copy, not the caller's variable.
		/// </summary>
		void Swap();
	}

	/// <summary>
	/// Anything exposing a FieldId must also provide Swap, since this interface extends IByteSwap.
	/// </summary>
	public interface IFieldId : IByteSwap
	{
		/// <summary>
		/// Read-only 16-bit id, so values range from 0 to 65535.
		/// </summary>
		ushort FieldId { get; }
	}

	//业务信息代码
	public enum TTORATstpActionTypeType : byte
	{
		//增加
		TORA_TSTP_AT_Insert = (byte)'0',
		//修改
		TORA_TSTP_AT_Update = (byte)'1',
	};
	//调整状态
	public enum TTORATstpAdjustStatusType : byte
	{
		//新增
		TORA_TSTP_ADS_New = (byte)'0',
		//已复核
		TORA_TSTP_ADS_ReViewed = (byte)'1',
		//调整中
		TORA_TSTP_ADS_Finished = (byte)'2',
		//失败
		TORA_TSTP_ADS_Faild = (byte)'3',
	};
	//日志类型
	public enum TTORATstpLogTypeType : byte
	{
		//登录
		TORA_TSTP_OLT_Login = (byte)'0',
		//退出系统
		TORA_TSTP_OLT_Logout = (byte)'1',
		//强制退出
		TORA_TSTP_OLT_ForceLogout = (byte)'2',
		//强制退出某节点下客户端
		TORA_TSTP_OLT_ForceExit = (byte)'3',
		//密码修改
		TORA_TSTP_OLT_UpdatePassword = (byte)'4',
		//录入委托
		TORA_TSTP_OLT_OrderInsert = (byte)'5',
		//委托操作
		TORA_TSTP_OLT_OrderAction = (byte)'6',
		//账户资金调拨
		TORA_TSTP_OLT_TransferFund = (byte)'7',
		//持仓调拨
		TORA_TSTP_OLT_TransferPosition = (byte)'8',
		//调整交易权限
		TORA_TSTP_OLT_AdjustTradingRight = (byte)'9',
	};
	//流水标识
	public enum TTORATstpSerialTypeType : byte
	{
		//资金流水
		TORA_TSTP_STT_Fund = (byte)'F',
		//持仓流水
		TORA_TSTP_STT_Posi = (byte)'P',
	};
	//运行模式
	public enum TTstpApiRunModeType : byte
	{
		//单机模式
		TORA_TSTP_ARM_Single = (byte)'0',
		//集群模式
		TORA_TSTP_ARM_Group = (byte)'1',
	};
	//恢复类型
	public enum ToraTeResumeType : byte
	{
		//重新开始
		ToraTertRestart = (byte)'0',
		//MD5一致，进行断点续传
		ToraTertResume = (byte)'1',
		//不校验MD5，并进行断点续传
		ToraTertQuick = (byte)'2',
	};
	//业务类型(非固定值，仅限本接口示例中使用）
	public enum TstpBusinessTypeType : byte
	{
		//无效值
		TORA_TSTP_BCT_Invalid = (byte)' ',
		//所有
		TORA_TSTP_BCT_All = (byte)'A',
		//登录
		TORA_TSTP_BCT_Login = (byte)'1',
		//竞价交易
		TORA_TSTP_BCT_CommSpot = (byte)'3',
		//回购
		TORA_TSTP_BCT_Repor = (byte)'4',
		//债券分销
		TORA_TSTP_BCT_BondDistribution = (byte)'5',
		//权证
		TORA_TSTP_BCT_Option = (byte)'6',
		//申赎
		TORA_TSTP_BCT_EtfPR = (byte)'7',
		//申赎（证券公司申报)
		TORA_TSTP_BCT_NetSubscrition = (byte)'8',
		//债券转换
		TORA_TSTP_BCT_DebtSwap = (byte)'9',
		//一般质押式报价回购
		TORA_TSTP_BCT_DebtBackSale = (byte)'a',
		//预受要约
		TORA_TSTP_BCT_PreOfferee = (byte)'b',
		//要约收购确认
		TORA_TSTP_BCT_CacOfferee = (byte)'c',
		//质押入库
		TORA_TSTP_BCT_PledgeIn = (byte)'d',
		//质押出库
		TORA_TSTP_BCT_PledgeOut = (byte)'e',
		//拆分合并
		TORA_TSTP_BCT_Split = (byte)'f',
		//大宗合并
		TORA_TSTP_BCT_Merge = (byte)'g',
		//通用
		TORA_TSTP_BCT_CommQuery = (byte)'h',
		//其他查询
		TORA_TSTP_BCT_OtherQuery = (byte)'i',
		//其他交易
		TORA_TSTP_BCT_OtherTrade = (byte)'j',
	};
	//担保品划转方式
	public enum TstpCollateralDirectionType : byte
	{
		//转入
		TORA_TSTP_CLTD_CollateralIn = (byte)'6',
		//转出
		TORA_TSTP_CLTD_CollateralOut = (byte)'7',
	};
	///请求查询网络服务器择股权信息结构
	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct TstpConversionBondInfoField
	{
		/// <summary>
		/// Same field types, order and Pack as CTORATstpBondPutbackInfoField, so its marshaled
		/// layout is the same 112 bytes, with ConvertPrice at offset 64.
		/// </summary>
		public char ExchangeID;//交易所
		public char MarketID;//市场代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]	///转股申报单编号
		public string ConvertOrderID;
		public double ConvertPrice;//转股价格
		public int ConvertVolUnit;//转股单位
		public int ConvertVolMax;//转股数量上限
		public int ConvertVolMin;	///转股数量下限
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]	///开始日期
		public string BeginDate;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]	///结束日期
		public string EndDate;
		public int IsSupportCancel;//是否可撤销	0 － 否    1－是
	};
	//数据同步状态
	public enum TstpDataSyncStatusType : byte
	{
		//未同步
		ToraTstpDsAsynchronous = (byte)'1',
		//同步中
		ToraTstpDsSynchronizing = (byte)'2',
		//已同步
		ToraTstpDsSynchronized = (byte)'3',
		//未完成同步
		ToraTstpDsAllsynchronized = (byte)'4',
	};
	///删除指定的证券
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct TstpDelSecurityField
	{
		/// <summary>
		/// Pack=1 with SecurityID first puts ExchangeID at offset 31, for 32 bytes. The field order
		/// is the reverse of the query struct above, so the two are not interchangeable even though
		/// their sizes match.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		///交易所代码
		public char ExchangeID;
	};
	///请求查询网络服务器存款证明开户ETFBasket信息结构
	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct TstpETFBasketField
	{
		/// <summary>
		/// Pack=8 layout: TradingDay at 0, ExchangeID 9, ETFSecurityID 10, SecurityID 41,
		/// SecurityName 72, Volume padded to 116, the replace flag at 120, the three doubles at
		/// 128, 136 and 144, and Market at 152, for 184 bytes in all.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=9)]	///交易日
		public string TradingDay;
		///交易所代码
		public char ExchangeID;
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///ETF证券代码
		public string ETFSecurityID;
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=41)]	///证券名称
		public string SecurityName;
		///数量
		public int Volume;
		///ETF 替代标志
		public char ETFCurrenceReplaceStatus;
		///溢价比例
		public double Premium;
		///申购替代金额
		public double CreationReplaceAmount;
		///赎回替代金额
		public double RedemptionReplaceAmount;
		///单证券信息来源
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]
		public string Market;
	};
	///请求获取网络服务器交易只对应交易所结构
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct TstpExchangeField
	{
		///交易所代码
		public char ExchangeID;
		/// <summary>
		/// Pack=1 puts the name at offset 1 and TradingDay at 62, for 71 bytes with no padding.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=61)]	///交易所名称
		public string ExchangeName;
		/// <summary>
		/// Nine bytes hold eight characters plus the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=9)]	///交易日
		public string TradingDay;
	};
	//交易所代码
	public enum TstpExchangeIdType : byte
	{
		///通用
		ToraTstpExdComm = (byte)'0',
		///上海交易所
		ToraTstpExdSse = (byte)'1',
		///深圳交易所
		ToraTstpExdSzse = (byte)'2',
		///香港交易所
		ToraTstpExdHk = (byte)'3',
	};
	/////////////////////////////////////////////////////////////////////////
	///TstpFrontConnectTypeType是前置机的连接方式类型
	/////////////////////////////////////////////////////////////////////////
	public enum TstpFrontConnectTypeType
	{
		///直连
		TORA_TSTP_FCT_Direct = '0',
		///级联
		TORA_TSTP_FCT_Cascade = '1',
	};
	///请求查询新股信息结构
	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct TstpIPOInfoField
	{
		///交易所
		public char ExchangeID;
		///证券代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		///市场代码
		public char MarketID;
		///产品类型
		public char ProductID;
		///证券类型
		public char SecurityType;
		///单户申购数量上限
		public int OnlineLimit;
		///发行价格
		public double Price;
		///币种
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=4)]	///币种代码
		public string CurrencyID;
		///证券名称
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=41)]	///证券名称
		public string SecurityName;
		///对应证券代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///对应证券代码
		public string UnderlyingSecurityID;
		///对应证券名称
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=41)]	///对应证券名称
		public string UnderlyingSecurityName;
		///申购下限
		public int OnlineMinVol;
		///申购递增单位
		public int OnlineVolUnit;
	};
	///配股额度信息
	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct TstpIPOQuotaField
	{
		///原股东账户
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]	///投资者账户代码
		public string InvestorID;
		///交易所代码
		public char ExchangeID;
		///市场代码
		public char MarketID;
		///原股东账户
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=11)]	///股东账户编码
		public string ShareholderID;
		///配股量
		public long MaxVolume;
	};
	///输入撤销持仓信息
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct TstpInputRepealPositionField
	{
		///撤销持仓序列号
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///撤销持仓序列号
		public string RepealPositionSerial;
		///前置编号
		public int FrontID;
		///回话编号
		public int SessionID;
		///撤销申请序列号
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=65)]	///撤销申请序列号
		public string RepealApplySerial;
		///投资者代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]	///投资者账户代码
		public string InvestorID;
		///交易所代码
		public char ExchangeID;
		///证券帐户
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=11)]	///股东账户编码
		public string ShareholderID;
		///标的证券
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
	};
	///输入担保品划转信息
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct TstpInputTransferCollateralField
	{
		///投资者代码(TORA)
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]	///投资者账户代码
		public string InvestorID;
		///投资单元代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=17)]	///操作用户代码
		public string BusinessUnitID;
		///交易所代码
		public char ExchangeID;
		///证券帐户
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=11)]	///股东账户编码
		public string ShareholderID;
		///证券代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		///划转序号
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=65)]	///申请序列号
		public string ApplySerial;
		///划转方向
		public char CollateralDirection;
		///数量
		public int Volume;
		///市场代码
		///深市无此字段。
		public char MarketID;
		///操作方式
		public char Operway;
	};
	///输入资金调拨信息
	[StructLayout(LayoutKind.Sequential, Pack=4)]
	public struct TstpInputTransferPositionField
	{
		///投资者代码(TORA)
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=13)]	///投资者账户代码
		public string InvestorID;
		///投资单元代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=17)]	///操作用户代码
		public string BusinessUnitID;
		///交易所代码
		public char ExchangeID;
		///证券帐户
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=11)]	///股东账户编码
		public string ShareholderID;
		///证券代码
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=31)]	///证券代码
		public string SecurityID;
		///调拨申请序列
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=65)]	///申请序列号
		public string ApplySerial;
		///调拨方向
		public char TransferDirection;
		///数量
		public int Volume;
		///持仓＼可用调拨
		public char TransferPositionType;
		///市场代码
		public char MarketID;
	};
}
