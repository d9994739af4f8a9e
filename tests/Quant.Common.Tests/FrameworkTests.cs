/*
 * Checks three framework services that share process-wide state. Events are fetched from
 * ServiceProvider by type. CustomSetting is persisted through AppConfig into a JSON file under the
 * application path. TaskHelper.Run swaps a caller-held CancellationTokenSource and reports task
 * exceptions through LogHelper.LogEvent. Each test records what its handlers receive in fields or
 * locals. The log handler is detached in a finally block so it does not outlive the test.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Events;
using Quant.Common.Events;
using Quant.Common.Models;
using Quant.Core;
using Quant.Core.Config;
using Quant.Core.Infrastructure.Hostinfo;
using Quant.Framework;
using Xunit;

namespace Quant.Common.Tests
{
    public class FrameworkTests
    {
        private DynamicReport _report;
        private int _refreshes;
        /// <summary>
        /// The value starts non-null, so the later null assertion proves that a refresh was
        /// actually delivered.
        /// </summary>
        private string _refreshType = "none";

        private void OnReport(DynamicReport report) { _report = report; }

        private void OnRefresh(string type) { _refreshes++; _refreshType = type; }

        [Fact]
        public void ReportAndRefreshEventsReachOnlyTheirSubscribers()
        {
            // The assertions follow Publish without waiting, so these handlers must have run by
            // the time Publish returns.
            ServiceProvider.GetEvent<QuoteDynamicReportEvent>().Subscribe(OnReport, ThreadOption.UIThread);
            ServiceProvider.GetEvent<SequenceDynamicRefreshEvent>().Subscribe(OnRefresh, ThreadOption.UIThread);
            var report = new DynamicReport { TradeNo = 7, Status = "2" };
            ServiceProvider.GetEvent<QuoteDynamicReportEvent>().Publish(report);
            // Neither this publish nor the next may reach OnReport or OnRefresh: each event type
            // keeps its own subscriber list even where payloads match.
            ServiceProvider.GetEvent<SequenceDynamicReportEvent>().Publish(new DynamicReport());
            ServiceProvider.GetEvent<QuoteDynamicRefreshEvent>().Publish(null);
            Assert.Same(report, _report);
            Assert.Equal(0, _refreshes);

            ServiceProvider.GetEvent<SequenceDynamicRefreshEvent>().Publish(null);
            Assert.Equal(1, _refreshes);
            // The null payload reaches the handler unchanged.
            Assert.Null(_refreshType);
        }

        [Fact]
        public void CustomSettingStartsWithFixedCapacityAndIsSavedForTheNextStart()
        {
            try
            {
                // The defaults are asserted first, so no CustomSetting.json may be left from an
                // earlier run; the finally block deletes it.
                Assert.True(CustomSetting.IsFixedCapacity);
                Assert.False(CustomSetting.IsRandomQuantity);
                CustomSetting.IsFixedCapacity = false;
                CustomSetting.IsRandomQuantity = true;
                CustomSetting.PositionPercent = 30m;
                CustomSetting.PositionDepthIndex = 3;
                // Each setter writes through at once: a fresh AppConfig over the same name reads
                // the new values, and an unknown key yields default(bool).
                var saved = new AppConfig("CustomSetting");
                Assert.False(saved.Get<bool>("IsFixedCapacity"));
                Assert.True(saved.Get<bool>("IsRandomQuantity"));
                Assert.Equal(30m, saved.Get<decimal>("PositionPercent"));
                Assert.Equal(3, saved.Get<int>("PositionDepthIndex"));
                Assert.False(saved.Get<bool>("NoSuchSetting"));
            }
            finally
            {
                File.Delete(Path.Combine(HostInfo.AppPath, "CustomSetting.json"));
            }
        }

        [Fact]
        public async Task TaskRunCancelsThePreviousRunAndLogsFailures()
        {
            CancellationTokenSource cts = null;
            // The first run creates the token source and hands it back through the ref argument.
            await TaskHelper.Run(() => { }, ref cts);
            CancellationTokenSource first = cts;
            string logged = null;
            LogEventHandler log = (type, msg) => logged = msg;
            LogHelper.LogEvent += log;
            try
            {
                // The exception is not rethrown to the awaiting caller; the test expects its
                // message in the log instead.
                await TaskHelper.Run(() => { throw new InvalidOperationException("boom"); }, ref cts);
            }
            finally
            {
                LogHelper.LogEvent -= log;
            }
            // The second Run cancels the source from the previous run and stores a new,
            // uncancelled one in cts.
            Assert.True(first.IsCancellationRequested);
            Assert.False(cts.IsCancellationRequested);
            Assert.Contains("boom", logged);
        }
    }
}
