/*
 * Static user settings stored through one AppConfig named "CustomSetting". Each property reads and
 * writes the entry whose key is its own name, supplied by CallerMemberName. Getters fall back to
 * default(T), except IsFixedCapacity, which defaults to true.
 */
using System.Runtime.CompilerServices;
using Quant.Core.Config;

namespace Quant.Framework
{
    /// <summary>
    /// 用户设置（时序算法单高级设置），保存在程序目录的 CustomSetting.json
    /// </summary>
    public static class CustomSetting
    {
        /// <summary>
        /// This single instance backs every property, so all settings share one store.
        /// </summary>
        private static readonly AppConfig _config = new AppConfig("CustomSetting");

        #region 下单数量
        /// <summary>下单数量</summary>
        public static bool IsOrderQuantity { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>定量（未保存过时为选中，同高级设置窗口的初始选择）</summary>
        public static bool IsFixedCapacity { get { return Get(true); } set { Set(value); } }
        /// <summary>随机量</summary>
        public static bool IsRandomQuantity { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>按盘口比例挂单</summary>
        public static bool IsPositionRatio { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>盘口深度</summary>
        public static int PositionDepthIndex { get { return Get<int>(); } set { Set(value); } }
        /// <summary>盘口比例</summary>
        public static decimal PositionPercent { get { return Get<decimal>(); } set { Set(value); } }
        #endregion

        #region 价格递进
        /// <summary>价格递进</summary>
        public static bool IsPriceFixing { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>价格递增</summary>
        public static bool IsSequenceIncreasement { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>价格递增下限</summary>
        public static decimal SequenceIncreasementLowLimit { get { return Get<decimal>(); } set { Set(value); } }
        /// <summary>价格递增上限</summary>
        public static decimal SequenceIncreasementHighLimit { get { return Get<decimal>(); } set { Set(value); } }
        /// <summary>价格递减</summary>
        public static bool IsSequencePrice { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>价格递减下限</summary>
        public static decimal SequencePriceLowLimit { get { return Get<decimal>(); } set { Set(value); } }
        /// <summary>价格递减上限</summary>
        public static decimal SequencePriceHighLimit { get { return Get<decimal>(); } set { Set(value); } }
        #endregion

        /// <summary>
        /// Inside a property accessor, CallerMemberName yields the property name, so
        /// IsFixedCapacity reads the key "IsFixedCapacity". Renaming a property therefore changes
        /// its key, and a value saved under the old name is no longer read.
        /// </summary>
        private static T Get<T>(T defaultValue = default(T), [CallerMemberName] string key = null)
        {
            return _config.Get(key, defaultValue);
        }

        /// <summary>
        /// The value arrives boxed as object and is stored under the calling property's name.
        /// </summary>
        private static void Set(object value, [CallerMemberName] string key = null)
        {
            _config.Set(key, value);
        }
    }
}
