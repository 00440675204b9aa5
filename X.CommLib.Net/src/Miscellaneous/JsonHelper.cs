/*
 * Reads single properties from a JObject without throwing when the property is missing or has the
 * wrong shape; the typed reader builds on the token reader.
 */
using Newtonsoft.Json.Linq;

namespace X.CommLib.Net.Miscellaneous
{
    /// <summary>
    /// JObject 读取工具
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 读取属性，属性不存在或无法转换为 T 时返回 defaultValue
        /// </summary>
        public static T TryReadJobjectValue<T>(JObject jObject, string propertyName, T defaultValue = default(T))
        {
            var token = TryReadJobjectToken(jObject, propertyName);
            try
            {
                // A value such as "abc" read as int fails with a format or JSON error and yields
                // defaultValue; other exception types still propagate.
                return token == null ? defaultValue : token.ToObject<T>();
            }
            catch (System.Exception exception) when (exception is System.FormatException || exception is System.ArgumentException || exception is Newtonsoft.Json.JsonException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 读取属性，属性不存在时返回 null
        /// </summary>
        public static JToken TryReadJobjectToken(JObject jObject, string propertyName)
        {
            JToken token;
            // The lookup matches the property name exactly.
            return jObject.TryGetValue(propertyName, out token) ? token : null;
        }
    }
}
