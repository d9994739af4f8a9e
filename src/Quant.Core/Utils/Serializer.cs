/*
 * Converts objects to and from JSON with Json.NET; TypeNameHandling.Auto writes a $type property
 * whenever a value's runtime type differs from its declared type, so derived objects come back as
 * their own class.
 */
using Newtonsoft.Json;

namespace Quant.Core.Utils
{
    /// <summary>
    /// 序列化帮助类（JSON，保留对象类型以便还原）
    /// </summary>
    public static class Serializer
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, _settings);
        }

        public static T Deserialize<T>(string str)
        {
            return JsonConvert.DeserializeObject<T>(str, _settings);
        }
    }
}
