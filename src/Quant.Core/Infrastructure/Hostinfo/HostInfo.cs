/*
 * Exposes the current application domain's base directory, which AppConfig uses to place its .json
 * file.
 */
using System;

namespace Quant.Core.Infrastructure.Hostinfo
{
    /// <summary>
    /// 本机程序信息
    /// </summary>
    public static class HostInfo
    {
        /// <summary>
        /// 程序所在目录
        /// </summary>
        public static string AppPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
