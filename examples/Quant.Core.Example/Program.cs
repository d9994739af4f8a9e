/*
 * Exercises Quant.Core helpers one after another. It hooks the log event, stores and reads a value
 * in a prefixed MemCache with an expiry, then writes and reads a FileCache through two instances
 * on the same temporary path. It hashes, salts and DES round-trips strings, and finally drives an
 * ArrayList through DynamicProxy by method name.
 */
using System;
using System.IO;
using Quant.Core;
using Quant.Core.Assembly;
using Quant.Core.Cache;
using Quant.Core.Security;

namespace Quant.Core.Example
{
    /// <summary>
    /// Quant.Core 用法示例：缓存、加解密、动态代理、日志
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Only the text before the first newline of each log message is printed.
            LogHelper.LogEvent += (type, msg) => Console.WriteLine("[log {0}] {1}", type, msg.Split('\n')[0]);

            var mem = new MemCache { Prefix = "quote." };
            mem.Set("600000", 10.5m, DateTime.Now.AddMinutes(1));
            Console.WriteLine("MemCache 600000 = {0}", mem.Get("600000"));

            string path = Path.Combine(Path.GetTempPath(), "quant-core-example.cache");
            new FileCache(path).Set("account", "10001");
            // A fresh FileCache on the same path reads the value written by the earlier instance,
            // which shows the value lives in the file and not in the object.
            Console.WriteLine("FileCache {0}: account = {1}", path, new FileCache(path).Get("account"));

            string salt = SecurityHelper.GenerateSalt();
            Console.WriteLine("MD5(abc) = {0}, CRC32(abc) = {1}", SecurityHelper.MD5("abc"), SecurityHelper.CRC32("abc"));
            Console.WriteLine("password hash = {0}", SecurityHelper.EncodePassword("123456", salt));
            string cipher = SecurityHelper.DESEncrypt("hello", "key");
            Console.WriteLine("DES: {0} -> {1}", cipher, SecurityHelper.DESDecrypt(cipher, "key"));

            var proxy = new DynamicProxy("System.Collections.ArrayList");
            proxy.InvokeMethod("Add", new object[] { "IF2406" });
            // get_Count is the compiled getter of ArrayList.Count, and after the single Add it
            // returns 1.
            Console.WriteLine("DynamicProxy: ArrayList count = {0}", proxy.InvokeMethod<int>("get_Count", new object[0]));
            // An index of -1 is out of range for ArrayList.Insert, so the underlying call throws
            // ArgumentOutOfRangeException.
            proxy.InvokeMethod("Insert", new object[] { -1, "x" });
        }
    }
}
