/*
 * Wraps one SipMarketApi instance and keeps a reference count for each market, stock code and
 * service subscription. A subscribe request reaches the native API only when it is the first one
 * for its key, and an unsubscribe only when it is the last. SubscribeByCode and UnsubscribeByCode
 * go through GetSubscribeCount and GetUnsubscribeCount, which share _subscribeList, and the group
 * calls update the same counts. SubscribeStockList replays every stored entry without changing any
 * count. IsConnected follows the return codes of the connect calls, and most other members forward
 * straight to _api.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quant.Common;
using Quant.Common.Models;
using Quant.Core.Concurrent;

namespace Quant.UnifiedApi
{
    public class ApiService
    {
        /// <summary>
        /// The only native wrapper, created in the constructor; every public call below goes
        /// through it.
        /// </summary>
        private SipMarketApi _api;

        /// <summary>
        /// Holds one SubscribeInfo per distinct (Market, StockCode, ServiceID) triple, and Count is
        /// the number of outstanding subscribe requests for that key. Mode is not part of the key,
        /// so a later subscribe with another mode overwrites the stored one.
        /// </summary>
        private ConcurrentList<SubscribeInfo> _subscribeList = new ConcurrentList<SubscribeInfo>();
        /// <summary>
        /// Group calls join their codes with this into one string, e.g. {"600000","600036"} becomes
        /// "600000,600036".
        /// </summary>
        private string _separator = ",";

        public ApiService()
        {
            _api = new SipMarketApi();
        }

        /// <summary>
        /// Returns the count from before this request, then increments it, creating the entry at
        /// zero when the key is new. A return of 0 means this is the first subscriber. Example: the
        /// first call creates Count=1 and returns 0, and a second call returns 1 and leaves
        /// Count=2.
        /// </summary>
        private int GetSubscribeCount(string market, string stockCode, byte mode, int serviceID)
        {
            var count = 0;

            var info = _subscribeList.FirstOrDefault(p => p.Market == market && p.StockCode == stockCode && p.ServiceID == serviceID);

            if (info != null)
            {
                count = info.Count;
            }
            else
            {
                info = new SubscribeInfo { Market = market, StockCode = stockCode, ServiceID = serviceID };
                _subscribeList.Add(info);
            }

            info.Count = count + 1;
            info.Mode = mode;

            return count;
        }

        /// <summary>
        /// Decrements the count for the key and returns the value after decrementing, removing the
        /// entry once it reaches zero. Example: Count=2 returns 1 and keeps the entry, and Count=1
        /// returns 0 and removes it. An unknown key, or one already at zero, returns 0 with no
        /// change, so callers treat it as the last holder.
        /// </summary>
        private int GetUnsubscribeCount(string market, string stockCode, int serviceID)
        {
            var count = 0;

            var info = _subscribeList.FirstOrDefault(p => p.Market == market && p.StockCode == stockCode && p.ServiceID == serviceID);

            if (info != null)
            {
                count = info.Count;

                if (count > 0)
                {
                    info.Count = --count;

                    if (info.Count <= 0)
                    {
                        _subscribeList.Remove(info);
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Calls SubscribeByCode with isInit set for each tracked entry, so counts are neither read
        /// nor incremented. Each entry's service ID was stored after the remap, so it is passed as
        /// is.
        /// </summary>
        public void SubscribeStockList()
        {
            foreach (var info in _subscribeList)
            {
                SubscribeByCode(info.Market, info.StockCode, info.Mode, info.ServiceID, true);
            }
        }

        /// <summary>
        /// The abstract-ID calls forward directly and never touch the counts in _subscribeList.
        /// </summary>
        public int SubscribeByAbstractID(uint id, byte mode, uint pos)
        {
            return _api.SubscribeByAbstractID(id, mode, pos);
        }

        public int UnSubscribeByAbstractID(uint id)
        {
            return _api.UnsubscribeByAbstractID(id);
        }

        public int SubscribeByAbstractIDS(uint[] ids, byte[] modes, uint[] poss, byte[] errorCodes, int size)
        {
            return _api.SubscribeByAbstractIDS(ids, modes, poss, errorCodes, size);
        }

        public int UnSubscribeByAbstractIDS(uint[] ids, int size)
        {
            return _api.UnsubscribeByAbstractIDS(ids, size);
        }

        /// <summary>
        /// Remaps the generic stock service ID to a market-specific one: "SH" becomes
        /// ID_SH_FASTDATA and any other market string becomes ID_SZ_MARKETDATA. UnsubscribeByCode
        /// applies the same remap, so both build the same key. Returns 0 without calling the native
        /// API when an earlier request already holds the key.
        /// </summary>
        public int SubscribeByCode(string market, string stockCode, byte mode, int serviceID, bool isInit = false)
        {
            if (serviceID == SipMarketApi.ID_STOCK_MARKETDATA)
            {
                serviceID = (market == "SH" ? SipMarketApi.ID_SH_FASTDATA : SipMarketApi.ID_SZ_MARKETDATA);
            }

            // With isInit the count step is skipped and taken as 0, so the native subscribe always
            // runs.
            var count = isInit ? 0 : GetSubscribeCount(market, stockCode, mode, serviceID);

            if (count > 0)
            {
                return 0;
            }

            return _api.SubscribeByCode(market, stockCode, mode, serviceID);
        }

        /// <summary>
        /// Uses the same remap as SubscribeByCode. The native unsubscribe runs only when the count
        /// drops to zero or the key was untracked; while other holders remain, it returns 0.
        /// </summary>
        public int UnsubscribeByCode(string market, string stockCode, int serviceID)
        {
            if (serviceID == SipMarketApi.ID_STOCK_MARKETDATA)
            {
                serviceID = (market == "SH" ? SipMarketApi.ID_SH_FASTDATA : SipMarketApi.ID_SZ_MARKETDATA);
            }

            var count = GetUnsubscribeCount(market, stockCode, serviceID);

            if (count > 0)
            {
                return 0;
            }

            return _api.UnsubscribeByCode(market, stockCode, serviceID);
        }

        /// <summary>
        /// Market-wide calls forward directly, with no service ID remap and no reference counting.
        /// </summary>
        public int SubscribeByMarket(string market, byte mode, int serviceID)
        {
            return _api.SubscribeByMarket(market, mode, serviceID);
        }

        public int UnsubscribeByMarket(string market, int serviceID)
        {
            return _api.UnsubscribeByMarket(market, serviceID);
        }

        /// <summary>
        /// Increments the count of every code, but unlike SubscribeByCode it sends the whole joined
        /// list to the native API even when codes were already held.
        /// </summary>
        public int SubscribeByGroup(string market, string[] codes, byte mode, int serviceID)
        {
            if (serviceID == SipMarketApi.ID_STOCK_MARKETDATA)
            {
                serviceID = (market == "SH" ? SipMarketApi.ID_SH_FASTDATA : SipMarketApi.ID_SZ_MARKETDATA);
            }

            for (int i = 0; i < codes.Length; i++)
            {
                GetSubscribeCount(market, codes[i], mode, serviceID);
            }

            return _api.SubscribeByGroup(market, string.Join(_separator, codes), mode, serviceID);
        }

        public int UnsubscribeByGroup(string market, string[] codes, int serviceID)
        {
            if (serviceID == SipMarketApi.ID_STOCK_MARKETDATA)
            {
                serviceID = (market == "SH" ? SipMarketApi.ID_SH_FASTDATA : SipMarketApi.ID_SZ_MARKETDATA);
            }

            // Collects only the codes whose count reached zero or that were untracked; codes still
            // held by other requests stay subscribed natively.
            var unusedCodes = new List<string>();

            for (int i = 0; i < codes.Length; i++)
            {
                if (GetUnsubscribeCount(market, codes[i], serviceID) <= 0)
                {
                    unusedCodes.Add(codes[i]);
                }
            }

            // When every code is still held elsewhere, nothing is sent and 0 is returned.
            if (unusedCodes.Count == 0)
            {
                return 0;
            }

            return _api.UnsubscribeByGroup(market, string.Join(_separator, unusedCodes), serviceID);
        }

        /// <summary>
        /// Clears every tracked count before the native call, so later per-code subscribes count
        /// again from zero.
        /// </summary>
        public int UnsubscribeAll()
        {
            _subscribeList.Clear();

            return _api.UnsubscribeAll();
        }

        /// <summary>
        /// Written by Disconnect and the two connect methods, and never read elsewhere in this
        /// class.
        /// </summary>
        public bool IsConnected
        {
            get;
            set;
        }

        public void Disconnect()
        {
            IsConnected = false;

            _api.Disconnect();
        }

        /// <summary>
        /// Turns the native integer result into a bool: any nonzero value gives true.
        /// </summary>
        public bool Create(string slibpath, SipMarketApi.ONRECEIVEDATA funData, IntPtr pParamData, SipMarketApi.ONERRORMSG funError, IntPtr pParamMsg, bool bSnapshot, bool bAutoReRss)
        {
            return _api.Create(slibpath, funData, pParamData, funError, pParamMsg, bSnapshot, bAutoReRss) != 0;
        }

        /// <summary>
        /// ProxyType reaches the native call as its underlying integer value.
        /// </summary>
        public int SetProxyServer(ProxyType type, string host, int port, string user, string password)
        {
            return _api.SetProxyServer((int)type, host, port, user, password);
        }

        /// <summary>
        /// IsConnected becomes true only when the native connect returns 0; any other code sets it
        /// false.
        /// </summary>
        public int ConnectByStatic(string serverIP, int serverPort, string username, string password, string infoIP, int infoPort, int loginMode, int timeout)
        {
            var h = _api.ConnectByStatic(serverIP, serverPort, username, password, infoIP, infoPort, loginMode, timeout);

            IsConnected = (h == 0);

            return h;
        }

        /// <summary>
        /// Follows the same rule as ConnectByStatic: a return of 0 sets IsConnected to true.
        /// </summary>
        public int ConnectByDynamic(string ip, int port, int ipType, int wanType, string username, string password, int loginMode, int timeout)
        {
            var h = _api.ConnectByDynamic(ip, port, ipType, wanType, username, password, loginMode, timeout);

            IsConnected = (h == 0);

            return h;
        }

        /// <summary>
        /// The caller supplies and owns the unmanaged buffer pointer, which is passed on unchanged;
        /// the same holds for the other data getters below.
        /// </summary>
        public int GetStockMarketData(string market, string stockCode, IntPtr marketData)
        {
            return _api.GetStockMarketL1Data(market, stockCode, marketData);
        }

        public int ReqStockMarketData(string market, string stockCode, IntPtr marketData)
        {
            return _api.ReqStockMarketL1Data(market, stockCode, marketData);
        }

        public int GetIndexMarketData(string market, string stockCode, IntPtr indexData)
        {
            return _api.GetIndexMarketData(market, stockCode, indexData);
        }

        public int ReqIndexMarketData(string market, string stockCode, IntPtr indexData)
        {
            return _api.ReqIndexMarketData(market, stockCode, indexData);
        }

        public int GetFuturesMarketData(string market, string stockCode, IntPtr marketData)
        {
            return _api.GetFuturesMarketData(market, stockCode, marketData);
        }

        public int ReqFuturesMarketData(string market, string stockCode, IntPtr marketData)
        {
            return _api.ReqFuturesMarketData(market, stockCode, marketData);
        }

        public int GenerateAbstract(string market, string stockCode, int serviceID, ref uint uid)
        {
            return _api.GenerateAbstract(market, stockCode, serviceID, ref uid);
        }

        public int ReqDataByAbstractID(IntPtr pt, int size)
        {
            return _api.ReqDataByAbstractID(pt, size);
        }

        public int ReqHistoryData(string market, string stockCode, int serviceID, uint pos, IntPtr pt, int size, ref int receivedSize)
        {
            return _api.ReqHistoryData(market, stockCode, serviceID, pos, pt, size, ref receivedSize);
        }

        /// <summary>
        /// pos and pCode are passed by reference, so values the native call writes come back to the
        /// caller; GetCodeTableNext takes them the same way.
        /// </summary>
        public bool GetCodeTableFirst(string market, ref SipMarketApi.tPOSMAP pos, ref SipMarketApi.Security_Code pCode)
        {
            return _api.GetCodeTableFirst(market, ref pos, ref pCode);
        }

        public bool GetCodeTableNext(string market, ref SipMarketApi.tPOSMAP pos, ref SipMarketApi.Security_Code pCode)
        {
            return _api.GetCodeTableNext(market, ref pos, ref pCode);
        }

        /// <summary>
        /// custID is sent as its decimal string form.
        /// </summary>
        public int AddUserSignal(uint serviceID, int custID, string password)
        {
            return _api.AddTdaUser(serviceID, custID.ToString(), password);
        }

        public int DeleteUserSignal(int custID)
        {
            // custID is cast to uint, so a negative value wraps, e.g. -1 becomes 4294967295.
            return _api.DelTdaUser(1, (uint)custID);
        }
    }
}
