/*
 * Describes the trading rules in StockHelper and the selectable sources that the order dialogs
 * bind to. It covers when algorithmic orders may be placed and which trade types an account gets.
 * It also covers which item a stored value selects and how a dynamic order status maps to a label
 * and to button and end flags. Finally it covers which quote field GetStockPrice picks for a price
 * type code.
 */
using System;
using System.Linq;
using Quant.Common.Models;
using Quant.Framework;
using Xunit;

namespace Quant.Common.Tests
{
    public class StockHelperTests
    {
        [Fact]
        public void AlgorithmicOrdersOnlyInWeekdayContinuousSessions()
        {
            // The weekday is fixed and only the time varies, so each assertion probes a session
            // edge. The morning opens at 9:30:00 inclusive and is closed again at 11:30:00. The
            // afternoon runs from 13:00:00 up to but excluding 15:00:00.
            Func<int, int, int, bool> wednesday = (h, m, s) => StockHelper.AllowAlgorithmicOrder(new DateTime(2024, 1, 3, h, m, s));
            Assert.False(wednesday(9, 29, 59));
            Assert.True(wednesday(9, 30, 0));
            Assert.False(wednesday(11, 30, 0));
            Assert.True(wednesday(13, 0, 0));
            Assert.True(wednesday(14, 59, 59));
            Assert.False(wednesday(15, 0, 0));
            // A Saturday at 10:00 is refused even though the time lies inside a session.
            Assert.False(StockHelper.AllowAlgorithmicOrder(new DateTime(2024, 1, 6, 10, 0, 0)));
        }

        [Fact]
        public void TradeTypesOfferMarginTradingOnlyToCreditAccounts()
        {
            // A non-credit account gets only B0 and S0, and B0 is selected when the requested
            // value is empty.
            var plain = StockHelper.GetTradeTypeSource(null, "", false);
            Assert.Equal(new[] { "B0", "S0" }, plain.Items.Select(i => i.Value));
            Assert.Equal("B0", plain.SelectedValue);
            // A credit account adds B1 and S2, and the passed "S2" becomes the selection, shown
            // with the short-selling label.
            var credit = StockHelper.GetTradeTypeSource(null, "S2", true);
            Assert.Equal(new[] { "B0", "S0", "B1", "S2" }, credit.Items.Select(i => i.Value));
            Assert.Equal("融券卖出", credit.SelectedItem.Text);
        }

        [Fact]
        public void SourcesHoldTheValuesTheDialogsSelect()
        {
            Assert.Equal("10", StockHelper.GetRefreshModel().SelectedValue);
            Assert.Equal("不刷新", StockHelper.GetRefreshModel().Items.Single(i => i.Value == "0").Text);
            var price = StockHelper.GetPriceSourceWithHighLowLimit();
            // Negative codes index the ask levels and positive codes the bid levels, so -1 is ask
            // 1 and 5 is bid 5; 12 is the upper limit price.
            price.SelectedValue = "-1";
            Assert.Equal("卖一", price.SelectedItem.Text);
            price.SelectedValue = "5";
            Assert.Equal("买五", price.SelectedItem.Text);
            price.SelectedValue = "12";
            Assert.Equal("涨停价", price.SelectedItem.Text);
            Assert.Equal("0", StockHelper.GetPriceDynamicFloatSource().SelectedValue);
            Assert.Equal("3", StockHelper.GetWithdrawOrderTimeSource().SelectedValue);

            // 高级设置以保存的数值的 ToString() 选回下拉项
            var depth = StockHelper.GetPositionDepthSource();
            // Item values must equal the ToString output of the saved number: 3 gives "3" and 30m
            // gives "30".
            depth.SelectedValue = 3.ToString();
            Assert.Equal("3档", depth.SelectedItem.Text);
            var percent = StockHelper.GetPercentSource();
            Assert.Equal("0", percent.SelectedValue);
            percent.SelectedValue = 30m.ToString();
            Assert.Equal("30%", percent.SelectedItem.Text);
        }

        [Fact]
        public void ComboBoxRaisesSelectedIndexChangedOnlyOnChange()
        {
            var model = StockHelper.GetWithdrawOrderTimeSource();
            int raised = 0;
            model.SelectedIndexChanged += (s, e) => raised++;
            // Setting the value that is already selected raises no event.
            model.SelectedValue = "3";
            Assert.Equal(0, raised);
            model.SelectedValue = "10";
            Assert.Equal(1, raised);
            Assert.Equal("10秒", model.SelectedItem.Text);
            // A value with no matching item still counts as a change: the index drops to -1 and
            // SelectedValue reads null.
            model.SelectedValue = "7";
            Assert.Equal(2, raised);
            Assert.Equal(-1, model.SelectedIndex);
            Assert.Null(model.SelectedValue);
        }

        [Fact]
        public void DynamicStatusNamesTheStateAndTellsWhichOrdersRunOrAreOver()
        {
            Assert.Equal("已启动", StockHelper.GetDynamicStatus("1"));
            Assert.Equal("异常终止", StockHelper.GetDynamicStatus("4"));
            // Unknown codes come back unchanged, and null stays null.
            Assert.Equal("9", StockHelper.GetDynamicStatus("9"));
            Assert.Null(StockHelper.GetDynamicStatus(null));

            // IsButtonEnabled and IsEnd follow Status as it changes, so setting Status alone moves
            // the order between not started, running and ended.
            var order = new DynamicOrder { Status = "0" };
            Assert.False(order.IsButtonEnabled || order.IsEnd);
            order.Status = "1";
            Assert.True(order.IsButtonEnabled && !order.IsEnd);
            order.Status = "3";
            Assert.True(!order.IsButtonEnabled && order.IsEnd);
        }

        [Fact]
        public void StockPriceFollowsTheSelectedPriceType()
        {
            // Only two ask levels and one bid level are non-zero, so deeper levels read as 0.
            var data = new MarketRealData
            {
                NDealPrice = 10.5m, NHighLimit = 11.55m, NLowLimit = 9.45m,
                NAskPrice = new[] { 10.51m, 10.52m, 0, 0, 0 }, NBidPrice = new[] { 10.49m, 0, 0, 0, 0 }
            };
            Assert.Equal(10.5m, StockHelper.GetStockPrice(data, "0"));
            // "-2" picks ask 2 (10.52) and "1" picks bid 1 (10.49). "12" and "13" pick the upper
            // and lower limits. Null falls back to the deal price, like "0".
            Assert.Equal(10.52m, StockHelper.GetStockPrice(data, "-2"));
            Assert.Equal(10.49m, StockHelper.GetStockPrice(data, "1"));
            Assert.Equal(11.55m, StockHelper.GetStockPrice(data, "12"));
            Assert.Equal(9.45m, StockHelper.GetStockPrice(data, "13"));
            Assert.Equal(10.5m, StockHelper.GetStockPrice(data, null));
            // A code beyond the five levels, such as "-6", and missing quote data both give 0.
            Assert.Equal(0m, StockHelper.GetStockPrice(data, "-6"));
            Assert.Equal(0m, StockHelper.GetStockPrice(null, "0"));
        }
    }
}
