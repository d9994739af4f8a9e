using System.Windows;

namespace Quant.Framework
{
    /// <summary>
    /// 弹出窗口
    /// </summary>
    public class Popup : Window
    {
        /// <summary>
        /// 窗口内容
        /// </summary>
        public object ControlContent { get { return Content; } set { Content = value; } }

        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="isModal">是否模态</param>
        public void Show(bool isModal = true)
        {
            if (isModal) ShowDialog();
            else base.Show();
        }
    }
}
