namespace Quant.Framework.ViewModels
{
    /// <summary>
    /// 标签页视图模型基类
    /// </summary>
    public class TabViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// 新建标签页所用的标签模型，建标签页的视图前设置
        /// </summary>
        public static TabModel NewTabModel { get; set; }

        /// <summary>
        /// 标签模型（Param 为策略编号）
        /// </summary>
        public TabModel TabModel { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数：取新建标签页所用的标签模型
        /// </summary>
        public TabViewModel()
        {
            TabModel = NewTabModel;
        }
        #endregion
    }
}
