/*
 * Reads and writes settings through a FileCache bound to the constructor's name plus .json in the
 * program's base directory; Get converts whatever was stored to the type the caller asks for.
 */
using System;
using System.IO;
using Quant.Core.Cache;
using Quant.Core.Infrastructure.Hostinfo;

namespace Quant.Core.Config
{
    /// <summary>
    /// 程序配置：保存在程序目录下的配置文件（名称.json）中
    /// </summary>
    public class AppConfig
    {
        private readonly FileCache _cache;

        /// <summary>
        /// 构造：读取程序目录下的配置文件
        /// </summary>
        public AppConfig(string name)
        {
            _cache = new FileCache(Path.Combine(HostInfo.AppPath, name + ".json"));
        }

        /// <summary>
        /// 读取配置项，没有时返回默认值
        /// </summary>
        public T Get<T>(string key, T defaultValue = default(T))
        {
            object value = _cache.Get(key);
            // A missing key gives defaultValue; otherwise Convert.ChangeType converts, so a stored
            // 5 read as decimal becomes 5m, and a value that cannot convert throws.
            return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// 保存配置项
        /// </summary>
        public void Set(string key, object value)
        {
            _cache.Set(key, value);
        }
    }
}
