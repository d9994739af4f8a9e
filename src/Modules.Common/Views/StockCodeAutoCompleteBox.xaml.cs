/*
 * ComboBox listing securities from a static code table shared by every instance. The first
 * construction fills the table from the market API's SH and SZ code tables, and later
 * constructions reload it while it is still empty. Each entry records the market, its market id,
 * the code and the name.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Quant.Common.Models;
using Quant.Services;
using Quant.UnifiedApi;

namespace Quant.Modules.Common.Views
{
    /// <summary>
    /// 证券代码输入框：从行情代码表选取证券（StockInfoItem），输入代码时自动匹配
    /// </summary>
    public partial class StockCodeAutoCompleteBox : ComboBox
    {
        #region Fields
        /// <summary>
        /// Reloading replaces the field with a new list, so instances built earlier keep the list
        /// they were given.
        /// </summary>
        private static List<StockInfoItem> _codeTable;
        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数：代码表为空时（行情未连接）下次再读
        /// </summary>
        public StockCodeAutoCompleteBox()
        {
            InitializeComponent();
            if (_codeTable == null || _codeTable.Count == 0) _codeTable = GetCodeTable();
            ItemsSource = _codeTable;
        }
        #endregion

        #region Methods
        /// <summary>
        /// 从进程的行情接口读沪深代码表
        /// </summary>
        private static List<StockInfoItem> GetCodeTable()
        {
            var list = new List<StockInfoItem>();
            foreach (string market in new[] { "SH", "SZ" })
            {
                var pos = new SipMarketApi.tPOSMAP();
                var code = new SipMarketApi.Security_Code();
                // The pos cursor and the code record are passed by ref to GetCodeTableFirst and
                // then GetCodeTableNext, and the loop stops at the first false.
                for (bool ok = MarketManager.ApiService.GetCodeTableFirst(market, ref pos, ref code); ok; ok = MarketManager.ApiService.GetCodeTableNext(market, ref pos, ref code))
                    list.Add(new StockInfoItem { Market = market, MarketID = MarketManager.GetIDByMarket(market), StockCode = code.sCode, StockName = code.sName });
            }
            return list;
        }
        #endregion
    }
}
