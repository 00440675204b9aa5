/*
 * Wraps one object for diagnostics and persistence: a property dump, its DescriptionAttribute
 * text, and indented JSON saving and loading that write Version values as strings. Convert is a
 * separate static helper that turns text into typed values, with a fallback.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 对象详情输出：属性列表、JSON 存取与字符串值转换
    /// </summary>
    public class ObjectDetailOutput
    {
        /// <summary>
        /// VersionConverter writes a Version as a string like "1.2.3"; loading uses the same
        /// converters, so saved files read back.
        /// </summary>
        private static readonly JsonConverter[] Converters = { new VersionConverter() };
        private readonly object target;

        public ObjectDetailOutput(object target)
        {
            this.target = target;
        }

        /// <summary>
        /// 输出公开属性 "名称: 值"，每行一个，跳过 ignoreProperties 中的属性
        /// </summary>
        public string ToString(params string[] ignoreProperties)
        {
            if (target == null)
            {
                return string.Empty;
            }
            // Indexers are skipped because reading them needs arguments. Names in ignoreProperties
            // are matched case-sensitively, and null values print as "Name: ".
            var lines = from property in target.GetType().GetProperties()
                        where property.GetIndexParameters().Length == 0 && !ignoreProperties.Contains(property.Name)
                        select $"{property.Name}: {property.GetValue(target, null)}";
            return string.Join(Environment.NewLine, lines);
        }

        public static string ToString(object target)
        {
            return new ObjectDetailOutput(target).ToString(new string[0]);
        }

        /// <summary>
        /// 目标的 DescriptionAttribute 描述（枚举值取其字段的），没有时为目标本身的字符串
        /// </summary>
        public string GetDescription()
        {
            // For an enum the attribute sits on the named field; for any other object it sits on
            // the object's type.
            var member = target is Enum ? (MemberInfo)target.GetType().GetField(target.ToString()) : target.GetType();
            var attribute = member == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute));
            return attribute == null ? $"{target}" : attribute.Description;
        }

        public string SaveToJsonString()
        {
            return JsonConvert.SerializeObject(target, Formatting.Indented, Converters);
        }

        public void SaveToJsonFile(string filePath)
        {
            File.WriteAllText(filePath, SaveToJsonString());
        }

        public static T LoadFromJsonString<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Converters);
        }

        /// <summary>
        /// 将字符串转换为 T，空值或无法转换时返回默认值
        /// </summary>
        public static T Convert<T>(string value, T defaultValue = default(T))
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            try
            {
                if (typeof(T) == typeof(DateTime))
                {
                    // Parsed with invariant culture and RoundtripKind, so text ending in "Z" stays
                    // a UTC value instead of being shifted to local time.
                    return (T)(object)DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                // Number converters wrap parse errors in a general Exception whose inner exception
                // is a FormatException, hence the InnerException test: Convert<int>("abc", 5)
                // returns 5.
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
            }
            catch (Exception exception) when (exception is FormatException || exception is NotSupportedException || exception.InnerException is FormatException)
            {
                return defaultValue;
            }
        }
    }
}
