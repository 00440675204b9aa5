/*
 * Pairs an enum value with its display text, both fixed when the object is constructed.
 */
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
            // A combined flags value such as "A, B" has no matching field, so its plain text is
            // used.
            Description = new ObjectDetailOutput(value).GetDescription();
        }

        public T Value { get; private set; }

        public string Description { get; private set; }
    }
}
