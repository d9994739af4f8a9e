using System;
using Quant.Core.Cache;
using Xunit;

namespace Quant.Core.Tests
{
    public class CacheTests
    {
        [Fact]
        public void MemCacheKeepsValues()
        {
            var cache = new MemCache { Prefix = "p." };
            cache.Set("a", 1);
            Assert.Equal(1, cache.Get("a"));
        }
    }
}
