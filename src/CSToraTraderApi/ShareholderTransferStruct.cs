/*
 * Declares managed mirrors of native trading-API records for shareholder accounts, trading-right
 * changes, and position and fund transfers, plus byte codes for their flag fields. Each struct is
 * laid out sequentially, so field order, fixed string widths and Pack together fix every byte
 * offset, which must match the native side. With CharSet.Ansi, each Char field marshals as one
 * byte.
 */
using System;
using System.Runtime.InteropServices;

namespace CSToraTraderApi
{
    /// <summary>
    /// Each value is one byte holding an ASCII digit code (0x30 is '0'). The struct fields are
    /// Char, so a value is stored by casting: (char)(byte)TORA_TSTP_AF_Modify gives '3'.
    /// </summary>
    public enum Tstp_ActionFlag_Type : byte
    {
        TORA_TSTP_AF_Delete = 0x30,
        TORA_TSTP_AF_Modify = 0x33
    };

    public enum Tstp_AccountType_Type : byte
    {
        TORA_TSTP_FAT_Normal = 0x31,
        TORA_TSTP_FAT_Credit = 0x32,
        TORA_TSTP_FAT_Derivatives = 0x33
    };
    /// <summary>
    /// Pack = 1 leaves no padding, so the marshalled size is the sum of the fields: 13 + 1 + 11 + 1
    /// + 1 = 27 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpShareholderAccountField
    {
        /// <summary>
        /// ByValTStr reserves 13 bytes inline, including the terminating null, so at most 12
        /// characters are passed and longer text is truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public String InvestorID;
        public Char ExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public String ShareholderID;
        public Char ClientIDType;
        public Char MarketID;
    };
    /// <summary>
    /// This struct is also 27 bytes, but MarketID comes before ShareholderID, so the two records
    /// are not interchangeable byte for byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryShareholderAccountField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public String InvestorID;
        public Char ExchangeID;
        public Char MarketID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public String ShareholderID;
        public Char TradingCodeClass;
    };

    public enum Tstp_ActiveStatus_Type : byte
    {
        TORA_TSTP_USTS_Initial = 0x30,
        TORA_TSTP_USTS_Enabled = 0x31,
        TORA_TSTP_USTS_Disabled = 0x32
    };

    /// <summary>
    /// This enum is int-sized, unlike the byte enums above, and its values are the character codes
    /// 49 to 54.
    /// </summary>
    public enum TstpTimeConditionType : int
    {
        TORA_TSTP_TC_IOC = (int)'1',
        TORA_TSTP_TC_GFS = (int)'2',
        TORA_TSTP_TC_GFD = (int)'3',
        TORA_TSTP_TC_GTD = (int)'4',
        TORA_TSTP_TC_GTC = (int)'5',
        TORA_TSTP_TC_GFA = (int)'6'
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpQryTradingFeeField
    {
        public Char ExchangeID;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TstpReqAdjustShareholderTradingRightField
    {
        public Char MarketID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public String ShareholderID;
        public Char SystemFlag;
        public Char ProductID;
        public Char SecurityType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public String SecurityID;
        public Char Direction;
        public Char HedgeFlag;
        /// <summary>
        /// With Pack = 4, this Int32 needs a 4-aligned offset. The fields before it take 1 + 11 + 3
        /// + 31 + 2 = 48 bytes, so no padding is added; ExchangeID sits at 52 and the struct pads
        /// to 56 bytes.
        /// </summary>
        public Int32 bForbidden;
        public Char ExchangeID;
    };
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TstpSpecificSecurityField
    {
        public Char ExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public String SecurityID;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TstpTransferPositionField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public String PositionSerial;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public String ApplySerial;
        public Int32 FrontID;
        public Int32 SessionID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public String InvestorID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public String BusinessUnitID;
        public Char ExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public String ShareholderID;
        public Char MarketID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public String SecurityID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public String TradingDay;
        public Char TransferDirection;
        public Char TransferPositionType;
        /// <summary>
        /// The earlier fields end at offset 189, so Pack = 4 inserts three padding bytes and this
        /// field starts at 192. Resizing any earlier field moves this padding.
        /// </summary>
        public Int32 HistoryVolume;
        public Int32 TodayBSVolume;
        public Int32 TodayPRVolume;
        public Char TransferStatus;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public String OperatorID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public String OperateDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public String OperateTime;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
    public struct TstpTransferFundField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
        public String FundSerial;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public String ApplySerial;
        public Int32 FrontID;
        public Int32 SessionID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public String AccountID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public String CurrencyID;
        public Char TransferDirection;
        /// <summary>
        /// Pack = 8 aligns this Double: the earlier fields end at 122, so six padding bytes put
        /// Amount at 128, and the struct rounds up to 184 bytes.
        /// </summary>
        public Double Amount;
        public Char TransferStatus;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public String OperatorID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public String OperateDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public String OperateTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public String DepartmentID;
    };
}
