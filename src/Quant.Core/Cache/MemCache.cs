using System;
using System.Collections.Concurrent;
using Quant.Core.Utils;

namespace Quant.Core.Cache
{
    /// <summary>
    /// Caches entries in memory only, storing each one under Prefix plus the caller's key in a
    /// concurrent dictionary. Every public method adds the prefix itself, so callers always pass
    /// bare keys. Changing Prefix hides entries stored under the old prefix without removing them.
    /// Get drops expired entries when it reads them.
    /// </summary>
    public class MemCache : ICache
    {
        public MemCache()
        {
            _prefix = "";
            _cacheData = new ConcurrentDictionary<string, CacheObject>();
        }

        private ConcurrentDictionary<string, CacheObject> _cacheData;
        private string _prefix;

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        /// <summary>
        /// 获取指定key的缓存数据
        /// </summary>
        public object Get(string key)
        {
            object value = null;
            string fullKey = Prefix + key;
            if (Exists(key))
            {
                CacheObject obj = null;
                if (_cacheData.TryGetValue(fullKey, out obj))
                {
                    if (obj.Expire != null && obj.Expire <= DateTime.Now)
                    {
                        // Passes the bare key because Remove adds the prefix again.
                        Remove(key);
                    }
                    else
                    {
                        value = obj.Value;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// 设置
        /// </summary>
        public void Set(string key, object value, DateTime? expire = null)
        {
            // With Prefix "a:" and key "x", the entry is stored under "a:x" but its Name stays
            // "x".
            _cacheData[Prefix + key] = new CacheObject
            {
                Name = key,
                Value = value,
                Expire = expire
            };
        }

        /// <summary>
        /// 移除
        /// </summary>
        public void Remove(string key)
        {
            CacheObject obj;
            _cacheData.TryRemove(Prefix + key, out obj);
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            _cacheData.Clear();
        }

        /// <summary>
        /// 判断是否存在某个Key
        /// </summary>
        public bool Exists(string key)
        {
            return _cacheData.ContainsKey(Prefix + key);
        }
    }
}
