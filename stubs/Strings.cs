// Stand-in for the protector's hidden-string tables (namespace Strings), NOT the real tables and
// no decoder: each lookup returns "#" followed by the number it is given (SWnUyp3De0(5384) gives
// "#5384"), never the hidden text. So such captions read "#5384", a hidden font name falls back to
// the default font and a hidden resource name finds nothing.
namespace Strings
{
    internal static class StringTable
    {
        internal static string SWnUyp3De0(int n)
        {
            return "#" + n;
        }
    }

    internal static class LogFileNames
    {
        internal static string oh9b2a94NS(int n)
        {
            return "#" + n;
        }
    }
}
