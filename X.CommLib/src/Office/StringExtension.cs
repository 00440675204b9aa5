/*
 * Static string helpers: a numeric check, ordinal comparisons, padding, removal of characters or
 * substrings, random text, a hex hash of a string, and the string-to-stream conversion that the
 * hash uses.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using X.CommLib.IO;

namespace X.CommLib.Office
{
    public static class StringExtension
    {
        #region 确定字符串是否为数字
        /// <summary>
        /// 确定字符串是否为数字
        /// </summary>
        public static bool IsNumeric(string value)
        {
            int isnum;
            // Only whole numbers in int range count: "42" and " -7 " give true, while "1.5",
            // "2147483648" and null give false.
            return int.TryParse(value, out isnum);
        }
        #endregion

        public static string GetHashCodeString(string value)
        {
            // The string is written into a stream with StreamWriter's default UTF-8 encoding, and
            // HashCodeCreater hashes those bytes.
            using (Stream stream = GenerateStreamFromString(value))
            {
                HashCodeCreater creater = new HashCodeCreater();
                byte[] code = creater.GetHashCode(stream);
                // Each byte is written as two hex digits, so 0x0A becomes "0a".
                return string.Join(string.Empty, Array.ConvertAll(code, b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// 按照和序号进行比较
        /// </summary>
        public static int CompareOrdinalIgnoreCase(string strA, string strB)
        {
            // Ordinal and case-insensitive; null sorts before any string, and two nulls compare
            // equal.
            return string.Compare(strA, strB, StringComparison.OrdinalIgnoreCase);
        }

        #region 创建指定字符串
        /// <summary>
        /// 创建指定字符串
        /// </summary>
        public static string FillerString(string str, int length, char filledChar = ' ', bool filledLeft = true)
        {
            int strLen = str == null ? 0 : str.Length;
            int flagCount = length - strLen;
            // Strings already at or over the length come back unchanged, not truncated; a null
            // string with length 0 or less comes back as null.
            if (flagCount <= 0)
            {
                return str;
            }
            // Example: "7" with length 3 and filler '0' gives "007", or "700" with filledLeft
            // false; a null string with length 2 gives two fillers.
            return filledLeft ? string.Format("{0}{1}", new string(filledChar, flagCount), str) : string.Format("{1}{0}", new string(filledChar, flagCount), str);
        }
        #endregion

        #region 根据指定字符串创建一个Stream流对象
        /// <summary>
        /// 根据指定字符串创建一个Stream流对象
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            try
            {
                // The writer is not disposed, because that would also close the returned stream;
                // the caller owns the stream and disposes it.
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(s);
                writer.Flush();
                // Position returns to 0 so readers start at the first written byte; a null string
                // gives an empty stream.
                stream.Position = 0;
                return stream;
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }
        #endregion

        /// <summary>
        /// 创建一个字母和数字组成的随机字符串
        /// </summary>
        public static string CreateRandomString(int length, Random random = null)
        {
            if (random == null)
            {
                // Without a supplied Random, a new one is seeded from a new GUID's hash rather
                // than the clock.
                random = new Random(Guid.NewGuid().GetHashCode());
            }
            // The alphabet is the 62 characters 0-9, a-z and A-Z, in that order.
            string seed = string.Join("", Enumerable.Range(0, 10).Select(value => ((char)('0' + value)).ToString()))
                + string.Join("", Enumerable.Range(0, 26).Select(value => ((char)('a' + value)).ToString()))
                + string.Join("", Enumerable.Range(0, 26).Select(value => ((char)('A' + value)).ToString()));
            // Each position is picked independently, so characters can repeat. Length 0 gives an
            // empty string, and a negative length throws from Enumerable.Range.
            char[] chars = Array.ConvertAll(Enumerable.Range(0, length).ToArray(), index => seed[random.Next(seed.Length)]);
            return new string(chars);
        }

        /// <summary>
        /// 指示指定的字符串是 null、空还是仅由空白字符组成。
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            // Examples: null, "" and " \t" give true; " a" gives false at its first non-white
            // character.
            if (value == null) return true;
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsWhiteSpace(value[i])) return false;
            }
            return true;
        }

        #region 移除字符串中指定的字符
        /// <summary>
        /// 移除字符串中指定的字符
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="flags">要移除的字符数组</param>
        public static string RemoveChars(string str, params char[] flags)
        {
            // Null or empty input, or an empty flag list, returns the input unchanged.
            if (string.IsNullOrEmpty(str) || flags.Length == 0)
            {
                return str;
            }
            StringBuilder sb = new StringBuilder();
            string flagStr = new string(flags);
            foreach (char ch in str)
            {
                // A character is kept only if it is not in the flag set: "a-b_c" with '-' and '_'
                // gives "abc".
                if (flagStr.IndexOf(ch) == -1)
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
        #endregion

        #region 移除字符串中指定的字符串
        /// <summary>
        /// 移除字符串中指定的字符串
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="flags">要排除的字符串</param>
        public static string RemoveStrings(string str, params string[] flags)
        {
            if (string.IsNullOrEmpty(str) || flags.Length == 0)
            {
                return str;
            }
            StringBuilder sb = new StringBuilder(str);
            foreach (string s in flags)
            {
                // Each flag is removed in a single left-to-right pass, in the given order, so
                // removal can leave new matches behind: "aabb" without "ab" becomes "ab". An empty
                // flag makes Replace throw ArgumentException.
                sb.Replace(s, string.Empty);
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// 验证两个字符串是否相同
        /// </summary>
        public static bool Same(this string strA, string strB, bool ignoreCase = false)
        {
            if (ignoreCase)
            {
                return CompareOrdinalIgnoreCase(strA, strB) == 0;
            }
            // Ordinal and case-sensitive; null equals null but not an empty string.
            return string.CompareOrdinal(strA, strB) == 0;
        }

        /// <summary>
        /// 除去字符串中的空格
        /// </summary>
        public static string TrimString(string str, params char[] trimChars)
        {
            // Null gives an empty string; with no trimChars, Trim removes white space from both
            // ends.
            return str?.Trim(trimChars) ?? string.Empty;
        }
    }
}
