/*
 * Exercises the two cache stores. MemCache scopes its keys by a changeable Prefix, and its entries
 * may carry an absolute expiry. FileCache persists entries to a file, so a second instance over
 * the same path sees them. Expired entries read as null and vanish from Exists. Clear removes the
 * backing file, and a file that cannot be parsed makes the constructor throw.
 */
using System;
using System.IO;
using Quant.Core.Cache;
using Xunit;

namespace Quant.Core.Tests
{
    public class CacheTests
    {
        [Fact]
        public void MemCacheKeepsKeysUnderPrefix()
        {
            // Keys are looked up under the current Prefix, so switching prefixes hides entries
            // without deleting them.
            var cache = new MemCache { Prefix = "a." };
            cache.Set("k", "v");
            Assert.True(cache.Exists("k"));
            Assert.Equal("v", cache.Get("k"));

            cache.Prefix = "b.";
            Assert.False(cache.Exists("k"));
            Assert.Null(cache.Get("k"));
            cache.Set("k", "w");
            // Removing under "b." deletes only that prefix's "k"; the "a." entry survives, as the
            // later Get shows.
            cache.Remove("k");
            Assert.False(cache.Exists("k"));

            cache.Prefix = "a.";
            Assert.Equal("v", cache.Get("k"));
            // Clear runs with Prefix "a."; the test only checks that this prefix's entry is gone.
            cache.Clear();
            Assert.False(cache.Exists("k"));
        }

        [Fact]
        public void MemCacheDropsExpiredEntryOnGet()
        {
            var cache = new MemCache();
            // An expiry one second in the past makes the entry stale at once; Get then drops it,
            // so Exists turns false too.
            cache.Set("old", 1, DateTime.Now.AddSeconds(-1));
            cache.Set("new", 2, DateTime.Now.AddMinutes(1));
            Assert.Null(cache.Get("old"));
            Assert.False(cache.Exists("old"));
            Assert.Equal(2, cache.Get("new"));
        }

        [Fact]
        public void FileCacheIsReadBackByAnotherInstance()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cache");
            var cache = new FileCache(path);
            cache.Set("name", "quant");
            // The read-back value must be a DateTime, not its text, for the later equality check
            // to pass.
            cache.Set("when", new DateTime(2024, 1, 2, 3, 4, 5));
            cache.Set("gone", "x", DateTime.Now.AddSeconds(-1));
            cache.Set("removed", "y");
            cache.Remove("removed");

            var other = new FileCache(path);
            Assert.Equal("quant", other.Get("name"));
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), other.Get("when"));
            Assert.Null(other.Get("gone"));
            Assert.False(other.Exists("removed"));

            other.Clear();
            // Clear deletes the backing file itself, not just its entries.
            Assert.False(File.Exists(path));
            Assert.False(other.Exists("name"));

            //读不出的缓存文件不当作空缓存（否则下次写入覆盖原数据）
            File.WriteAllText(path, "[{\"Name\":\"name\"");
            Assert.Throws<Exception>(() => new FileCache(path));
            File.Delete(path);
        }
    }
}
