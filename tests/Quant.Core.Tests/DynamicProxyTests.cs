/*
 * Drives DynamicProxy, which creates an instance from an assembly-qualified type name and calls
 * its methods by name with an object array of arguments. Calculator is the target. Its Total
 * accumulates across calls on the same proxy, which proves that one instance is reused between
 * invocations.
 */
using System;
using System.Collections.Generic;
using Quant.Core.Assembly;
using Xunit;

namespace Quant.Core.Tests
{
    public class Calculator
    {
        public int Total { get; private set; }

        public void Add(int value) { Total += value; }

        public int Multiply(int a, int b) { return a * b; }

        public void Fail(string reason) { throw new InvalidOperationException(reason); }
    }

    public class DynamicProxyTests
    {
        private const string ClassName = "Quant.Core.Tests.Calculator, Quant.Core.Tests";

        [Fact]
        public void InvokesMethodsOfClassCreatedByName()
        {
            var proxy = new DynamicProxy(ClassName);
            // A void method yields null; Add 5 then Add 2 leave Total at 7, which is read through
            // the getter name get_Total.
            Assert.Null(proxy.InvokeMethod("Add", new object[] { 5 }));
            proxy.InvokeMethod("Add", new object[] { 2 });
            Assert.Equal(7, proxy.InvokeMethod<int>("get_Total", new object[0]));
            Assert.Equal(42, proxy.InvokeMethod<int>("Multiply", new object[] { 6, 7 }));
            // An unknown method name gives default(int) rather than an exception.
            Assert.Equal(0, proxy.InvokeMethod<int>("NoSuchMethod", new object[0]));
        }

        [Fact]
        public void UnknownClassThrowsWithItsName()
        {
            // Construction fails with a plain Exception whose message includes the type name.
            var e = Assert.Throws<Exception>(() => new DynamicProxy("Quant.Core.Tests.Missing"));
            Assert.Contains("Quant.Core.Tests.Missing", e.Message);
        }

        [Fact]
        public void FailingMethodIsLoggedNotThrown()
        {
            var entries = new List<string>();
            // Filtering on the reason keeps unrelated log traffic out of the count.
            LogEventHandler handler = (type, msg) => { if (msg.Contains("broken-reason")) entries.Add(type + ":" + msg); };
            LogHelper.LogEvent += handler;
            try
            {
                var proxy = new DynamicProxy(ClassName);
                Assert.Null(proxy.InvokeMethod("Fail", new object[] { "broken-reason" }));
                Assert.Equal(0, proxy.InvokeMethod<int>("Fail", new object[] { "broken-reason" }));
            }
            finally
            {
                LogHelper.LogEvent -= handler;
            }
            // There is one Error entry per failed call: the exception from Fail is caught and
            // logged, and the caller gets null or default(int).
            Assert.Equal(2, entries.Count);
            Assert.StartsWith("Error:Execute method \"Fail\" failed", entries[0]);
        }
    }
}
