/*
 * Holds one cache entry: its key, its value and an optional expiry time.
 */
using System;

namespace Quant.Core.Cache
{
    [Serializable]
    public class CacheObject
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public DateTime? Expire { get; set; }
    }
}
