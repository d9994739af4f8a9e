/*
 * Declares byte-backed enumerations that give names to the coded values used by this trader API,
 * such as directions, price types, statuses, markets and security types. Each enum stores one
 * byte, and every named value lies between 48 and 120. This means the default value 0 of any of
 * these types matches no member, so a field that was never set reads as an unnamed number rather
 * than as the first member. Several enums reuse the same numbers for same-named members, so
 * casting through byte carries those members across.
 */
namespace CSToraTraderApi
{
	/// <summary>
	/// Values run 49 to 53 in declaration order, so status &gt;= TORA_TSTP_ACS_SysConnected selects
	/// SysConnected, ExgLogin and ExgLogged. NotConnected has the same number 49 as
	/// TORA_TSTP_CS_NotConnected in Tstp_ConnectStatus_Type, but the two are distinct types and
	/// need a cast before they can be compared.
	/// </summary>
	public enum Tstp_AppConnectStatus_Type : byte
	{
		TORA_TSTP_ACS_NotConnected = 49,
		TORA_TSTP_ACS_Logged = 50,
		TORA_TSTP_ACS_SysConnected = 51,
		TORA_TSTP_ACS_ExgLogin = 52,
		TORA_TSTP_ACS_ExgLogged = 53,
	}

	public enum Tstp_AppType_Type : byte
	{
		TORA_TSTP_APP_Dbmt = 49,
		TORA_TSTP_APP_DbWriter = 50,
		TORA_TSTP_APP_MdServer = 51,
		TORA_TSTP_APP_TraderOffer = 52,
		TORA_TSTP_APP_TInit = 53,
		TORA_TSTP_APP_SecurityOffer = 54,
		TORA_TSTP_APP_JZLink = 55,
		TORA_TSTP_APP_TiClient = 56,
		TORA_TSTP_APP_Fileoffer = 57,
	}

	/// <summary>
	/// Members are not declared in numeric order: Rationed (102) and CustodyTransfer (113) come
	/// before BuyOpen (65) in the listing. Relational comparisons and Enum.GetValues, which sorts
	/// by value, follow the numbers and not this order. No member has the value 52.
	/// </summary>
	public enum Tstp_Bizenum_Type : byte
	{
		TORA_TSTP_BC_Buy = 48,
		TORA_TSTP_BC_Sell = 49,
		TORA_TSTP_BC_ETFPur = 50,
		TORA_TSTP_BC_ETFRed = 51,
		TORA_TSTP_BC_Repurchase = 53,
		TORA_TSTP_BC_ReverseRepur = 54,
		TORA_TSTP_BC_Rationed = 102,
		TORA_TSTP_BC_CustodyTransfer = 113,
		/// <summary>
		/// The codes 65 to 72 have no counterpart in Tstp_Direction_Type, whose numbers jump from
		/// 57 to 97. Casting BuyOpen through byte to that type gives a value that Enum.IsDefined
		/// reports as undefined.
		/// </summary>
		TORA_TSTP_BC_BuyOpen = 65,
		TORA_TSTP_BC_BuyClose = 66,
		TORA_TSTP_BC_SellOpen = 67,
		TORA_TSTP_BC_SellClose = 68,
		TORA_TSTP_BC_CoveredOpen = 69,
		TORA_TSTP_BC_CoveredClose = 70,
		TORA_TSTP_BC_ExecOrder = 71,
		TORA_TSTP_BC_AutoExecOrder = 72,
	}

	public enum Tstp_BrokerageType_Type : byte
	{
		TORA_TSTP_BT_Gross = 48,
		TORA_TSTP_BT_Net = 49,
	}

	/// <summary>
	/// OfferFailed is 48, well below the 97 to 99 block, so a range test such as &gt;=
	/// TORA_TSTP_CORDS_Submitted leaves it out.
	/// </summary>
	public enum Tstp_CancelOrderStatus_Type : byte
	{
		TORA_TSTP_CORDS_Submitted = 97,
		TORA_TSTP_CORDS_Canceled = 98,
		TORA_TSTP_CORDS_Refused = 99,
		TORA_TSTP_CORDS_OfferFailed = 48,
	}

	public enum Tstp_CancelOrderType_Type : byte
	{
		TORA_TSTP_CORDT_Nomal = 48,
		TORA_TSTP_CORDT_Force = 49,
	}

	/// <summary>
	/// Speculation, Arbitrage and Hedge use 49 to 51, as in Tstp_HedgeFlag_Type, so a cast through
	/// byte keeps those three names. Unknown (48) and the 97 to 99 members have no HedgeFlag
	/// counterpart, and HedgeFlag's Covered (52) has none here.
	/// </summary>
	public enum Tstp_ClientIDType_Type : byte
	{
		TORA_TSTP_CIDT_Unknown = 48,
		TORA_TSTP_CIDT_Speculation = 49,
		TORA_TSTP_CIDT_Arbitrage = 50,
		TORA_TSTP_CIDT_Hedge = 51,
		TORA_TSTP_CIDT_Normal = 97,
		TORA_TSTP_CIDT_Credit = 98,
		TORA_TSTP_CIDT_Derivatives = 99,
	}

	public enum Tstp_ConnectStatus_Type : byte
	{
		TORA_TSTP_CS_NotConnected = 49,
		TORA_TSTP_CS_Dispatching = 50,
		TORA_TSTP_CS_Connected = 51,
	}

	/// <summary>
	/// The next member is not always one higher. Values jump from 57 to 65 after
	/// AskPriceGreaterThanStopPrice and skip 71 between BidPriceLesserThanStopPrice (70) and
	/// BidPriceLesserEqualStopPrice (72). Stepping through conditions by adding one to a value
	/// therefore reaches unnamed numbers.
	/// </summary>
	public enum Tstp_ContingentCondition_Type : byte
	{
		TORA_TSTP_CC_Immediately = 49,
		TORA_TSTP_CC_Touch = 50,
		TORA_TSTP_CC_TouchProfit = 51,
		TORA_TSTP_CC_ParkedOrder = 52,
		TORA_TSTP_CC_LastPriceGreaterThanStopPrice = 53,
		TORA_TSTP_CC_LastPriceGreaterEqualStopPrice = 54,
		TORA_TSTP_CC_LastPriceLesserThanStopPrice = 55,
		TORA_TSTP_CC_LastPriceLesserEqualStopPrice = 56,
		TORA_TSTP_CC_AskPriceGreaterThanStopPrice = 57,
		TORA_TSTP_CC_AskPriceGreaterEqualStopPrice = 65,
		TORA_TSTP_CC_AskPriceLesserThanStopPrice = 66,
		TORA_TSTP_CC_AskPriceLesserEqualStopPrice = 67,
		TORA_TSTP_CC_BidPriceGreaterThanStopPrice = 68,
		TORA_TSTP_CC_BidPriceGreaterEqualStopPrice = 69,
		TORA_TSTP_CC_BidPriceLesserThanStopPrice = 70,
		TORA_TSTP_CC_BidPriceLesserEqualStopPrice = 72,
	}

	public enum Tstp_CreditPositionType_Type : byte
	{
		TORA_TSTP_CPT_Normal = 48,
		TORA_TSTP_CPT_Special = 49,
	}

	/// <summary>
	/// The four values 73, 85, 68 and 78 form no sequence. Null is an ordinary member with value 78
	/// and is not the C# null; a zero-initialized field is not Null.
	/// </summary>
	public enum Tstp_DbmtOperation_Type : byte
	{
		TORA_TSTP_DO_Insert = 73,
		TORA_TSTP_DO_Update = 85,
		TORA_TSTP_DO_Delete = 68,
		TORA_TSTP_DO_Null = 78,
	}

	public enum Tstp_DbmtStatus_Type : byte
	{
		TORA_TSTP_DBMTSTA_Init = 48,
		TORA_TSTP_DBMTSTA_Success = 49,
		TORA_TSTP_DBMTSTA_Failed = 50,
	}

	/// <summary>
	/// Shares 48 to 54, 102 and 113 with Tstp_Bizenum_Type under matching names. Buy, Sell, ETFPur,
	/// ETFRed, Repurchase, ReverseRepur, Rationed and CustodyTransfer therefore keep their names in
	/// a cast through byte. IPO (52) has no Bizenum counterpart, and no member here uses 55, 58 to
	/// 96 or 99.
	/// </summary>
	public enum Tstp_Direction_Type : byte
	{
		TORA_TSTP_D_Buy = 48,
		TORA_TSTP_D_Sell = 49,
		TORA_TSTP_D_ETFPur = 50,
		TORA_TSTP_D_ETFRed = 51,
		TORA_TSTP_D_IPO = 52,
		TORA_TSTP_D_Repurchase = 53,
		TORA_TSTP_D_ReverseRepur = 54,
		TORA_TSTP_D_OeFundPur = 56,
		TORA_TSTP_D_OeFundRed = 57,
		TORA_TSTP_D_CollateralIn = 97,
		TORA_TSTP_D_CollateralOut = 98,
		TORA_TSTP_D_PledgeIn = 100,
		TORA_TSTP_D_PledgeOut = 101,
		TORA_TSTP_D_Rationed = 102,
		TORA_TSTP_D_Split = 103,
		TORA_TSTP_D_Merge = 104,
		TORA_TSTP_D_MarginBuy = 105,
		TORA_TSTP_D_ShortSell = 106,
		TORA_TSTP_D_SellRepayment = 107,
		TORA_TSTP_D_BuyRepayment = 108,
		TORA_TSTP_D_SecurityRepay = 109,
		TORA_TSTP_D_RemainTransfer = 110,
		TORA_TSTP_D_CustodyTransfer = 113,
		TORA_TSTP_D_DesignateRegister = 114,
		TORA_TSTP_D_DesignateCancel = 115,
	}

	public enum Tstp_ETFCurrenceReplaceStatus_Type : byte
	{
		TORA_TSTP_ETFCTSTAT_Forbidden = 48,
		TORA_TSTP_ETFCTSTAT_Allow = 49,
		TORA_TSTP_ETFCTSTAT_Force = 50,
		TORA_TSTP_ETFCTSTAT_CBAllow = 51,
		TORA_TSTP_ETFCTSTAT_CBForce = 52,
	}

	/// <summary>
	/// None is a real member with the highest value, 51, so a default-initialized field holding 0
	/// is not None and fails an equality test against it.
	/// </summary>
	public enum Tstp_ExchSequenceType_Type : byte
	{
		TORA_TSTP_EST_Sequence1 = 49,
		TORA_TSTP_EST_Sequence2 = 50,
		TORA_TSTP_EST_None = 51,
	}

	public enum Tstp_EndFlag_Type : byte
	{
		TORA_TSTP_EF_ToBeContinued = 49,
		TORA_TSTP_EF_BatchEnd = 50,
		TORA_TSTP_EF_Completed = 51,
		TORA_TSTP_EF_NOP = 52,
	}

	public enum Tstp_ForceCloseReason_Type : byte
	{
		TORA_TSTP_FCC_NotForceClose = 48,
		TORA_TSTP_FCC_LackDeposit = 49,
		TORA_TSTP_FCC_ClientOverPositionLimit = 50,
		TORA_TSTP_FCC_MemberOverPositionLimit = 51,
		TORA_TSTP_FCC_NotMultiple = 52,
		TORA_TSTP_FCC_Violation = 53,
		TORA_TSTP_FCC_Other = 54,
	}

	/// <summary>
	/// Declared as 48 to 57, then 97 to 101, then 65 to 84. Enum.GetValues returns them by value,
	/// so the Qry and Dump members (65 to 84) are listed before AddPosition through CollateralInJZ
	/// (97 to 101).
	/// </summary>
	public enum Tstp_FunctionID_Type : byte
	{
		TORA_TSTP_FID_SessionManager = 48,
		TORA_TSTP_FID_UserManager = 49,
		TORA_TSTP_FID_OrderInsert = 50,
		TORA_TSTP_FID_OrderAction = 51,
		TORA_TSTP_FID_AdjustTradingRight = 52,
		TORA_TSTP_FID_MoveFund = 53,
		TORA_TSTP_FID_AddFund = 54,
		TORA_TSTP_FID_SubFund = 55,
		TORA_TSTP_FID_ForceFreezeFund = 56,
		TORA_TSTP_FID_ForceUnFreezeFund = 57,
		TORA_TSTP_FID_AddPosition = 97,
		TORA_TSTP_FID_SubPosition = 98,
		TORA_TSTP_FID_RepealFund = 99,
		TORA_TSTP_FID_RepealPosition = 100,
		TORA_TSTP_FID_CollateralInJZ = 101,
		TORA_TSTP_FID_QryTradingAccount = 65,
		TORA_TSTP_FID_QryPositon = 66,
		TORA_TSTP_FID_QryShareholderAccount = 67,
		TORA_TSTP_FID_QryOrder = 68,
		TORA_TSTP_FID_QryTrade = 69,
		TORA_TSTP_FID_QryFundSerial = 70,
		TORA_TSTP_FID_QryPositionSerial = 71,
		TORA_TSTP_FID_DumpTradingAccount = 72,
		TORA_TSTP_FID_DumpPositon = 73,
		TORA_TSTP_FID_DumpShareholderAccount = 74,
		TORA_TSTP_FID_DumpOrder = 75,
		TORA_TSTP_FID_DumpTrade = 76,
		TORA_TSTP_FID_DumpFundSerial = 77,
		TORA_TSTP_FID_DumpPositionSerial = 78,
		TORA_TSTP_FID_UploadTradeData = 79,
		TORA_TSTP_FID_ReviewFundAdjust = 80,
		TORA_TSTP_FID_ReviewPositionAdjust = 81,
		TORA_TSTP_FID_RecordOperateLog = 82,
		TORA_TSTP_FID_TerminalInfoManage = 83,
		TORA_TSTP_FID_QryTradingRight = 84,
	}

	public enum Tstp_Gender_Type : byte
	{
		TORA_TSTP_Gender_Man = 49,
		TORA_TSTP_Gender_Woman = 50,
	}

	public enum Tstp_HedgeFlag_Type : byte
	{
		TORA_TSTP_HF_Speculation = 49,
		TORA_TSTP_HF_Arbitrage = 50,
		TORA_TSTP_HF_Hedge = 51,
		TORA_TSTP_HF_Covered = 52,
	}

	public enum Tstp_IPOLimitFlag_Type : byte
	{
		TORA_TSTP_SSLF_All = 48,
		TORA_TSTP_SSLF_OnlineLimit = 49,
		TORA_TSTP_SSLF_PersonalLimit = 50,
	}

	public enum Tstp_IdCardType_Type : byte
	{
		TORA_TSTP_ICT_EID = 48,
		TORA_TSTP_ICT_IDCard = 49,
		TORA_TSTP_ICT_OfficerIDCard = 50,
		TORA_TSTP_ICT_PoliceIDCard = 51,
		TORA_TSTP_ICT_SoldierIDCard = 52,
		TORA_TSTP_ICT_HouseholdRegister = 53,
		TORA_TSTP_ICT_Passport = 54,
		TORA_TSTP_ICT_TaiwanCompatriotIDCard = 55,
		TORA_TSTP_ICT_HomeComingCard = 56,
		TORA_TSTP_ICT_LicenseNo = 57,
		TORA_TSTP_ICT_TaxNo = 65,
		TORA_TSTP_ICT_HMMainlandTravelPermit = 66,
		TORA_TSTP_ICT_TwMainlandTravelPermit = 67,
		TORA_TSTP_ICT_DrivingLicense = 68,
		TORA_TSTP_ICT_SocialID = 70,
		TORA_TSTP_ICT_LocalID = 71,
		TORA_TSTP_ICT_BusinessRegistration = 72,
		TORA_TSTP_ICT_HKMCIDCard = 73,
		TORA_TSTP_ICT_AccountsPermits = 74,
		TORA_TSTP_ICT_OtherCard = 120,
	}

	public enum Tstp_InvestorType_Type : byte
	{
		TORA_TSTP_CT_Person = 48,
		TORA_TSTP_CT_Company = 49,
		TORA_TSTP_CT_Fund = 50,
		TORA_TSTP_CT_SpecialOrgan = 51,
		TORA_TSTP_CT_Asset = 52,
	}

	/// <summary>
	/// Active (49) is declared before NonActie (48). Declaration order does not set the values, and
	/// Enum.GetValues lists NonActie first.
	/// </summary>
	public enum Tstp_IsActive_Type : byte
	{
		TORA_TSTP_IA_Active = 49,
		TORA_TSTP_IA_NonActie = 48,
	}

	/// <summary>
	/// Similar names do not mean matching numbers. SHAStock is 50 while TORA_TSTP_MKD_SHA in
	/// Tstp_MarketID_Type is 49, so casting SHAStock through byte to the market type gives
	/// TORA_TSTP_MKD_SZA (50), and SZAStock (51) becomes TORA_TSTP_MKD_SHB.
	/// </summary>
	public enum Tstp_LogInAccountType_Type : byte
	{
		TORA_TSTP_LACT_UserID = 48,
		TORA_TSTP_LACT_AccountID = 49,
		TORA_TSTP_LACT_SHAStock = 50,
		TORA_TSTP_LACT_SZAStock = 51,
		TORA_TSTP_LACT_SHBStock = 52,
		TORA_TSTP_LACT_SZBStock = 53,
		TORA_TSTP_LACT_ThreeNewBoardA = 54,
		TORA_TSTP_LACT_ThreeNewBoardB = 55,
		TORA_TSTP_LACT_HKStock = 56,
	}

	public enum Tstp_MarketID_Type : byte
	{
		TORA_TSTP_MKD_SHA = 49,
		TORA_TSTP_MKD_SZA = 50,
		TORA_TSTP_MKD_SHB = 51,
		TORA_TSTP_MKD_SZB = 52,
		TORA_TSTP_MKD_SZThreeA = 53,
		TORA_TSTP_MKD_SZThreeB = 54,
		TORA_TSTP_MKD_Foreign = 55,
	}

	/// <summary>
	/// UnKnown and BeforeTrading both equal 48. A value of 48 compares equal to either name, a
	/// switch cannot list both as separate case labels, and ToString on 48 may return either name.
	/// </summary>
	public enum Tstp_MarketStatus_Type : byte
	{
		TORA_TSTP_MST_UnKnown = 48,
		TORA_TSTP_MST_BeforeTrading = 48,
		TORA_TSTP_MST_Continous = 49,
		TORA_TSTP_MST_Closed = 50,
	}

	public enum Tstp_OffsetFlag_Type : byte
	{
		TORA_TSTP_OF_Open = 48,
		TORA_TSTP_OF_Close = 49,
		TORA_TSTP_OF_ForceClose = 50,
		TORA_TSTP_OF_CloseToday = 51,
		TORA_TSTP_OF_CloseYesterday = 52,
		TORA_TSTP_OF_ForceOff = 53,
		TORA_TSTP_OF_LocalForceClose = 54,
	}

	public enum Tstp_OperateSource_Type : byte
	{
		TORA_TSTP_OPRTSRC_DBCommand = 48,
		TORA_TSTP_OPRTSRC_SyncAPI = 49,
	}

	public enum Tstp_OrderActionStatus_Type : byte
	{
		TORA_TSTP_OAS_Submitted = 97,
		TORA_TSTP_OAS_Accepted = 98,
		TORA_TSTP_OAS_Rejected = 99,
	}

	/// <summary>
	/// After AskPrice1PlusOneTicks (57) the values continue at 65, and HomeBestPrice stands alone
	/// at 97, so the price types do not form one contiguous range.
	/// </summary>
	public enum Tstp_OrderPriceType_Type : byte
	{
		TORA_TSTP_OPT_AnyPrice = 49,
		TORA_TSTP_OPT_LimitPrice = 50,
		TORA_TSTP_OPT_BestPrice = 51,
		TORA_TSTP_OPT_LastPrice = 52,
		TORA_TSTP_OPT_LastPricePlusOneTicks = 53,
		TORA_TSTP_OPT_LastPricePlusTwoTicks = 54,
		TORA_TSTP_OPT_LastPricePlusThreeTicks = 55,
		TORA_TSTP_OPT_AskPrice1 = 56,
		TORA_TSTP_OPT_AskPrice1PlusOneTicks = 57,
		TORA_TSTP_OPT_AskPrice1PlusTwoTicks = 65,
		TORA_TSTP_OPT_AskPrice1PlusThreeTicks = 66,
		TORA_TSTP_OPT_BidPrice1 = 67,
		TORA_TSTP_OPT_BidPrice1PlusOneTicks = 68,
		TORA_TSTP_OPT_BidPrice1PlusTwoTicks = 69,
		TORA_TSTP_OPT_BidPrice1PlusThreeTicks = 70,
		TORA_TSTP_OPT_FiveLevelPrice = 71,
		TORA_TSTP_OPT_HomeBestPrice = 97,
	}

	public enum Tstp_OrderSource_Type : byte
	{
		TORA_TSTP_OSRC_Participant = 48,
		TORA_TSTP_OSRC_Administrator = 49,
	}

	/// <summary>
	/// Has the same 48-based numbering as Tstp_OrderSysStatus_Type but pairs names with different
	/// numbers. AllTraded is 48 here and 51 there, so casting this value through byte gives
	/// TORA_TSTP_SOST_Initial, not the same-named member.
	/// </summary>
	public enum Tstp_OrderStatus_Type : byte
	{
		TORA_TSTP_OST_AllTraded = 48,
		TORA_TSTP_OST_PartTradedQueueing = 49,
		TORA_TSTP_OST_PartTradedNotQueueing = 50,
		TORA_TSTP_OST_NoTradeQueueing = 51,
		TORA_TSTP_OST_NoTradeNotQueueing = 52,
		TORA_TSTP_OST_Canceled = 53,
		TORA_TSTP_OST_Unknown = 97,
		TORA_TSTP_OST_NotTouched = 98,
		TORA_TSTP_OST_Touched = 99,
	}

	public enum Tstp_OrderSubmitStatus_Type : byte
	{
		TORA_TSTP_OSS_InsertSubmitted = 48,
		TORA_TSTP_OSS_CancelSubmitted = 49,
		TORA_TSTP_OSS_ModifySubmitted = 50,
		TORA_TSTP_OSS_Accepted = 51,
		TORA_TSTP_OSS_InsertRejected = 52,
		TORA_TSTP_OSS_CancelRejected = 53,
		TORA_TSTP_OSS_ModifyRejected = 54,
	}

	public enum Tstp_OrderSysStatus_Type : byte
	{
		TORA_TSTP_SOST_Initial = 48,
		TORA_TSTP_SOST_Accepted = 49,
		TORA_TSTP_SOST_PartTraded = 50,
		TORA_TSTP_SOST_AllTraded = 51,
		TORA_TSTP_SOST_AllCanceled = 52,
		TORA_TSTP_SOST_PartTradedCanceled = 53,
		TORA_TSTP_SOST_Refused = 54,
		TORA_TSTP_SOST_OfferFailed = 55,
	}

	public enum Tstp_OrderType_Type : byte
	{
		TORA_TSTP_ORDT_Normal = 48,
		TORA_TSTP_ORDT_DeriveFromQuote = 49,
		TORA_TSTP_ORDT_DeriveFromCombination = 50,
		TORA_TSTP_ORDT_Combination = 51,
		TORA_TSTP_ORDT_ConditionalOrder = 52,
		TORA_TSTP_ORDT_Swap = 53,
	}

	public enum Tstp_OrderUnit_Type : byte
	{
		TORA_TSTP_OUT_Shou = 48,
		TORA_TSTP_OUT_Gu = 49,
		TORA_TSTP_OUT_Fen = 50,
		TORA_TSTP_OUT_Zhang = 51,
	}

	public enum Tstp_PlatformType_Type : byte
	{
		TORA_TSTP_PT_Spot = 48,
		TORA_TSTP_PT_Derive = 49,
		TORA_TSTP_PT_NoTrading = 50,
		TORA_TSTP_PT_Negotiable = 51,
	}

	public enum Tstp_PosiDirection_Type : byte
	{
		TORA_TSTP_PD_Net = 49,
		TORA_TSTP_PD_Long = 50,
		TORA_TSTP_PD_Short = 51,
	}

	/// <summary>
	/// NA uses 120, far above Forbidden and Permit, so a test such as &lt;= TORA_TSTP_PTF_Permit
	/// excludes it.
	/// </summary>
	public enum Tstp_PositionTradingFlag_Type : byte
	{
		TORA_TSTP_PTF_Forbidden = 48,
		TORA_TSTP_PTF_Permit = 49,
		TORA_TSTP_PTF_NA = 120,
	}

	public enum Tstp_PriceSource_Type : byte
	{
		TORA_TSTP_PSRC_LastPrice = 48,
		TORA_TSTP_PSRC_Buy = 49,
		TORA_TSTP_PSRC_Sell = 50,
	}

	/// <summary>
	/// Values fall in four blocks. COMMON is 48, the SH members are 97 to 118 plus SHLOF at 65,
	/// most SZ members are 66 to 90, and the SZ cross-border and structured fund members are 49 to
	/// 53. No single numeric range picks out the SH or SZ members; SHLOF (65) sits directly below
	/// SZMainAShares (66).
	/// </summary>
	public enum Tstp_SecurityType_Type : byte
	{
		TORA_TSTP_STP_COMMON = 48,
		TORA_TSTP_STP_SHAShares = 97,
		TORA_TSTP_STP_SHSingleMarketStockETF = 98,
		TORA_TSTP_STP_SHSingleMarketBondETF = 99,
		TORA_TSTP_STP_SHGoldETF = 100,
		TORA_TSTP_STP_SHTradableMonetaryFund = 101,
		TORA_TSTP_STP_SHBondNation = 102,
		TORA_TSTP_STP_SHBondCorporation = 103,
		TORA_TSTP_STP_SHBondCompany = 104,
		TORA_TSTP_STP_SHBondConversion = 105,
		TORA_TSTP_STP_SHBondSeparation = 106,
		TORA_TSTP_STP_SHASharesOption = 107,
		TORA_TSTP_STP_SHETFOption = 108,
		TORA_TSTP_STP_SHAllotment = 109,
		TORA_TSTP_STP_SHDistributeDebt = 110,
		TORA_TSTP_STP_SHStandard = 111,
		TORA_TSTP_STP_SHRepo = 112,
		TORA_TSTP_STP_SHCEFund = 113,
		TORA_TSTP_STP_SHOEFund = 114,
		TORA_TSTP_STP_SHCrossMarketStockETF = 115,
		TORA_TSTP_STP_SHCrossBorderETF = 116,
		TORA_TSTP_STP_SHMontherStructFund = 117,
		TORA_TSTP_STP_SHSubStructFund = 118,
		TORA_TSTP_STP_SHLOF = 65,
		TORA_TSTP_STP_SZMainAShares = 66,
		TORA_TSTP_STP_SZSME = 67,
		TORA_TSTP_STP_SZBondNation = 68,
		TORA_TSTP_STP_SZBondCorporation = 69,
		TORA_TSTP_STP_SZBondCompany = 70,
		TORA_TSTP_STP_SZBondConversion = 71,
		TORA_TSTP_STP_SZBondSeparation = 72,
		TORA_TSTP_STP_SZASharesOption = 73,
		TORA_TSTP_STP_SZETFOption = 74,
		TORA_TSTP_STP_SZCrossBorderETF = 75,
		TORA_TSTP_STP_SZGoldETF = 76,
		TORA_TSTP_STP_SZCashBondETF = 77,
		TORA_TSTP_STP_SZSingleMarketStockETF = 78,
		TORA_TSTP_STP_SZSingleMarketBondETF = 79,
		TORA_TSTP_STP_SZMonetaryFundETF = 80,
		TORA_TSTP_STP_SZGEM = 81,
		TORA_TSTP_STP_SZAllotment = 82,
		TORA_TSTP_STP_SZDistributeDebt = 83,
		TORA_TSTP_STP_SZStandard = 84,
		TORA_TSTP_STP_SZRepo = 85,
		TORA_TSTP_STP_SZCEFund = 86,
		TORA_TSTP_STP_SZOEFund = 87,
		TORA_TSTP_STP_SZCrossBorderOEFund = 88,
		TORA_TSTP_STP_SZCrossMarketStockETF = 89,
		TORA_TSTP_STP_SZLOF = 90,
		TORA_TSTP_STP_SZCrossBorderLOF = 49,
		TORA_TSTP_STP_SZMontherStructFund = 50,
		TORA_TSTP_STP_SZSubStructFund = 51,
		TORA_TSTP_STP_SZMontherCrossBorderStructFund = 52,
		TORA_TSTP_STP_SZSubCrossBorderStructFund = 53,
	}

	public enum Tstp_Status_Type : byte
	{
		TORA_TSTP_STAT_Initial = 48,
		TORA_TSTP_STAT_Starting = 49,
		TORA_TSTP_STAT_Forbidden = 50,
	}

	public enum Tstp_SystemFlag_Type : byte
	{
		TORA_TSTP_SF_Security = 49,
		TORA_TSTP_SF_SecurityOption = 50,
		TORA_TSTP_SF_Credit = 51,
	}

	public enum Tstp_TradeSource_Type : byte
	{
		TORA_TSTP_TSRC_NORMAL = 48,
		TORA_TSTP_TSRC_QUERY = 49,
	}

	public enum Tstp_TradeType_Type : byte
	{
		TORA_TSTP_TRDT_Common = 48,
		TORA_TSTP_TRDT_OptionsExecution = 49,
		TORA_TSTP_TRDT_OTC = 50,
		TORA_TSTP_TRDT_EFPDerived = 51,
		TORA_TSTP_TRDT_CombinationDerived = 52,
		TORA_TSTP_TRDT_EFTPurchase = 53,
		TORA_TSTP_TRDT_EFTRedem = 54,
	}

	public enum Tstp_TradingAgreementType_Type : byte
	{
		TORA_TSTP_TAT_GEM = 48,
		TORA_TSTP_TAT_Repo = 49,
		TORA_TSTP_TAT_CrossBorderETF = 50,
		TORA_TSTP_TAT_Delisting = 51,
		TORA_TSTP_TAT_SHRiskWarning = 52,
		TORA_TSTP_TAT_MarketOrder = 53,
		TORA_TSTP_TAT_BondProfession = 54,
		TORA_TSTP_TAT_GoldenETF = 55,
		TORA_TSTP_TAT_Warrant = 56,
	}

	public enum Tstp_TradingRole_Type : byte
	{
		TORA_TSTP_ER_Broker = 49,
		TORA_TSTP_ER_Host = 50,
		TORA_TSTP_ER_Maker = 51,
	}

	public enum Tstp_TransactionFlag_Type : byte
	{
		TORA_TSTP_TFLAG_InitStart = 48,
		TORA_TSTP_TFLAG_InitEnd = 49,
		TORA_TSTP_TFLAG_Commit = 50,
	}

	/// <summary>
	/// Members pair as In/Out at 48/49, MoveIn/MoveOut at 50/51 and Freeze/UnFreeze at 52/53, so
	/// within each pair the even value is the first name.
	/// </summary>
	public enum Tstp_TransferDirection_Type : byte
	{
		TORA_TSTP_TRNSD_In = 48,
		TORA_TSTP_TRNSD_Out = 49,
		TORA_TSTP_TRNSD_MoveIn = 50,
		TORA_TSTP_TRNSD_MoveOut = 51,
		TORA_TSTP_TRNSD_Freeze = 52,
		TORA_TSTP_TRNSD_UnFreeze = 53,
	}

	public enum Tstp_TransferPositionType_Type : byte
	{
		TORA_TSTP_TPT_ALL = 48,
		TORA_TSTP_TPT_History = 49,
		TORA_TSTP_TPT_TodayBS = 50,
		TORA_TSTP_TPT_TodayPR = 51,
	}

	/// <summary>
	/// Transfer states occupy 48 to 50 and repeal states 51 to 53, each in handling, success, fail
	/// order. A value of 51 or more is a repeal, and 49 and 52 are the two success states.
	/// </summary>
	public enum Tstp_TransferStatus_Type : byte
	{
		TORA_TSTP_TRANST_TranferHandling = 48,
		TORA_TSTP_TRANST_TransferSuccess = 49,
		TORA_TSTP_TRANST_TransferFail = 50,
		TORA_TSTP_TRANST_RepealHandling = 51,
		TORA_TSTP_TRANST_RepealSuccess = 52,
		TORA_TSTP_TRANST_RepealFail = 53,
	}

	public enum Tstp_UserType_Type : byte
	{
		TORA_TSTP_UTYPE_BrokerUser = 48,
		TORA_TSTP_UTYPE_SuperUser = 49,
		TORA_TSTP_UTYPE_Investor = 50,
	}

	/// <summary>
	/// Only 49 to 51 are named, so a byte of 48 cast to this type, like 0, is undefined even though
	/// 48 is a member in many of the other enums here.
	/// </summary>
	public enum Tstp_VolumeCondition_Type : byte
	{
		TORA_TSTP_VC_AV = 49,
		TORA_TSTP_VC_MV = 50,
		TORA_TSTP_VC_CV = 51,
	}

}
