/*
 * Wraps a native market-data library. The constructor loads the library and binds its exported
 * functions to delegates, Connect and Close manage the session, and the query methods fetch tick
 * or K-line records for a caller-supplied set of instruments. Each query joins the instruments
 * into one comma-separated code string and calls the native function, which hands back a pointer
 * to a packed array plus a row count. The query then copies each record into a Pack=1 struct and
 * converts it into a model object, turning integer prices scaled by 10000 into decimals rounded to
 * a per-instrument digit count. Queries only reach the library after Connect has set IsConnected.
 * Exceptions are logged rather than thrown, so every query returns a collection, possibly empty or
 * partly filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using Quant.Core;
using Quant.Common.Models;
using Quant.Common.Utils;
using System.Runtime.ExceptionServices;

namespace Quant.UnifiedApi
{
    /// <summary>
    /// 行情服务类
    /// </summary>
    public class MdApi
    {
        /// <summary>
        /// 动态链接库名称
        /// </summary>
        private const string DllName = "hft_md.dll";
        /// <summary>
        /// 服务句柄
        /// </summary>
        private int _handle = 0;
        /// <summary>
        /// 动态库操作包装类
        /// </summary>
        private LibraryWrapper _wrapper = null;

        /// <summary>
        /// 连接行情服务
        /// </summary>
        unsafe private DelegateConnect connect = null;
        /// <summary>
        /// 断开行情服务
        /// </summary>
        private DelegateClose close = null;
        /// <summary>
        /// 获取指定时间段的股票历史Tick数据
        /// </summary>
        unsafe private DelegateGetTicks getSecurityTicks = null;
        /// <summary>
        /// 获取指定时间段的指数历史Tick数据
        /// </summary>
        unsafe private DelegateGetTicks getIndexTicks = null;
        /// <summary>
        /// 获取指定时间段的期货历史Tick数据
        /// </summary>
        unsafe private  DelegateGetTicks getFuturesTicks = null;
        /// <summary>
        /// 获取指定时间段的期权历史Tick数据
        /// </summary>
        unsafe private DelegateGetTicks getOptionsTicks = null;
        /// <summary>
        /// 获取当日当前时刻最新的N笔股票Tick数据
        /// </summary>
        unsafe private DelegateGetLastNTicks getLastSecurityNTicks = null;
        /// <summary>
        /// 获取当日当前时刻最新的N笔指数Tick数据
        /// </summary>
        unsafe private DelegateGetLastNTicks getLastIndexNTicks = null;
        /// <summary>
        /// 获取当日当前时刻最新的N笔期货Tick数据
        /// </summary>
        unsafe private DelegateGetLastNTicks getLastFuturesNTicks = null;
        /// <summary>
        /// 获取当日当前时刻最新的N笔期权Tick数据
        /// </summary>
        unsafe private DelegateGetLastNTicks getLastOptionsNTicks = null;
        /// <summary>
        /// 获取指定时间段的股票历史K线数据
        /// </summary>
        unsafe private DelegateGetSecurityKdata getSecurityKdata = null;
        /// <summary>
        /// 获取当日当前时刻最新的N笔股票K线数据
        /// </summary>
        unsafe private DelegateGetLastSecurityNKdata getLastSecurityNKdata = null;
        /// <summary>
        /// 获取指定时刻前后N笔股票K线数据
        /// </summary>
        unsafe private DelegateGetSecurityNKdataByTime getSecurityNKdataByTime = null;

        /// <summary>
        /// 初始化类实例
        /// </summary>
        public MdApi()
        {
            // Binding happens once per instance. If the wrapper or any lookup throws, the
            // assignments after it are skipped and those delegate fields stay null. That failure
            // then shows up later, as an exception inside a query's or Connect's own try block,
            // rather than here.
            try
            {
                // Loads the market-data library together with two companion libraries in the fixed
                // order the trailing comment stresses. Every function bound below is resolved
                // through this one wrapper by its exported C name.
                _wrapper = new LibraryWrapper(DllName, "libkdc.dll", "sipui2.dll");//注意顺序
                // Each lookup maps an exported name to a delegate type declared at the end of the
                // class with the Cdecl convention. Arguments are marshalled according to that
                // delegate's parameter list, so the list has to match the native signature
                // position for position.
                connect = _wrapper.GetUnmanagedFunction<DelegateConnect>("his_connect");
                // his_close is bound with a parameterless delegate, so Close never passes the
                // handle returned by his_connect.
                close = _wrapper.GetUnmanagedFunction<DelegateClose>("his_close");
                // The four historical tick functions share DelegateGetTicks because they take the
                // same arguments. They differ only in the record layout they write, and GetTicks
                // picks which one to call from the StockType.
                getSecurityTicks = _wrapper.GetUnmanagedFunction<DelegateGetTicks>("get_security_ticks");
                getIndexTicks = _wrapper.GetUnmanagedFunction<DelegateGetTicks>("get_index_ticks");
                getFuturesTicks = _wrapper.GetUnmanagedFunction<DelegateGetTicks>("get_futures_ticks");
                getOptionsTicks = _wrapper.GetUnmanagedFunction<DelegateGetTicks>("get_options_ticks");
                // The four latest-N tick functions share DelegateGetLastNTicks for the same
                // reason. GetLastNTickData chooses among them exactly as GetTicks does.
                getLastSecurityNTicks = _wrapper.GetUnmanagedFunction<DelegateGetLastNTicks>("get_last_security_nticks");
                getLastIndexNTicks = _wrapper.GetUnmanagedFunction<DelegateGetLastNTicks>("get_last_index_nticks");
                getLastFuturesNTicks = _wrapper.GetUnmanagedFunction<DelegateGetLastNTicks>("get_last_futures_nticks");
                getLastOptionsNTicks = _wrapper.GetUnmanagedFunction<DelegateGetLastNTicks>("get_last_options_nticks");
                // Each of the three K-line functions has its own delegate type because their
                // argument lists differ in order and types. All three return SecurityKdata
                // records.
                getSecurityKdata = _wrapper.GetUnmanagedFunction<DelegateGetSecurityKdata>("get_security_kdata");
                getLastSecurityNKdata = _wrapper.GetUnmanagedFunction<DelegateGetLastSecurityNKdata>("get_last_security_nkdata");
                // This is the last binding. If any earlier lookup threw, this field and possibly
                // others are still null.
                getSecurityNKdataByTime = _wrapper.GetUnmanagedFunction<DelegateGetSecurityNKdataByTime>("get_security_nkdata_bytime");
            }
            catch (Exception ex)
            {
                // The failure is only logged, and the object is still created. A caller learns
                // that the library is missing only later: Connect returns the current _handle,
                // which is 0 on a fresh instance, and logs the NullReferenceException from the
                // null delegate.
                LogHelper.Error(string.Format("加载{0}失败", DllName), ex);
            }
        }

#region 连接管理
        /// <summary>
        /// 是否连接
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// 连接历史行情服务
        /// </summary>
        /// <param name="ip">服务IP</param>
        /// <param name="port">服务端口号</param>
        /// <param name="user">用户名</param>
        /// <param name="pass">密码</param>
        /// <returns>会话句柄</returns>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe int Connect(string ip, int port, string user, string pass)
        {
            // HandleProcessCorruptedStateExceptions lets this method's catch block receive access
            // violations and similar corrupted-state exceptions raised inside native code on .NET
            // Framework. A crash in the library is then logged instead of ending the process. The
            // same attribute pair is used on every method here that calls the library.
            try
            {
                // The native call returns the session handle, which is kept in _handle and
                // returned to the caller. No query passes it back to the library, since none of
                // the native functions take a session argument.
                _handle = connect(ip, port, user, pass);
                // IsConnected is set whenever the call returns without throwing, whatever value
                // the handle has. The query methods test only this flag before calling into the
                // library.
                this.IsConnected = true;
            }
            catch (Exception ex)
            {
                // If the call throws, IsConnected keeps its previous value and the method returns
                // the previous _handle, which is 0 on a fresh instance.
                LogHelper.Error("连接历史行情服务失败", ex);
            }
            // A repeated successful Connect overwrites _handle with the newest value.
            return _handle;
        }

        /// <summary>
        /// 断开历史行情服务
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe void Close()
        {
            try
            {
                // The flag keeps the native close from being called when no session was opened,
                // and it turns a second Close into a no-op.
                if (this.IsConnected)
                {
                    // close takes no handle, so it acts on whatever session the library itself
                    // holds.
                    close();
                    // The flag is cleared only after close returns. If close throws, IsConnected
                    // stays true and a later Close will call it again.
                    this.IsConnected = false;
                }
            }
            catch (Exception ex)
            {
                // A failed close is swallowed after logging, so Close never throws to its caller.
                LogHelper.Error("断开历史行情服务失败", ex);
            }
        }
#endregion

#region 普通查询
        /// <summary>
        /// 获取指定时间段的股票、指数、期货、期权历史Tick数据
        /// </summary>
        /// <param name="type">品种类型枚举</param>
        /// <param name="stocks">代码集合,用类型前缀+点+代码的格式表示，多个用逗号分隔，范围：[1,100],如:SSE.600030，SZE.000001，CFFEX.IC1402</param>
        /// <param name="beginTime">起始时间，格式为HH:mm:ss</param>       
        /// <param name="endTime">结束时间，格式为HH:mm:ss；时间段最长可以为一天，可 取值是 [“09:26:30”～如果beginTime等于“00:00:00”则取前一天”15:30:00”，否则以最大 日期beginTime的值为起始值且最大不超过“15:30:00”。]</param>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ObservableCollection<ContractTickData> GetTicks(StockType type, IEnumerable<StockInfoItem> stocks, string beginTime, string endTime)
        {
            // A new collection is built on every call and returned on all paths. Callers therefore
            // never receive null, only an empty or partly filled result.
            ObservableCollection<ContractTickData> collection = new ObservableCollection<ContractTickData>();
            // The native call fills p and row. p points at the first of row records laid out back
            // to back in unmanaged memory.
            IntPtr p = IntPtr.Zero;
            int row = 0;
            int result = 0;
            // Without a connection the library is not called and nothing is logged. The caller
            // just receives the empty collection.
            if (!this.IsConnected)
            {
                return collection;
            }
            try
            {
                // The instruments are flattened into one string such as SSE.600030,SZE.000001. The
                // same stocks sequence is used again below to look up price digits for each
                // returned record, so it is enumerated once here and once more per record.
                string list = this.GetCodeList(stocks);
                // Index, Futures and Options each have their own native function and struct. Any
                // other StockType value falls through to the security branch at the end.
                if (type == StockType.Index)
                {
                    // A zero result means success. Any other value skips decoding, leaves the
                    // collection empty and is logged after the branches.
                    result = getIndexTicks(list, beginTime, endTime, out p, out row);
                    if (result == 0)
                    {
                        // Marshal.SizeOf gives the packed size of one record. With Pack=1 and a
                        // 12-byte symbol, IndexTickData is 12 + 5×4 + 2×8 + 4 = 52 bytes, so
                        // record i starts at p + 52×i; for example, the third record starts at
                        // offset 104.
                        int size = Marshal.SizeOf(typeof(IndexTickData));
                        for (int i = 0; i < row; i++)
                        {
                            // Each record is copied out of native memory into a managed struct.
                            // The base address goes through ToInt64 so the sum is formed as a
                            // 64-bit address before IntPtr is rebuilt.
                            IndexTickData sItem = (IndexTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(IndexTickData));
                            // Index prices default to 2 decimal places when the caller's list has
                            // no positive PriceDigits for this symbol.
                            int digits = GetDigits(stocks, sItem.sSymbol, 2);
                            // The digit count decides how every price in the record is rounded.
                            // For example, a raw 3215678 with 2 digits becomes 321.57.
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }
                else if (type == StockType.Futures)
                {
                    // Futures records use FuturesTickData, which carries 5 quote levels and a
                    // 24-byte symbol, and default to 3 digits.
                    result = getFuturesTicks(list, beginTime, endTime, out p, out row);
                    if (result == 0)
                    {
                        int size = Marshal.SizeOf(typeof(FuturesTickData));
                        for (int i = 0; i < row; i++)
                        {
                            // The stride here is Marshal.SizeOf(FuturesTickData), which differs
                            // from the index stride, so each branch must use its own struct type
                            // for both the size and the copy.
                            FuturesTickData sItem = (FuturesTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(FuturesTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 3);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }
                else if (type == StockType.Options)
                {
                    // Options records hold their prices as 64-bit integers, so their conversion
                    // goes through the long overload of GetDecimal.
                    result = getOptionsTicks(list, beginTime, endTime, out p, out row);
                    if (result == 0)
                    {
                        int size = Marshal.SizeOf(typeof(OptionsTickData));
                        for (int i = 0; i < row; i++)
                        {
                            // OptionsTickData also has a 24-byte symbol. Its size, and so the
                            // stride, is set by that struct's field list.
                            OptionsTickData sItem = (OptionsTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(OptionsTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 3);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }
                else
                {
                    // The security branch handles stocks and any StockType not matched above. Its
                    // records carry 10 quote levels each.
                    result = getSecurityTicks(list, beginTime, endTime, out p, out row);
                    if (result == 0)
                    {
                        int size = Marshal.SizeOf(typeof(SecurityTickData));
                        for (int i = 0; i < row; i++)
                        {
                            // SecurityTickData is the largest layout here, with four 10-element
                            // arrays. Any change to its fields changes the stride and breaks the
                            // walk over p.
                            SecurityTickData sItem = (SecurityTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(SecurityTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 3);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }

                // One log line covers all four branches, because result holds the return code of
                // whichever native function ran.
                if (result != 0)
                {
                    LogHelper.Error("获取指定时间段的历史Tick数据失败，返回值：" + result);
                }
            }
            catch (Exception ex)
            {
                // An exception part way through the loop leaves the records already added in the
                // collection, which is still returned.
                LogHelper.Error("调用方法GetTicks异常", ex);
            }
            return collection;
        }

        /// <summary>
        /// 获取当日当前时刻最新的N笔股票、指数、期货、期权Tick数据
        /// </summary>
        /// <param name="type">品种类型枚举</param>
        /// <param name="stocks">代码集合,用类型前缀+点+代码的格式表示，多个用逗号分隔，范围：[1,100],如:SSE.600030，SZE.000001，CFFEX.IC1402</param>
        /// <param name="n">N：需要返代码最近的N笔Tick数据，范围：[1,100]</param>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ObservableCollection<ContractTickData> GetLastNTickData(StockType type, IEnumerable<StockInfoItem> stocks, int n)
        {
            // This mirrors GetTicks but asks for the latest n records per code instead of a time
            // window. The same struct per type and the same default digit counts apply.
            ObservableCollection<ContractTickData> collection = new ObservableCollection<ContractTickData>();
            IntPtr p = IntPtr.Zero;
            int row = 0;
            int result = 0;
            // As in GetTicks, nothing is sent to the library while disconnected, and the empty
            // collection comes back without a log line.
            if (!this.IsConnected)
            {
                return collection;
            }
            try
            {
                string list = this.GetCodeList(stocks);
                if (type == StockType.Index)
                {
                    // n is passed through unchanged. Range checking is left to the library, whose
                    // non-zero return code is logged below.
                    result = getLastIndexNTicks(list, n, out p, out row);
                    if (result == 0)
                    {
                        // The loop walks exactly row records. row, not n, decides how many records
                        // are read from p.
                        int size = Marshal.SizeOf(typeof(IndexTickData));
                        for (int i = 0; i < row; i++)
                        {
                            IndexTickData sItem = (IndexTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(IndexTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 2);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }
                else if (type == StockType.Futures)
                {
                    // The futures branch decodes FuturesTickData with a 3-digit default, as in
                    // GetTicks.
                    result = getLastFuturesNTicks(list, n, out p, out row);
                    if (result == 0)
                    {
                        int size = Marshal.SizeOf(typeof(FuturesTickData));
                        for (int i = 0; i < row; i++)
                        {
                            FuturesTickData sItem = (FuturesTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(FuturesTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 3);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }
                else if (type == StockType.Options)
                {
                    // The options branch decodes OptionsTickData, whose 64-bit prices use the long
                    // conversion.
                    result = getLastOptionsNTicks(list, n, out p, out row);
                    if (result == 0)
                    {
                        int size = Marshal.SizeOf(typeof(OptionsTickData));
                        for (int i = 0; i < row; i++)
                        {
                            OptionsTickData sItem = (OptionsTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(OptionsTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 3);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }
                else
                {
                    // The security branch catches every StockType not matched above, including
                    // stocks.
                    result = getLastSecurityNTicks(list, n, out p, out row);
                    if (result == 0)
                    {
                        int size = Marshal.SizeOf(typeof(SecurityTickData));
                        for (int i = 0; i < row; i++)
                        {
                            SecurityTickData sItem = (SecurityTickData)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(SecurityTickData));
                            int digits = GetDigits(stocks, sItem.sSymbol, 3);
                            collection.Add(ConvertToTickData(sItem, digits));
                        }
                    }
                }

                // This is logged once after the branch chain, with the return code of whichever
                // native function ran.
                if (result != 0)
                {
                    LogHelper.Error("获取当日当前时刻最新的N笔Tick数据失败，返回值：" + result);
                }
            }
            catch (Exception ex)
            {
                // As in GetTicks, records added before an exception stay in the returned
                // collection.
                LogHelper.Error("调用方法GetLastNTickData异常", ex);
            }
            return collection;
        }

        /// <summary>
        /// 获取指定时间段的股票历史K线数据
        /// </summary>
        /// <param name="stocks">股票代码集合,用：市场+点+代码的格式表示，多个用逗号分隔，范围：[1,100]，如："SZE.000001"</param> 
        /// <param name="beginDate">起始日期，格式为YYYY-MM-DD HH:mm:ss</param>
        /// <param name="endDate">结束日期，格式为YYYY-MM-DD HH:mm:ss</param>
        /// <param name="frequency">频率，取值:1m,5m,30m,day</param>
        /// <param name="type">复权模式枚举</param>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ObservableCollection<StockKData> GetSecurityKdata(IEnumerable<StockInfoItem> stocks, string beginDate, string endDate, string frequency, KdataRestoreType type)
        {
            // K-line queries return StockKData objects rather than tick objects, but keep the same
            // guard, pointer walk and logging pattern.
            ObservableCollection<StockKData> collection = new ObservableCollection<StockKData>();
            IntPtr p = IntPtr.Zero;
            int row = 0;
            if (!this.IsConnected)
            {
                return collection;
            }
            try
            {
                // The code string is built the same way as for ticks.
                string list = this.GetCodeList(stocks);
                // The restore mode is passed as the enum member's name via ToString. The
                // KdataRestoreType member names are therefore the exact text the library receives
                // as its fq argument.
                int result = getSecurityKdata(list, beginDate, endDate, frequency, type.ToString(), out p, out row);
                if (result == 0)
                {
                    // SecurityKdata is 12 + 6×4 + 2×8 = 52 bytes under Pack=1, so the walk steps
                    // 52 bytes per bar.
                    int size = Marshal.SizeOf(typeof(SecurityKdata));
                    for (int i = 0; i < row; i++)
                    {
                        SecurityKdata sItem = (SecurityKdata)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(SecurityKdata));
                        // Stock bars default to 3 digits unless the caller's list sets a positive
                        // PriceDigits for the symbol.
                        int digits = GetDigits(stocks, sItem.sSymbol, 3);
                        collection.Add(ConvertToKdata(sItem, digits));
                    }
                }
                else
                {
                    // Only the return code is logged. The returned collection is empty in this
                    // case.
                    LogHelper.Error("获取指定时间段的历史K线数据失败，返回值：" + result);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("调用方法GetSecurityKdata异常", ex);
            }
            return collection;
        }

        /// <summary>
        /// 获取当日当前时刻最新的N笔股票K线数据
        /// </summary>
        /// <param name="stocks">股票代码集合,用：市场+点+代码的格式表示，多个用逗号分隔，范围：[1,100]，如："SZE.000001"</param>            
        /// <param name="n">要查询的数据笔数，范围：[1,5000]</param>
        /// <param name="frequency">频率，取值:1m,5m,30m,day</param>
        /// <param name="type">复权模式枚举</param>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ObservableCollection<StockKData> GetLastSecurityNKdata(IEnumerable<StockInfoItem> stocks, int n, string frequency, KdataRestoreType type)
        {
            ObservableCollection<StockKData> collection = new ObservableCollection<StockKData>();
            IntPtr p = IntPtr.Zero;
            int row = 0;
            if (!this.IsConnected)
            {
                return collection;
            }
            try
            {
                string list = this.GetCodeList(stocks);
                // Here the out parameters come before frequency and fq, matching
                // DelegateGetLastSecurityNKdata. This differs from the time-range K-line call,
                // which puts them last.
                int result = getLastSecurityNKdata(list, n, out p, out row, frequency, type.ToString());
                // A non-zero result leaves the collection empty. This method writes no log line
                // for that case, only for exceptions.
                if (result == 0)
                {
                    int size = Marshal.SizeOf(typeof(SecurityKdata));
                    for (int i = 0; i < row; i++)
                    {
                        SecurityKdata sItem = (SecurityKdata)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(SecurityKdata));
                        int digits = GetDigits(stocks, sItem.sSymbol, 3);
                        // Each bar is converted with the same digit lookup and scaling as the
                        // other K-line queries.
                        collection.Add(ConvertToKdata(sItem, digits));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("调用方法GetLastSecurityNKdata异常", ex);
            }
            return collection;
        }

        /// <summary>
        /// 获取指定时刻前后N笔股票K线数据
        /// </summary>
        /// <param name="stocks">股票代码集合,用：市场+点+代码的格式表示，多个用逗号分隔，范围：[1,100]，如："SZE.000001"</param>            
        /// <param name="nums">单边数据笔数，范围：[1,5000]，如设置为10，则返回时刻前的10笔和时刻后10笔K线数据</param>
        /// <param name="time">指定的时刻，如果为1分钟或5、30分钟，则格式为YYYY-MM-DD HH:mm:ss；如果为日则该参数格式为：YYYY-MM-DD， </param>    
        /// <param name="frequency">频率，取值:1m,5m,30m,day</param>
        /// <param name="type">复权模式枚举</param>
        [HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ObservableCollection<StockKData> GetSecurityNKdataByTime(IEnumerable<StockInfoItem> stocks, string nums, string time, string frequency, KdataRestoreType type)
        {
            // This is the third K-line query. Only the arguments sent to the library differ;
            // decoding is the same.
            ObservableCollection<StockKData> collection = new ObservableCollection<StockKData>();
            IntPtr p = IntPtr.Zero;
            int row = 0;
            if (!this.IsConnected)
            {
                return collection;
            }
            try
            {
                string list = this.GetCodeList(stocks);
                // nums is a string here, unlike the int count of the other K-line queries, and is
                // passed unchanged. So is the time text, whose format depends on frequency.
                int result = getSecurityNKdataByTime(list, nums, time, frequency, type.ToString(), out p, out row);
                if (result == 0)
                {
                    // Results are decoded exactly as in GetSecurityKdata, one 52-byte
                    // SecurityKdata per row.
                    int size = Marshal.SizeOf(typeof(SecurityKdata));
                    for (int i = 0; i < row; i++)
                    {
                        SecurityKdata sItem = (SecurityKdata)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + size * i), typeof(SecurityKdata));
                        int digits = GetDigits(stocks, sItem.sSymbol, 3);
                        collection.Add(ConvertToKdata(sItem, digits));
                    }
                }
                else
                {
                    // A non-zero code is logged, and the empty collection is returned.
                    LogHelper.Error("获取指定时刻前后N笔K线数据失败，返回值：" + result);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("调用方法GetSecurityNKdataByTime异常", ex);
            }
            return collection;
        }
#endregion

#region 辅助方法
        /// <summary>
        /// 转换为行情Tick数据
        /// </summary>
        /// <param name="tickData">原始Tick数据</param>
        /// <param name="digits">价格小数点位数</param>
        /// <returns>股票行情Tick数据</returns>
        private ContractTickData ConvertToTickData(SecurityTickData tickData, int digits = 3)
        {
            // Prices are scaled-by-10000 integers rounded to digits, while volume and turnover are
            // copied as raw 64-bit values without scaling. Status, trade count, IOPV and the other
            // extra struct fields are not carried over.
            ContractTickData arg = new ContractTickData()
            {
                InstrumentID = tickData.sSymbol,
                Time = tickData.nTime,
                PreClosePrice = GetDecimal(tickData.uPreClose,digits),
                OpenPrice = GetDecimal(tickData.uOpen, digits),
                HighPrice = GetDecimal(tickData.uHigh, digits),
                LowPrice = GetDecimal(tickData.uLow, digits),
                LastPrice = GetDecimal(tickData.uMatch, digits),
                HighLimitedPrice = GetDecimal(tickData.uHighLimited, digits),
                LowLimitedPrice = GetDecimal(tickData.uLowLimited, digits),
                TotalVolume = tickData.iVolume,
                TotalAmount = tickData.iTurnover,
                TradingPhraseCode = tickData.sTradingPhraseCode,
                BuyList = new List<TickPriceInfo>(),
                SellList=new List<TickPriceInfo>()
            };

            // The loop runs over the bid price array's length and indexes the other three arrays
            // with the same i. All four share SizeConst 10, so each has 10 entries after
            // marshalling.
            for (int i = 0; i < tickData.uBidPrice.Length; i++)
            {
                // Index starts at 1, so level 1 is the first entry of each array. Bids fill
                // BuyList and asks fill SellList, which keeps the two lists the same length.
                TickPriceInfo buyPriceInfo = new TickPriceInfo() { Index = i + 1, Price = GetDecimal(tickData.uBidPrice[i], digits), Volume = tickData.uBidVol[i] };
                TickPriceInfo sellPriceInfo = new TickPriceInfo() { Index = i + 1, Price = GetDecimal(tickData.uAskPrice[i], digits), Volume = tickData.uAskVol[i] };
                // Both lists were created in the initializer above, so Add here cannot hit a null
                // list.
                arg.BuyList.Add(buyPriceInfo);
                arg.SellList.Add(sellPriceInfo);
            }
            return arg;
        }

        /// <summary>
        /// 转换为行情Tick数据
        /// </summary>
        /// <param name="tickData">原始Tick数据</param>
        /// <param name="digits">价格小数点位数</param>
        /// <returns>指数行情Tick数据</returns>
        private ContractTickData ConvertToTickData(IndexTickData tickData, int digits = 2)
        {
            // Index records have no quote levels, limit prices or trading phase. BuyList,
            // SellList, the limit prices and TradingPhraseCode are therefore not assigned here and
            // keep whatever defaults ContractTickData gives them.
            ContractTickData arg = new ContractTickData()
            {
                InstrumentID = tickData.sSymbol,
                Time = tickData.nTime,
                PreClosePrice = GetDecimal(tickData.nPreCloseIndex, digits),
                OpenPrice = GetDecimal(tickData.nOpenIndex, digits),
                HighPrice = GetDecimal(tickData.nHighIndex, digits),
                LowPrice = GetDecimal(tickData.nLowIndex, digits),
                LastPrice = GetDecimal(tickData.nLastIndex, digits),
                TotalVolume = tickData.iTotalVolume,
                TotalAmount = tickData.iTurnover
            };
            return arg;
        }

        /// <summary>
        /// 转换为行情Tick数据
        /// </summary>
        /// <param name="tickData">原始Tick数据</param>
        /// <param name="digits">价格小数点位数</param>
        /// <returns>期货行情Tick数据</returns>
        private ContractTickData ConvertToTickData(FuturesTickData tickData, int digits = 3)
        {
            // Besides the fields shared with stocks, futures also fill close, settlement and
            // previous settlement prices. Open interest and the delta fields in the struct are not
            // carried over, and neither is a trading phase.
            ContractTickData arg = new ContractTickData()
            {
                InstrumentID = tickData.sSymbol,
                Time = tickData.nTime,
                PreClosePrice = GetDecimal(tickData.uPreClose, digits),
                OpenPrice = GetDecimal(tickData.uOpen, digits),
                HighPrice = GetDecimal(tickData.uHigh, digits),
                LowPrice = GetDecimal(tickData.uLow, digits),
                LastPrice = GetDecimal(tickData.uMatch, digits),
                HighLimitedPrice = GetDecimal(tickData.uHighLimited, digits),
                LowLimitedPrice = GetDecimal(tickData.uLowLimited, digits),
                ClosePrice=GetDecimal(tickData.uClose, digits),
                PreSettlePrice=GetDecimal(tickData.uPreSettlePrice, digits),
                SettlePrice=GetDecimal(tickData.uSettlePrice,digits),
                TotalVolume = tickData.iVolume,
                TotalAmount = tickData.iTurnover,
                BuyList = new List<TickPriceInfo>(),
                SellList = new List<TickPriceInfo>()
            };

            // This uses the same bid/ask pairing as the stock conversion but over 5 levels, the
            // SizeConst of the futures arrays.
            for (int i = 0; i < tickData.uBidPrice.Length; i++)
            {
                TickPriceInfo buyPriceInfo = new TickPriceInfo() { Index = i + 1, Price = GetDecimal(tickData.uBidPrice[i], digits), Volume = tickData.uBidVol[i] };
                TickPriceInfo sellPriceInfo = new TickPriceInfo() { Index = i + 1, Price = GetDecimal(tickData.uAskPrice[i], digits), Volume = tickData.uAskVol[i] };
                arg.BuyList.Add(buyPriceInfo);
                arg.SellList.Add(sellPriceInfo);
            }
            return arg;
        }

        /// <summary>
        /// 转换为行情Tick数据
        /// </summary>
        /// <param name="tickData">原始Tick数据</param>
        /// <param name="digits">价格小数点位数</param>
        /// <returns>期权行情Tick数据</returns>
        private ContractTickData ConvertToTickData(OptionsTickData tickData, int digits = 3)
        {
            // Time comes from nDataTimestamp. PreClosePrice and PreSettlePrice are both read from
            // iPreSettlPrice, and all prices pass through the long overload of GetDecimal.
            ContractTickData arg = new ContractTickData()
            {
                InstrumentID = tickData.sSymbol,
                Time = tickData.nDataTimestamp,
                PreClosePrice = GetDecimal(tickData.iPreSettlPrice, digits),
                OpenPrice = GetDecimal(tickData.iOpenPx, digits),
                HighPrice = GetDecimal(tickData.iHighPx, digits),
                LowPrice = GetDecimal(tickData.iLowPx, digits),
                LastPrice = GetDecimal(tickData.iLastPx, digits),
                PreSettlePrice = GetDecimal(tickData.iPreSettlPrice, digits),
                SettlePrice = GetDecimal(tickData.iSettlPrice, digits),
                TotalVolume = tickData.iTotalVolumeTrade,
                TotalAmount = tickData.iTotalValueTrade,
                TradingPhraseCode = tickData.sTradingPhaseCode,
                BuyList = new List<TickPriceInfo>(),
                SellList = new List<TickPriceInfo>()
            };

            // Options quotes are 5 levels of 64-bit prices and sizes. The loop length comes from
            // iBidPx, and the same index is used on all four arrays.
            for (int i = 0; i < tickData.iBidPx.Length; i++)
            {
                // The sizes are copied from long values unchanged. Only the prices are scaled and
                // rounded.
                TickPriceInfo buyPriceInfo = new TickPriceInfo() { Index = i + 1, Price = GetDecimal(tickData.iBidPx[i], digits), Volume = tickData.iBidSize[i] };
                TickPriceInfo sellPriceInfo = new TickPriceInfo() { Index = i + 1, Price = GetDecimal(tickData.iOfferPx[i], digits), Volume = tickData.iOfferSize[i] };
                arg.BuyList.Add(buyPriceInfo);
                arg.SellList.Add(sellPriceInfo);
            }
            return arg;
        }

        /// <summary>
        /// 转换K线数据
        /// </summary>
        /// <param name="kdata">K线数据</param>
        /// <param name="digits">价格小数点位数</param>
        private StockKData ConvertToKdata(SecurityKdata kdata, int digits = 3)
        {
            // Date and time are combined by DateTimeUtils.GetDateTime from the record's day and
            // time integers. The four prices are scaled and rounded like tick prices, while volume
            // and value are copied unscaled.
            return new StockKData()
            {
                StockCode = kdata.sSymbol,
                Time = DateTimeUtils.GetDateTime(kdata.uDay, kdata.nTime, 6),
                NOpen = GetDecimal(kdata.nValOpen, digits),
                NHigh = GetDecimal(kdata.nValHigh, digits),
                NLow = GetDecimal(kdata.nValLow, digits),
                NClose = GetDecimal(kdata.nValClose, digits),
                IVolume = kdata.i64Volume,
                IValTotal = kdata.i64ValTotal
            };
        }

        /// <summary>
        /// 获取字符串代码列表
        /// </summary>
        /// <param name="stocks">标的编码列表</param>
        /// <param name="split">分隔符</param>
        private string GetCodeList(IEnumerable<StockInfoItem> stocks, string split = ",")
        {
            // The list is built by string concatenation, with the separator placed before every
            // item except the first. For example, two items give SSE.600030,SZE.000001, and an
            // empty sequence gives an empty string that is still sent to the library.
            string list = string.Empty;
            foreach (var item in stocks)
            {
                // Once the first item is added, list is never empty, because each entry contains
                // at least the dot. This test therefore only skips the separator on the first
                // pass.
                if (!string.IsNullOrEmpty(list))
                {
                    list += split;
                }
                // Market and StockCode are joined with a dot with no trimming or validation. A
                // null stocks sequence makes the foreach throw, which the calling query catches
                // and logs.
                list += item.Market + "." + item.StockCode;
            }
            return list;
        }

        /// <summary>
        /// 获取数据小数点位数
        /// </summary>
        /// <param name="stocks">股票集合</param>
        /// <param name="code">代码</param>
        /// <param name="num">默认值</param>
        private int GetDigits(IEnumerable<StockInfoItem> stocks, string code, int num)
        {
            // The result starts from the caller's default and is replaced only by a positive
            // PriceDigits from a stock whose StockCode equals the record's symbol exactly.
            int digits = num;
            // Matching uses StockCode alone, not Market. The same code listed under two markets
            // therefore resolves to whichever entry comes first in stocks.
            var query = from p in stocks where p.StockCode == code select p;
            // With no match the default is kept. For example, a symbol absent from stocks gets 3
            // in the stock branches and 2 in the index branches.
            if (query.Count() > 0)
            {
                int result = query.FirstOrDefault().PriceDigits;
                // Zero or negative PriceDigits counts as unset. PriceDigits 0 still yields the
                // default, while PriceDigits 2 replaces a default of 3.
                if (result > 0)
                {
                    digits = result;
                }
            }
            return digits;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="num">原始数值（放大10000倍）</param>
        /// <param name="digits">小数点位数</param>
        private decimal GetDecimal(int num, int digits)
        {
            // Multiplying by 0.0001m undoes the 10000 scaling in decimal arithmetic, then rounds
            // with midpoints away from zero. For example, 123456 becomes 12.3456 and rounds to
            // 12.346 with 3 digits, while 125 becomes 0.0125 and rounds to 0.013, not 0.012.
            return Math.Round(0.0001m * num, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// This is the same conversion for unsigned prices. Every uint value is represented exactly
        /// in decimal, so the scaling itself loses nothing.
        /// </summary>
        private decimal GetDecimal(uint num, int digits)
        {
            return Math.Round(0.0001m * num, digits, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// This is the same conversion for 64-bit option prices. A long times 0.0001m still fits
        /// decimal's precision, so rounding is the only loss. A digits value above 28 makes
        /// Math.Round throw, which the calling query's catch logs.
        /// </summary>
        private decimal GetDecimal(long num, int digits)
        {
            return Math.Round(0.0001m * num, digits, MidpointRounding.AwayFromZero);
        }
#endregion

#region 结构体
        /// <summary>
        /// 股票Tick数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SecurityTickData
        {
            /// <summary>
            /// 股票代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string sSymbol;
            /// <summary>
            /// 时间
            /// </summary>
            public int nTime;
            /// <summary>
            /// 状态
            /// </summary>
            public int nStatus;
            /// <summary>
            /// 昨日收盘价
            /// </summary>
            public uint uPreClose;
            /// <summary>
            /// 今日开盘价
            /// </summary>
            public uint uOpen;
            /// <summary>
            /// 最高价
            /// </summary>
            public uint uHigh;
            /// <summary>
            /// 最低价
            /// </summary>
            public uint uLow;
            /// <summary>
            /// 最新价
            /// </summary>
            public uint uMatch;
            /// <summary>
            /// 委卖价
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public uint[] uAskPrice;
            /// <summary>
            /// 委卖量
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public uint[] uAskVol;
            /// <summary>
            /// 委买价
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public uint[] uBidPrice;
            /// <summary>
            /// 委买量
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public uint[] uBidVol;
            /// <summary>
            /// 成交笔数
            /// </summary>
            public uint uNumTrades;
            /// <summary>
            /// 成交总量
            /// </summary>
            public long iVolume;
            /// <summary>
            /// 成交总金额
            /// </summary>
            public long iTurnover;
            /// <summary>
            /// 委买总量
            /// </summary>
            public long iTotalBidVol;
            /// <summary>
            /// 委卖总量
            /// </summary>
            public long iTotalAskVol;
            /// <summary>
            /// 加权平均委买价
            /// </summary>
            public uint uWeightedAvgBidPrice;
            /// <summary>
            /// 加权平均委卖价
            /// </summary>
            public uint uWeightedAvgAskPrice;
            /// <summary>
            /// ETF净值
            /// </summary>
            public int nIOPV;
            /// <summary>
            /// 债券的理论到期收益率
            /// 基金的T+1日预估IOPV
            /// 可转债理论价值
            /// 仅识别10000为无效值，否则均有效，可能为负值
            /// </summary>
            public int nYieldToMaturity;
            /// <summary>
            /// 涨停价
            /// </summary>
            public uint uHighLimited;
            /// <summary>
            /// 跌停价
            /// </summary>
            public uint uLowLimited;
            /// <summary>
            /// 市场前缀
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string sPrefix;
            /// <summary>
            /// 市盈率1
            /// </summary>
            public int nSyl1;
            /// <summary>
            /// 市盈率2
            /// </summary>
            public int nSyl2;
            /// <summary>
            /// 升跌2（对比上一笔）
            /// </summary>
            public int nSD2;
            /// <summary>
            /// 交易阶段代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string sTradingPhraseCode;
            /// <summary>
            /// 预估IOPV（仅部分基金使用）
            /// </summary>
            public int nPreIOPV;
        }

        /// <summary>
        /// 股票K线数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SecurityKdata
        {
            /// <summary>
            /// 股票代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string sSymbol;
            /// <summary>
            /// 日期
            /// </summary>
            public int uDay;
            /// <summary>
            /// 时间
            /// </summary>
            public int nTime;
            /// <summary>
            /// 开盘价
            /// </summary>
            public int nValOpen;
            /// <summary>
            /// 最高价
            /// </summary>
            public int nValHigh;
            /// <summary>
            /// 最低价
            /// </summary>
            public int nValLow;
            /// <summary>
            /// 收盘价
            /// </summary>
            public int nValClose;
            /// <summary>
            /// 成交量
            /// </summary>
            public long i64Volume;
            /// <summary>
            /// 成交额
            /// </summary>
            public long i64ValTotal;
        }
      
        /// <summary>
        /// 指数Tick数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct IndexTickData
        {
            /// <summary>
            /// 指数代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string sSymbol;
            /// <summary>
            /// 时间
            /// </summary>
            public int nTime;
            /// <summary>
            /// 开盘指数
            /// </summary>
            public int nOpenIndex;
            /// <summary>
            /// 最高指数
            /// </summary>
            public int nHighIndex;
            /// <summary>
            /// 最低价
            /// </summary>
            public int nLowIndex;
            /// <summary>
            /// 最新价
            /// </summary>
            public int nLastIndex;
            /// <summary>
            /// 成交总量
            /// </summary>
            public long iTotalVolume;
            /// <summary>
            /// 成交总金额
            /// </summary>
            public long iTurnover;
            /// <summary>
            /// 昨日收盘价
            /// </summary>
            public int nPreCloseIndex;
        }

        /// <summary>
        /// 期货Tick数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FuturesTickData
        {
            /// <summary>
            /// 期货代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string sSymbol;
            /// <summary>
            /// 时间
            /// </summary>
            public int nTime;
            /// <summary>
            /// 状态
            /// </summary>
            public int nStatus;
            /// <summary>
            /// 昨持仓量
            /// </summary>
            public long iPreOpenInterest;
            /// <summary>
            /// 昨日收盘价
            /// </summary>
            public uint uPreClose;
            /// <summary>
            /// 昨日结算
            /// </summary>
            public uint uPreSettlePrice;
            /// <summary>
            /// 今日开盘价
            /// </summary>
            public uint uOpen;
            /// <summary>
            /// 最高价
            /// </summary>
            public uint uHigh;
            /// <summary>
            /// 最低价
            /// </summary>
            public uint uLow;
            /// <summary>
            /// 最新价
            /// </summary>
            public uint uMatch;
            /// <summary>
            /// 成交总量
            /// </summary>
            public long iVolume;
            /// <summary>
            /// 成交总金额
            /// </summary>
            public long iTurnover;
            /// <summary>
            /// 总持仓
            /// </summary>
            public long iOpenInterest;
            /// <summary>
            /// 今日收盘价
            /// </summary>
            public uint uClose;
            /// <summary>
            /// 今日结算
            /// </summary>
            public uint uSettlePrice;
            /// <summary>
            /// 涨停板价
            /// </summary>
            public uint uHighLimited;
            /// <summary>
            /// 跌停板价
            /// </summary>
            public uint uLowLimited;
            /// <summary>
            /// 昨虚实度
            /// </summary>
            public int nPreDelta;
            /// <summary>
            /// 今虚实度
            /// </summary>
            public int nCurrDelta;
            /// <summary>
            /// 卖价1-5
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public uint[] uAskPrice;
            /// <summary>
            /// 卖量1-5
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public uint[] uAskVol;
            /// <summary>
            /// 买价1-5
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public uint[] uBidPrice;
            /// <summary>
            /// 买量1-5
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public uint[] uBidVol;
        }

        /// <summary>
        /// 期权Tick数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct OptionsTickData
        {
            /// <summary>
            /// 期权代码
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string sSymbol;
            /// <summary>
            /// 时间
            /// </summary>
            public int nDataTimestamp;
            /// <summary>
            /// 昨结算价
            /// </summary>
            public long iPreSettlPrice;
            /// <summary>
            /// 结算价
            /// </summary>
            public long iSettlPrice;

            /// <summary>
            /// 开盘价
            /// </summary>
            public long iOpenPx;
            /// <summary>
            /// 最高价
            /// </summary>
            public long iHighPx;
            /// <summary>
            /// 最低价
            /// </summary>
            public long iLowPx;
            /// <summary>
            /// 最新价
            /// </summary>
            public long iLastPx;
            /// <summary>
            /// 合约显示的集合竞价价格
            /// </summary>
            public long iAuctionPrice;
            /// <summary>
            /// 合约显示的集合竞价可成交量
            /// </summary>
            public long iAuctionQty;

            /// <summary>
            /// 当前合约总权利仓（期权没有用）
            /// </summary>
            public long iTotalLongPosition;
            /// <summary>
            /// 买量
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public long[] iBidSize;
            /// <summary>
            /// 买价
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public long[] iBidPx;
            /// <summary>
            /// 卖量
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public long[] iOfferSize;
            /// <summary>
            /// 卖价
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public long[] iOfferPx;
            /// <summary>
            /// 成交数量
            /// </summary>
            public long iTotalVolumeTrade;
            /// <summary>
            /// 成交金额
            /// </summary>
            public long iTotalValueTrade;
            /// <summary>
            /// 交易阶段代码（小端）
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string sTradingPhaseCode;
            /// <summary>
            /// 纯时间戳，TransactTime只有这个域的一半( DWORD除以2) （小端）用hhmmssmmm格式表示当前时间，例如14:30:30:000会被表示成143030000
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string sTransactTimeOnly;
        }
#endregion

#region 委托函数
        /// <summary> 
        /// 委托-连接行情服务
        /// </summary> 
        /// <param name="ip">ip</param>
        /// <param name="port">端口</param>
        /// <param name="user">用户名</param>
        /// <param name="pass">密码</param>
        /// <returns>会话句柄</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int DelegateConnect(string ip, int port, string user, string pass);

        /// <summary>
        /// 委托-断开行情服务
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void DelegateClose();

        /// <summary>
        /// 委托-获取指定时间段的股票、指数、期货、期权历史Tick数据
        /// </summary>
        /// <param name="list">代码集合,用类型前缀+点+代码的格式表示，如:SSE.600030，SZE.000001。多个代码以逗号分割，范围：[1,100] </param>
        /// <param name="beginTime">起始时间，格式为HH:mm:ss</param>
        /// <param name="endTime">结束时间，格式为HH:mm:ss</param>
        /// <param name="pTick">tick集合地址</param>
        /// <param name="count">返回的Tick数量</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int DelegateGetTicks(string list, string beginTime, string endTime, out IntPtr pTick, out int count);

        /// <summary>
        /// 委托-获取当日当前时刻最新的N笔股票、指数、期货、期权Tick数据
        /// </summary>
        /// <param name="list">代码集合,用类型前缀+点+代码的格式表示，如:SSE.600030，SZE.000001。多个代码以逗号分割，范围：[1,100] </param>
        /// <param name="n">N：需要返代码最近的N笔Tick数据，范围：[1,100]</param>
        /// <param name="pTick">tick集合地址</param>
        /// <param name="count">返回的Tick数量</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int DelegateGetLastNTicks(string list, int n, out IntPtr pTick, out int count);

        /// <summary>
        /// 委托-获取指定时间段的股票历史K线数据
        /// </summary>
        /// <param name="list">股票代码集合,用：市场+点+代码的格式表示，多个用逗号分隔。范围：[1,100]，如："SZE.000001"</param>
        ///<param name="beginDate">起始日期，格式为YYYY-MM-DD HH:mm:ss</param>
        /// <param name="endDate">结束日期，格式为YYYY-MM-DD HH:mm:ss</param>
        /// <param name="frequency">频率，取值:1m,5m,30m,day</param>
        /// <param name="fq">复权模式，取值: NR 不复权    BF 后复权    FR 前复权</param>
        /// <param name="pKdata">数据集K线数据集的地址</param>
        /// <param name="count">返回K线数据集的长度</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int DelegateGetSecurityKdata(string list, string beginDate, string endDate, string frequency, string fq, out IntPtr pKdata, out int count);

        /// <summary>
        /// 委托-获取当日当前时刻最新的N笔股票K线数据
        /// </summary>
        /// <param name="list">股票代码集合,用：市场+点+代码的格式表示，多个用逗号分隔。范围：[1,100]，如："SZE.000001"</param>
        /// <param name="n">要查询的数据笔数，范围：[1,5000]</param>
        /// <param name="pKdata">数据集K线数据集的地址</param>
        /// <param name="count">返回K线数据集的长度</param>
        /// <param name="frequency">频率，取值:1m,5m,30m,day</param>
        /// <param name="fq">复权模式，取值: NR 不复权    BF 后复权    FR 前复权</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int DelegateGetLastSecurityNKdata(string list, int n, out IntPtr pKdata, out int count, string frequency, string fq);

        /// <summary>
        /// 委托-获取指定时刻前后N笔股票K线数据
        /// </summary>
        /// <param name="list">股票代码集合,用：市场+点+代码的格式表示，多个用逗号分隔。范围：[1,100]，如："SZE.000001"</param>
        /// <param name="nums">单边数据笔数。范围：[1,5000]，如设置为10，则返回时刻前的10笔和时刻后10笔K线数据</param> 
        ///  <param name="bytime">指定的时刻，如果为1分钟或5、30分钟，则格式为YYYY-MM-DD HH:mm:ss；如果为日则该参数格式为：YYYY-MM-DD， </param>
        /// <param name="frequency">频率，取值为: 1m,5m,30m,day</param>
        /// <param name="fq">复权模式，取值: NR 不复权    BF 后复权    FR 前复权</param>
        /// <param name="pKdata">数据集K线数据集的地址</param>
        /// <param name="count">返回K线数据集的长度</param>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private unsafe delegate int DelegateGetSecurityNKdataByTime(string list, string nums, string bytime, string frequency, string fq, out IntPtr pKdata, out int count);
#endregion
    }
}
