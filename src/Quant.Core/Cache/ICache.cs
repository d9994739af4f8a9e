using System;

namespace Quant.Core.Cache
{
    /// <summary>
    /// MemCache treats a null expire as never expiring and returns null from Get on a miss.
    /// </summary>
    public interface ICache
    {
        /// <summary>
        /// 获取指定key的缓存数据
        /// </summary>
        object Get(string key);

        /// <summary>
        /// 设置
        /// </summary>
        void Set(string key, object value, DateTime? expire);

        /// <summary>
        /// 移除
        /// </summary>
        void Remove(string key);

        /// <summary>
        /// 清空
        /// </summary>
        void Clear();

        /// <summary>
        /// 判断是否存在某个Key
        /// </summary>
        bool Exists(string key);
    }
}
