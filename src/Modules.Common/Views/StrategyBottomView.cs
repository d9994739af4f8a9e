using System.Windows.Controls;

namespace Quant.Modules.Common.Views
{
    /// <summary>
    /// 策略底部视图：显示策略编号与资金账号
    /// </summary>
    public class StrategyBottomView : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strategyNo">策略编号</param>
        /// <param name="flag">标志（此处的调用都传 false，未用）</param>
        /// <param name="fundID">资金账号</param>
        public StrategyBottomView(int strategyNo, bool flag, string fundID)
        {
            Content = new TextBlock { Text = string.Format("策略编号：{0}　资金账号：{1}", strategyNo, fundID) };
        }
    }
}
