/*
 * Declares the P/Invoke interface of the native hqdapid.dll: status codes, market and K-line
 * constants, byte-packed structs, exported functions and callback delegate types. Every function
 * declared after HQD_Create takes an IntPtr pcls first, the same type HQD_Create returns. Some
 * functions return results into a caller-supplied IntPtr buffer with a size passed as ref uint.
 * The _CB functions deliver data to a delegate and each has a matching _CB_Stop declaration. The
 * class holds no state.
 */
using System;
using System.Runtime.InteropServices;

namespace Quant.UnifiedApi
{
    /// <summary>
    /// Every member is a constant, a nested type or a static extern, so no instance is needed.
    /// </summary>
    public class HqdApi
    {
        #region Constants

        /// <summary>
        /// Proxy type codes; HQD_SetProxyServer takes the type as a UInt16.
        /// </summary>
        public const int TCP_PROXY_NONE = 0;
        public const int TCP_PROXY_SOCKET5 = 1;
        public const int TCP_PROXY_HTTP = 2;

        //HQD返回值
        public const int HQDE_OK = 0;			///操作成功
        public const int HQDE_FAIL = 1;		///操作失败
        public const int HQDE_FILEIO = 2;		///文件错误
        public const int HQDE_NETIO = 3;		///网络错误
        public const int HQDE_USER = 4;		///用户错误
        public const int HQDE_POWER = 5;		///无权限
        public const int HQDE_MAKRET = 6;		///市场错误
        public const int HQDE_CODE = 7;		///代码错误
        public const int HQDE_YEARPATH = 8;	///年数据文件错
        public const int HQDE_NODATA = 9;		///无数据
        public const int HQDE_NOTCONNECT = 50;	///未连接
        public const int HQDE_ARGS = 51;		///参数错误
        public const int HQDE_TIMEOUT = 52;	///连接超时
        public const int SSERR_NOINFOSVR = 54;	///没有信息服务器
        public const int SSERR_VER = 55;		///版本错误
        public const int SSERR_DATEOUT = 56;	///版本超出范围
        public const int SSERR_PIKDATAVER = 57;	///版本数据错误
        public const int HQDE_NODEF = 70;		///没有定义
        public const int TCP_PROXYCONNECT = 113;	///代理连接错误
        public const int TCP_PROXYAUTH = 114;		///代理用户错误

        //市场编号
        public const int HQD_MARKET_SH = 1;		///上证
        /// <summary>
        /// These market numbers are stored in byte fields such as T_Hqd_SecurityId.market_id and
        /// T_MdaRec.ucMkCode, and the data functions take them as int nMarket; no constant here
        /// uses 7.
        /// </summary>
        public const int HQD_MARKET_SZ = 2;		///深证
        public const int HQD_MARKET_CFFEX = 3;		///中金
        public const int HQD_MARKET_CZCE = 4;		///郑州
        public const int HQD_MARKET_DCE = 5;		///大连
        public const int HQD_MARKET_SHFE = 6;		///上海
        public const int HQD_MARKET_SHOP = 8;		///上海固收
        /// <summary>
        /// Negative, so it can only be held in a signed field such as T_Mda_Req.nSpeed.
        /// </summary>
        public const int HQD_MAX_SPEED = -1;		///网速控制,全速返回

        public const int HQDSVR_CLIENTVER = 0x10010000;

        //交易日读取
        public const int TDATE_CLOSE = 0;		///休市
        /// <summary>
        /// These two values match the open or closed state that T_TradeDay.ucVal is documented to
        /// hold.
        /// </summary>
        public const int TDATE_OPEN = 1;		///开市
        public const int TDATE_MINYEAR = 2000;	///起始年
        public const int TDATE_MAXYEAR = 2100;	///终止年

        public const int TRADEDATE_BUFSIZE = 4096;

        //请求K线类型
        //标志：页头,数据
        public const int HQD_KLINE_REQ_RAW = 0;		///原始方法
        /// <summary>
        /// These values belong in the byte field T_Kline_Req.req_type, and as in-range constants
        /// they convert to byte without a cast.
        /// </summary>
        public const int HQD_KLINE_REQ_BEX = 1;		///扩展方法
        public const int HQD_KLINE_REQ_FEX = 2;		///标志--页头,数据
        #endregion Constants

        #region Structs

        /// <summary>
        /// 单只证券编号,只有市场与代码.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_Hqd_SecurityId
        {
            /// <summary>
            /// 市场.
            /// </summary>
            public byte market_id;
            /// <summary>
            /// 代码.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string code;
        }

        /// <summary>
        /// K线数据结构,包括时间、开、高、低、收、量、额.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_KdataItem
        {/// <summary>
         /// 日期.
         /// </summary>
            public uint uDay;
            /// <summary>
            /// 时间.
            /// </summary>
            public int nTime;
            /// <summary>
            /// 开盘价.
            /// </summary>
            public int nValOpen;
            /// <summary>
            /// 最高.
            /// </summary>
            public int nValHigh;
            /// <summary>
            /// 最低.
            /// </summary>
            public int nValLow;
            /// <summary>
            /// 收盘价.
            /// </summary>
            public int nValClose;
            /// <summary>
            /// 成交量.
            /// </summary>
            public long i64Volume;
            /// <summary>
            /// 成交额.
            /// </summary>
            public long i64ValTotal;
            /// <summary>
            /// With Pack=1 the fields before these reserved ints take 24 + 16 = 40 bytes, and the
            /// two ints bring the record to 48. Removing them would shift every later record in a
            /// packed array.
            /// </summary>
            public int nRes1;
            public int nRes2;
        }

        /// <summary>
        /// K线用证券编号
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_KlineData
        {
            /// <summary>
            /// 证券编号,如0 000001
            /// 市场(0=未知,1=上证,2=深,3=中金,4=郑)
            /// </summary>
            public T_Hqd_SecurityId id;
            /// <summary>
            /// K线数据
            /// </summary>
            public T_KdataItem data;
        }

        /// <summary>
        /// K线查询结构体.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_Kline_Req
        {
            /// <summary>
            /// 证券编号。
            /// 市场(0=未知,1=上证,2=深,3=中金,4=郑)
            /// </summary>
            public T_Hqd_SecurityId id;
            /// <summary>
            /// 请求类型：HQD_KLINE_REQ_RAW,HQD_KLINE_REQ_BEX,HQD_KLINE_REQ_FEX.
            /// </summary>
            public byte req_type;
            /// <summary>
            /// 请求头:HQD_KLINE_CYCLE_MINUTE，HQD_KLINE_CYCLE_HOUR，HQD_KLINE_CYCLE_DAY，HQD_KLINE_CYCLE_WEEK，HQD_KLINE_CYCLE_MONTH，HQD_KLINE_CYCLE_QUARTER，HQD_KLINE_CYCLE_YEAR．
            /// </summary>
            public byte cycle;
            /// <summary>
            /// 操作:HQD_KOPER_NONE,HQD_KOPER_FQ_BEFORE,HQD_KOPER_FQ_AFTER.
            /// </summary>
            public byte cOperway;
            /// <summary>
            /// 填0.
            /// </summary>
            public byte ver;
            /// <summary>
            /// 起始日.
            /// </summary>
            public int start_day;
            /// <summary>
            /// 终止日.
            /// </summary>
            public int stop_day;
            /// <summary>
            /// 断线以来保留天数,<0不使用,n天.
            /// </summary>
            public int days;
            /// <summary>
            /// 自定义周期类型：HQD_KLINE_CYCLE_MINUTE，HQD_KLINE_CYCLE_HOUR，HQD_KLINE_CYCLE_DAY.
            /// </summary>
            public byte selfcycletype;
            /// <summary>
            /// A reserved byte between selfcycletype and selfcycle. With Pack=1 the request is 64
            /// bytes: 32 for id, 4 single bytes, 12 for the three ints, 2 for these bytes, 2 for
            /// selfcycle and 12 for res. The id part is 1 market byte plus a 31-byte code holding
            /// at most 30 characters and its terminator. res must be a 12-element array, since
            /// ByValArray marshaling requires the declared length.
            /// </summary>
            public byte ucres;
            /// <summary>
            /// 自定义周期,含selfcycletype.
            /// </summary>
            public ushort selfcycle;
            /// <summary>
            /// 保留,用0填充.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public Byte[] res;
        }

        /// <summary>
        /// 单条行情分时/成交 信息头.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_MdaRec
        {
            /// <summary>
            /// 固定标志 56026.
            /// </summary>
            public ushort suFlag;
            /// <summary>
            /// 结构体长度,不含SECURITY.
            /// </summary>
            public ushort suSize;
            /// <summary>
            /// 市场代码.
            /// </summary>
            public byte ucMkCode;
            /// <summary>
            /// 证券代码.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 31)]
            public string scode;
            /// <summary>
            /// 日期:20160201..
            /// </summary>
            public uint uDate;
            /// <summary>
            /// 记录类型:0行情快照，1分价成交，2逐笔成交.
            /// </summary>
            public byte ucType;
            /// <summary>
            /// 记录内容类型.
            /// </summary>
            public byte ucRes;
            /// <summary>
            /// 记录内容长度sizeof(T_MdaRec)+DataLen.
            /// </summary>
            public ushort suRecSize;
            /// <summary>
            /// With Pack=1 the header fields up to and including this one add up to
            /// 2+2+1+31+4+1+1+2+4 = 48 bytes.
            /// </summary>
            public uint uCrc32;

            public byte[] pData;
        }

        /// <summary>
        /// 请求市场数据请求结构.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_Mda_Req
        {
            /// <summary>
            /// 市场掩码,一次请求的市场合集,目前只用了低8位.
            /// mask: calcutlated by formular   1 << (n-1) 1,2,4,8,16,32 n是市场编号.
            /// 有上海固收与深圳固收.
            /// </summary>
            public string smask;
            /// <summary>
            /// 起始日期.
            /// </summary>
            public uint uStartDate;
            /// <summary>
            /// 起始时间.
            /// </summary>
            public uint uSTartTime;
            /// <summary>
            ///  终止日期,开区间,停止于前一条.
            /// </summary>
            public uint uEndDate;
            /// <summary>
            /// 终止时间.
            /// </summary>
            public uint uEndTime;
            /// <summary>
            /// 控制服务器返回行情速度,0=不控制.
            /// </summary>
            public int nSpeed;
            /// <summary>
            /// 保留.
            /// </summary>
            public uint usys1;
            /// <summary>
            /// The eight 4-byte fields after smask occupy 32 bytes, and the reserved ones are part
            /// of that layout.
            /// </summary>
            public uint usys2;
            public uint usys3;
        }

        /// <summary>
        /// 逐笔成交结构.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_Obotd
        {
            /// <summary>
            /// 日期.
            /// </summary>
            public uint uDate;
            /// <summary>
            /// 时间.
            /// </summary>
            public uint uTime;
            /// <summary>
            /// 成交价格,需要/1000.
            /// </summary>
            public uint uPrice;
            /// <summary>
            /// 成交量,单位是股.
            /// </summary>
            public uint uVolume;
        }

        /// <summary>
        /// 权息,股本变迁记录结构.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_Qxrec
        {
            /// <summary>
            /// 市场代码.
            /// </summary>
            public int nMarketID;
            /// <summary>
            /// 证券代码.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
            public byte[] scode;
            /// <summary>
            /// 日期.
            /// </summary>
            public int nDate;
            /// <summary>
            /// 最多8个组共128项.1个32位.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public byte[] sgbbq;
        }

        /// <summary>
        /// 交易日结构.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct T_TradeDay
        {
            /// <summary>
            /// 日.
            /// </summary>
            public byte ucDay;
            /// <summary>
            /// 月.
            /// </summary>
            public byte ucMon;
            /// <summary>
            /// 年.
            /// </summary>
            public ushort suYear;
            /// <summary>
            /// 市场.
            /// </summary>
            public byte ucMarketID;
            /// <summary>
            /// 值,开/关.
            /// </summary>
            public byte ucVal;
            /// <summary>
            /// With these two bytes the record is 1+1+2+1+1+2 = 8 bytes. The array must hold
            /// exactly 2 elements when the struct is marshaled to native memory.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public Byte[] ucres;
        }
        #endregion Structs

        #region Constants

        /// <summary>
        /// Cycle codes for the byte fields T_Kline_Req.cycle and selfcycletype.
        /// HQD_KLINE_CYCLE_SELF is 255, the largest value a byte holds, so every code here converts
        /// to byte without a cast.
        /// </summary>
        public const int HQD_KLINE_CYCLE_MINUTE = 0;		///分钟线
        public const int HQD_KLINE_CYCLE_HOUR = 1;		///小时线
        public const int HQD_KLINE_CYCLE_DAY = 2;		///日线
        public const int HQD_KLINE_CYCLE_WEEK = 3;		///周线
        public const int HQD_KLINE_CYCLE_MONTH = 4;		///月线
        public const int HQD_KLINE_CYCLE_QUARTER = 5;		///季K线
        public const int HQD_KLINE_CYCLE_YEAR = 6;		///年K线
        public const int HQD_KLINE_CYCLE_SELF = 255;	///扩展方法自定义周期

        /// <summary>
        /// Equals the fixed flag documented for T_MdaRec.suFlag, so a record header can be checked
        /// against this constant.
        /// </summary>
        public const int FLAG_DREC_HEAD = 56026;
        #endregion Constants

        #region Extern DLL functions declare

        /// <summary>
        /// No import here sets CharSet or CallingConvention, so strings marshal as ANSI and calls
        /// use the platform default, which is stdcall on 32-bit Windows.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern UInt32 HQD_ClientVer();

        /// <summary>
        /// The cb_OnError instance is turned into a native function pointer that does not keep the
        /// delegate alive. The caller must hold a reference for as long as the library may call
        /// back. pUserParams is handed to native code as a raw pointer.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern IntPtr HQD_Create(cb_OnError fOnError, IntPtr pUserParams);

        /// <summary>
        /// Returns a byte rather than an int status, and the type and port are UInt16, so a port
        /// above 65535 cannot be passed.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern byte HQD_SetProxyServer(IntPtr pcls, UInt16 sutype, string sip, UInt16 suport, string suser, string spass);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_Connect(IntPtr pcls, string sIP, UInt16 usPort, string sUser, string sPass, int nTimeoutSec);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_DisConnect(IntPtr pcls);

        /// <summary>
        /// The bool result is marshaled as a 4-byte Win32 BOOL, and any nonzero value becomes true.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern bool HQD_IsLogin(IntPtr pcls);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_Destroy(IntPtr pcls);

        /// <summary>
        /// outbuf is unmanaged memory supplied by the caller. pnOutSize is passed by reference, so
        /// the native side can both read and write it.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_GetOrgKLineData(IntPtr pcls, int nMarket, string scode, int ndate, IntPtr outbuf, ref uint pnOutSize);

        /// <summary>
        /// The ref bool pbend is also marshaled as a 4-byte BOOL, so the native side writes an
        /// int-sized flag.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_GetQxData(IntPtr pcls, int nMarket, string scode, int nStartDate, int nEndDate, IntPtr outbuf, ref uint pnOutSize, ref bool pbend);

        /// <summary>
        /// The day count comes back through the puOutDays reference, not the return value.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_CountTradeDays(IntPtr pcls, int nMarket, int nStartDate, int nEndDate, ref uint puOutDays);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_GetTradeDates(IntPtr pcls, int nMarket, int nStartDate, int nEndDate, IntPtr OutBuf, ref uint puOutSize);

        /// <summary>
        /// preq is passed as a pointer to a packed 64-byte copy of T_Kline_Req.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReqKData(IntPtr pcls, ref T_Kline_Req preq, IntPtr outbuf, ref uint poutsize);

        /// <summary>
        /// The delegate-lifetime rule from HQD_Create applies: the cb_OnKLineData instance must
        /// stay referenced until no more callbacks can arrive.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReqKData_CB(IntPtr pcls, ref T_Kline_Req preq, cb_OnKLineData fonread, IntPtr pUserParam);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReqKData_CB_Stop(IntPtr pcls);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_StartReqMarketData(IntPtr pcls, ref T_Mda_Req preq);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReqNextMarketData(IntPtr pcls, ref T_Mda_Req preq, ref string sOut, ref uint puOutSize, ref bool pEnd);

        /// <summary>
        /// Needs the same delegate lifetime as HQD_ReqKData_CB, here for cb_OnMarketData.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReqMarketData_CB(IntPtr pcls, ref T_Mda_Req preq, cb_OnMarketData fondata, IntPtr pUserParam);

        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReqMarketData_CB_Stop(IntPtr pcls);

        /// <summary>
        /// The date is passed as separate uint year, month and day values rather than one packed
        /// number.
        /// </summary>
        [DllImport("hqdapid.dll")]
        public static extern int HQD_ReadMdaCodeTab(IntPtr pcls, uint uyear, uint umon, uint uday, ref string sbuf, ref uint puoutsize);
        #endregion Extern DLL functions declare

        #region Call back delegate functions
        /// <summary>
        /// No UnmanagedFunctionPointer attribute is applied, so these delegates use the platform
        /// default calling convention, which must match how the library invokes them.
        /// </summary>
        public delegate void cb_OnError(int nErrCode, int nErrSrc, IntPtr pUserParam);

        /// <summary>
        /// pData and usize arrive as a raw pointer and an unsigned size, and the handler must read
        /// the memory itself, for example with Marshal.Copy or Marshal.PtrToStructure.
        /// </summary>
        public delegate void cb_OnKLineData(IntPtr pData, uint usize, IntPtr pUserParam);

        /// <summary>
        /// Has the same signature as cb_OnKLineData, but C# treats them as distinct types, so one
        /// cannot be passed where the other is expected without creating a new delegate.
        /// </summary>
        public delegate void cb_OnMarketData(IntPtr pData, uint usize, IntPtr pUserParam);
        #endregion Call back delegate functions
    }
}
