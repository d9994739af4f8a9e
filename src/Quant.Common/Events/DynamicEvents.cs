using Microsoft.Practices.Prism.Events;
using Quant.Common.Models;

namespace Quant.Common.Events
{
    /// <summary>
    /// 盘口算法单状态报告
    /// </summary>
    public class QuoteDynamicReportEvent : CompositePresentationEvent<DynamicReport>
    {
    }

    /// <summary>
    /// 刷新盘口算法单列表（负载为刷新类型，空为整页刷新）
    /// </summary>
    public class QuoteDynamicRefreshEvent : CompositePresentationEvent<string>
    {
    }

    /// <summary>
    /// 时序算法单状态报告
    /// </summary>
    public class SequenceDynamicReportEvent : CompositePresentationEvent<DynamicReport>
    {
    }

    /// <summary>
    /// 刷新时序算法单列表（负载为刷新类型，空为整页刷新）
    /// </summary>
    public class SequenceDynamicRefreshEvent : CompositePresentationEvent<string>
    {
    }
}
