/*
 * Caches entries in a concurrent dictionary and mirrors every entry to one file on disk. Assigning
 * CachePath merges the file's entries into memory. Set and Remove rewrite the whole file from a
 * snapshot of all entries after each change. Get drops expired entries lazily, and that deletion
 * also rewrites the file. Clear empties memory and deletes the file, and the next Set creates it
 * again.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using Quant.Core.Utils;

namespace Quant.Core.Cache
{
    public class FileCache : ICache
    {
        private ConcurrentDictionary<string, CacheObject> _cacheData = new ConcurrentDictionary<string, CacheObject>();
        private string _cachePath;

        /// <summary>
        /// 构造
        /// </summary>
        public FileCache()
        {
            _cacheData = new ConcurrentDictionary<string, CacheObject>();
        }

        /// <summary>
        /// 构造
        /// </summary>
        public FileCache(string path)
        {
            // The setter already loads the file, so the call below reads it a second time, with
            // the same entries overwriting themselves.
            CachePath = path;
            GetCacheFromFile(path);
        }

        /// <summary>
        /// 缓存路径
        /// </summary>
        public string CachePath
        {
            get { return _cachePath; }
            set { _cachePath = value; GetCacheFromFile(value); }
        }

        /// <summary>
        /// Merges into the current entries rather than replacing them. A missing or empty file
        /// changes nothing. Unreadable content throws with the path and message only, without
        /// keeping the inner exception.
        /// </summary>
        private void GetCacheFromFile(string path)
        {
            if (File.Exists(path))
            {
                string str = File.ReadAllText(path);
                if (!string.IsNullOrEmpty(str))
                {
                    try
                    {
                        CacheObject[] objs = Serializer.Deserialize<CacheObject[]>(str);
                        foreach (CacheObject obj in objs)
                        {
                            // Entries are keyed by Name, so if the file holds duplicate names, the
                            // last one wins.
                            _cacheData[obj.Name] = obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("Failed to read cache data from file \"{0}\", exception: {1}", path, e.Message));
                    }
                }
            }

            if (_cacheData == null)
            {
                _cacheData = new ConcurrentDictionary<string, CacheObject>();
            }
        }

        /// <summary>
        /// 获取指定key的缓存数据
        /// </summary>
        public object Get(string key)
        {
            object value = null;
            if (Exists(key))
            {
                CacheObject obj = null;
                if (_cacheData.TryGetValue(key, out obj))
                {
                    // Expiry uses local time and is inclusive: an entry set to expire at 10:00 and
                    // read at exactly 10:00 counts as expired, and Get returns null.
                    if (obj.Expire != null && obj.Expire <= DateTime.Now)
                    {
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
            // The entry is replaced in memory before the file write, so it stays cached even if
            // the write below throws.
            _cacheData[key] = new CacheObject
            {
                Name = key,
                Value = value,
                Expire = expire
            };
            // The lock keeps concurrent Set and Remove calls from writing the file at the same
            // time. Each write serializes a fresh array of all values.
            lock (_cacheData)
            {
                try
                {
                    string str = Serializer.Serialize(_cacheData.Values.ToArray());
                    File.WriteAllText(CachePath, str);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Failed to write cache data into file \"{0}\", exception: {1}", CachePath, e.Message));
                }
            }
        }

        /// <summary>
        /// 移除
        /// </summary>
        public void Remove(string key)
        {
            try
            {
                CacheObject obj;
                // The file is rewritten only when a key was actually present and removed.
                if (_cacheData.TryRemove(key, out obj))
                {
                    lock (_cacheData)
                    {
                        string str = Serializer.Serialize(_cacheData.Values.ToArray());
                        File.WriteAllText(CachePath, str);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Failed to write cache data into file \"{0}\", exception: {1}", CachePath, e.Message));
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            _cacheData.Clear();
            if (File.Exists(CachePath))
            {
                File.Delete(CachePath);
            }
        }

        /// <summary>
        /// 判断是否存在某个Key
        /// </summary>
        public bool Exists(string key)
        {
            return _cacheData.ContainsKey(key);
        }
    }
}
