/*
 * Declares generic delegates that return T from zero to three arguments, with a covariant result
 * and contravariant argument types.
 */
namespace X.CommLib.Threader
{
    public class FunctionHelper
    {

        public delegate T Function<out T>();

        public delegate T Function<out T, in TV>(TV value);

        public delegate T Function<out T, in TV1, in TV2>(TV1 value1, TV2 value2);

        public delegate T Function<out T, in TV1, in TV2, in TV3>(TV1 value1, TV2 value2, TV3 value3);
    }
}
