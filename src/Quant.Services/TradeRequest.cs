using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Quant.Common;
using Quant.Core;
using Quant.UnifiedApi;

namespace Quant.Services
{
    /// <summary>
    /// 柜台应答：首行 code、msg、total，其后每行一条记录
    /// </summary>
    internal class TradeReply
    {
        /// <summary>返回码（0 成功）</summary>
        public int Code { get; set; }
        /// <summary>返回信息</summary>
        public string Message { get; set; }
        /// <summary>符合条件的总条数（分页查询）</summary>
        public int Total { get; set; }
        /// <summary>记录（键值对）</summary>
        public List<Dictionary<string, string>> Records { get; set; }
        /// <summary>是否成功</summary>
        public bool IsSuccess { get { return Code == 0; } }

        /// <summary>
        /// 转为操作结果
        /// </summary>
        public DataResult ToResult()
        {
            // The message becomes the error only on failure; on success the error is an empty
            // string.
            return new DataResult { IsSuccess = IsSuccess, Error = IsSuccess ? string.Empty : Message };
        }
    }

    /// <summary>
    /// 柜台请求：键值对以 \u0001 分隔，经 TradeService.DoTrade 发往当前登录会话
    /// </summary>
    internal static class TradeRequest
    {
        private const char Separator = '\u0001';
        private const int MaxMsgSize = 1 << 24;

        #region 请求

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="funcID">功能号</param>
        /// <param name="pairs">键、值交替</param>
        public static TradeReply Send(string funcID, params object[] pairs)
        {
            string parameter = Join(pairs);
            // The buffer starts at 65536 characters and grows eightfold: 65536, 524288, 4194304,
            // 33554432. Once size is no longer below MaxMsgSize (16777216), a -2 result is not
            // retried and is parsed, so Send makes at most four calls.
            for (int size = 1 << 16; ; size *= 8)
            {
                var retMsg = new StringBuilder(size);
                int code = TradeService.DoTrade(AccountManager.Handle, funcID, parameter, retMsg, size);
                if (code == -2 && size < MaxMsgSize) continue; //应答超长，加大缓冲重试
                // The raw return code counts only when the first line of the reply text carries no
                // code key.
                TradeReply reply = Parse(code, retMsg.ToString());
                if (!reply.IsSuccess) LogHelper.Error(string.Format("柜台功能{0}失败：{1}", funcID, reply.Message));
                return reply;
            }
        }

        /// <summary>
        /// 拼接请求参数
        /// </summary>
        public static string Join(params object[] pairs)
        {
            var text = new StringBuilder();
            // The i + 1 bound drops a trailing key that has no value, so an argument list of odd
            // length loses its last element.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                object value = pairs[i + 1];
                // Enums are sent as their integer value, not as their name.
                if (value is Enum) value = Convert.ToInt32(value);
                if (text.Length > 0) text.Append(Separator);
                // A null value is sent as nothing after the equals sign, and numbers use the
                // invariant culture, so decimals keep a dot.
                string item = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
                text.Append(pairs[i]).Append('=').Append(item.Replace(Separator, ' ').Replace('\n', ' ')); //分隔符不入值
            }
            return text.ToString();
        }

        #endregion

        #region 应答

        /// <summary>
        /// 解析应答
        /// </summary>
        /// <param name="code">接口返回值（应答无首行时使用）</param>
        /// <param name="text">应答内容</param>
        public static TradeReply Parse(int code, string text)
        {
            // Empty lines are removed, so blank text gives no head line and no records.
            string[] lines = (text ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> head = lines.Length > 0 ? ParseRecord(lines[0]) : new Dictionary<string, string>();
            // With no code key in the head, the interface return value becomes the code and the
            // message falls back to a text that contains it; a missing total reads as 0.
            return new TradeReply
            {
                Code = head.ContainsKey("code") ? head.GetInt("code") : code,
                Message = head.ContainsKey("msg") ? head["msg"] : "柜台无应答（" + code + "）",
                Total = head.GetInt("total"),
                Records = lines.Skip(1).Select(ParseRecord).ToList()
            };
        }

        /// <summary>
        /// 解析一条记录
        /// </summary>
        public static Dictionary<string, string> ParseRecord(string line)
        {
            var record = new Dictionary<string, string>();
            foreach (string pair in line.Split(Separator))
            {
                int i = pair.IndexOf('=');
                // A pair with no '=' or a leading '=' is skipped, a repeated key keeps its last
                // value, and the value may itself contain '=': "a=1=2" gives key a with value
                // "1=2".
                if (i > 0) record[pair.Substring(0, i)] = pair.Substring(i + 1);
            }
            return record;
        }

        /// <summary>
        /// 取字符串值，无此键为空串
        /// </summary>
        public static string Get(this Dictionary<string, string> record, string key)
        {
            string value;
            return record.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// 取整数值，无此键或非数字为 0
        /// </summary>
        public static int GetInt(this Dictionary<string, string> record, string key)
        {
            // The field is parsed as a decimal and then cast, so "12.9" gives 12. A value outside
            // the int range throws an OverflowException at the cast.
            return (int)record.GetDecimal(key);
        }

        /// <summary>
        /// 取数值，无此键或非数字为 0
        /// </summary>
        public static decimal GetDecimal(this Dictionary<string, string> record, string key)
        {
            decimal value;
            // NumberStyles.Number accepts a sign, thousands separators and a decimal point but not
            // exponents, so "1,234.5" reads as 1234.5 and "1e3" reads as 0.
            return decimal.TryParse(record.Get(key), NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0m;
        }

        #endregion
    }
}
