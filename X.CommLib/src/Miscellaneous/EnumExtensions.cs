using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using X.CommLib.Properties;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 枚举扩展功能测试
    /// </summary>
    internal class EnumExtensionsTester
    {
        /// <summary>
        /// 测试用的组合枚举
        /// </summary>
        [Flags]
        enum TestNum
        {
            Aaa = 1,
            Bbb = 2,
            Ccc = 4,
            Ddd = 8,
            Eee = 16,
            Fff = 32,

        }

        void Test()
        {
            var values = EnumExtensions<TestNum>.GetValues();

            new EnumExtensions<TestNum>(values);

            new EnumExtensions<TestNum>(TestNum.Aaa | TestNum.Bbb | TestNum.Ccc);
        }
         
    }

    /// <summary>
    /// 枚举扩展功能
    /// <remarks>
    /// <code>
    /// 
    ///定义：
    ///[Flags]
    ///enum Test
    ///{
    ///    Aaa = 1, 
    ///    Bbb = 2, 
    ///    Ccc = 4, 
    ///    Ddd = 8, 
    ///    Eee = 16, 
    ///    Fff = 32, 
    ///
    ///}
    ///static void Test()
    ///{
    ///    var values = EnumExtensions<Test>.GetValues();
    ///
    ///    var vv = new EnumExtensions<Test>(values);
    ///
    ///    new EnumExtensions<Test>(Test.Aaa | Test.Bbb | Test.Ccc);
    ///    var newV = vv.Remove(Test.Bbb);
    ///    newV = vv.Add(Test.Bbb);
    ///}
    ///</code></remarks>
    /// </summary>
    /// <typeparam name="T">枚举类型</typeparam>
    public class EnumExtensions<T>
        where T : struct //是一个枚举的附加扩展，当前测只是属性结构体而已
    {
        /// <summary>
        /// 枚举扩展功能
        /// </summary>
        /// <param name="value">枚举的组合值，字符串表示，单一时为此值本身，分隔符为 |，如 RR | TT | OO</param>
        /// <exception cref="NotSupportedException">当枚举类型不满足要求时引发异常</exception>
        public EnumExtensions(string value)
            : this(Parse(value))
        {

        }
        /// <summary>
        /// 枚举扩展功能
        /// </summary>
        /// <param name="values">枚举的组合值</param>
        /// <exception cref="NotSupportedException">当枚举类型不满足要求时引发异常</exception>
        /// <exception cref="InvalidEnumArgumentException">当枚举不没有属性 "System.FlagsAttribute时引发</exception> 
        public EnumExtensions(params T[] values)
        {
            var enumType = typeof(T);
            // Both checks run before any value is stored: T must be an enum, and it must carry
            // FlagsAttribute.
            if (!enumType.IsEnum)
            {
                throw new NotSupportedException(Resources.EnumExtensions_EnumExtensions_SupportedEnumerationTypeOnly);
            }
            const bool inherit = true;
            var attributes = enumType.GetCustomAttributes(typeof(FlagsAttribute), inherit);
            if ((attributes == null) || (attributes.Length == 0))
            {
                throw new InvalidEnumArgumentException(Resources.EnumExtensions_EnumExtensions_SupportedFlagsPropertyOnly);
            }
            EnumValue = Combin(values);
        }

        /// <summary>
        /// 当前的组合枚举值
        /// </summary>
        public T EnumValue
        {
            get;
            private set;
        }
        /// <summary>
        /// 组合枚举
        /// </summary>
        /// <param name="values">枚举</param>
        /// <returns></returns>
        public static T Combin(params T[] values)
        {
            // Values are combined as Int64, so an underlying ulong value above long.MaxValue makes
            // Convert.ToInt64 throw OverflowException. No values gives 0. Example: Aaa | Bbb | Ccc
            // = 1 | 2 | 4 = 7.
            var val = Convert.ToInt64(default(T));
            Array.ForEach(values, v => val |= Convert.ToInt64(v));
            return (T)Enum.ToObject(typeof(T), val);
        }
        /// <summary>
        /// 获取枚举的描述组合
        /// </summary>
        /// <returns>所有枚举描述集合</returns>
        public static EnumDescription<T>[] GetDescriptions()
        {
            T[] values = GetValues();

            return Array.ConvertAll(values, val => new EnumDescription<T>(val));
        }

        /// <summary>
        /// 将一枚举转换成枚举值列表
        /// </summary>
        /// <returns></returns>
        public static T[] GetValues()
        {
            // Enum.GetValues returns the members ordered by value. Copying them into an object
            // array lets each element be cast to T.
            var source = Enum.GetValues(typeof(T));
            var values = new object[source.Length];
            source.CopyTo(values, 0);
            return Array.ConvertAll(values, val => (T)val);
        }

        /// <summary>
        /// 解析枚举扩展类
        /// </summary>
        /// <param name="value">枚举的组合值，字符串表示，单一时为此值本身，分隔符为 |，如 RR | TT | OO</param>
        /// <returns></returns>
        public static T Parse(string value)
        {
            // Enum.Parse takes a numeric string or member names separated by commas, so the "|"
            // separators are turned into commas. It matches names case-sensitively and throws
            // ArgumentException on an unknown name.
            return (T)Enum.Parse(typeof(T), value.Replace('|', ','));
        }
        /// <summary>
        /// 枚举扩展功能
        /// </summary>
        /// <param name="value">枚举的组合值，字符串表示，单一时为此值本身，分隔符为 |，如 RR | TT | OO</param> 
        public static T Parse(object value)
        {
            return Parse(string.Format("{0}", value));
        }
        /// <summary>
        /// 尝试解析，如果失败，则使用默认值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T TryParse(object value, T defaultValue)
        {
            // Only a single defined name or value passes. A combination such as 7 is not a defined
            // member, so defaultValue comes back; so does a null value, or one whose type is not
            // T, T's underlying type or string, for which IsDefined throws.
            try
            {
                if (Enum.IsDefined(typeof(T), value))
                {
                    return Parse(value);
                }
            }
            catch (ArgumentException)
            {
            }
            return defaultValue;
        }
        /// <summary>
        /// 向组合结果中添加一个或多个枚举，不修改自身的值
        /// </summary>
        /// <param name="values">被添加的枚举，可以可组合的枚举</param>
        /// <returns></returns>
        public T Add(params T[] values)
        {
            // EnumValue is appended to a copy of the inputs, so the result is the OR of all of
            // them and EnumValue itself stays unchanged.
            var addEnu = new T[values.Length + 1];

            Array.Copy(values, addEnu, values.Length);

            addEnu[values.Length] = EnumValue;
            return Combin(addEnu);
        }
        /// <summary>
        /// 取得所有枚举值
        /// </summary>
        /// <returns></returns>
        public T[] GetEnumValues()
        {
            T[] allValues = GetValues();

            // Lists every member whose bits are all set, composite members included. A member with
            // value 0 always matches.
            return Array.FindAll(allValues, Has);
        }
         
        /// <summary>
        /// 是否有指定的枚举，通过查找组合
        /// </summary>
        /// <param name="value">要测试的枚举值</param>
        /// <returns></returns>
        public bool Has(T value)
        {
            // True only when every bit of value is set. For 7, Has(Ccc) is true and Has(Ddd) is
            // false. Has of 0 is always true.
            return (Convert.ToInt64(EnumValue) & Convert.ToInt64(value)) == Convert.ToInt64(value);
        }
        /// <summary>
        /// 当前的枚举值是否与指定的一样
        /// </summary>
        /// <param name="value">要检测的枚举值</param>
        /// <returns></returns>
        public bool Is(T value)
        {
            // Exact numeric equality: 7 is not Aaa even though it contains Aaa.
            return Convert.ToInt64(EnumValue) == Convert.ToInt64(value);
        }
        /// <summary>
        /// 从组合结果中移除一个或多个枚举，不修改自身的值
        /// </summary>
        /// <param name="value">被移除的枚举，可以可组合的枚举</param>
        /// <returns></returns>
        public T Remove(T value)
        {
            // Clears the bits of value: removing Bbb from 7 gives 5. Bits that are not set are
            // left as they are.
            var val = Convert.ToInt64(EnumValue) & ~Convert.ToInt64(value);
            return (T)Enum.ToObject(typeof(T), val);
        }
        /// <summary>
        /// 获取组合的所有单个枚举的字符串，分隔符为 " | "
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            T[] values = GetEnumValues();
            var items = Array.ConvertAll(values, val => Convert.ToString(val));
            // For 7 this yields "Aaa | Bbb | Ccc". With nothing set and no zero member, it is an
            // empty string.
            return string.Join(" | ", items);
        }
    }
}
