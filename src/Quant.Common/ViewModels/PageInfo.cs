using System;

namespace Quant.Common.ViewModels
{
    /// <summary>
    /// 分页：页大小、当前页（从 0 起）、总条数；翻页时回调加载该页
    /// </summary>
    public class PageInfo : NotifyObject
    {
        private readonly Action<int> _loadPage;
        private int _pageIndex;
        private int _totalCount;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="pageSize">页大小</param>
        /// <param name="loadPage">加载指定页</param>
        public PageInfo(int pageSize, Action<int> loadPage)
        {
            PageSize = pageSize;
            _loadPage = loadPage;
        }

        /// <summary>
        /// 页大小
        /// </summary>
        public int PageSize { get; private set; }

        /// <summary>
        /// 当前页（从 0 起）
        /// </summary>
        public int PageIndex { get { return _pageIndex; } set { Set(ref _pageIndex, value); } }

        /// <summary>
        /// 总条数（查询时填写）
        /// </summary>
        public int TotalCount { get { return _totalCount; } set { Set(ref _totalCount, value); } }

        /// <summary>
        /// 翻到指定页（分页控件调用）
        /// </summary>
        public void GoTo(int pageIndex)
        {
            _loadPage(pageIndex);
        }
    }
}
