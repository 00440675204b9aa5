using System.ComponentModel;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 枚举值及其 DescriptionAttribute 描述（没有时为名称）
    /// </summary>
    public class EnumDescription<T> where T : struct
    {
        public EnumDescription(T value)
        {
            Value = value;
            var field = typeof(T).GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            Description = attribute == null ? value.ToString() : attribute.Description;
        }

        public T Value { get; private set; }

        public string Description { get; private set; }
    }
}
