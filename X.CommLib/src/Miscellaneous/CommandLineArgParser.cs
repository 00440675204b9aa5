using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 命令行参数解析器
    /// </summary>
    public class CommandLineArgParser
    {
        /// <summary>
        /// 参数的分隔符
        /// </summary>
        private readonly string _splitFlag;

        /// <summary>
        /// 参数的起始标记
        /// </summary>
        private readonly string _startFlag;
        /// <summary>
        /// 参数解析
        /// </summary>
        /// <param name="args">参数列表</param>
        /// <param name="startFlag">起始标记</param>
        /// <param name="splitFlag">分隔符</param>
        /// <param name="headIsPath">是否第一个参数是路径</param>
        public CommandLineArgParser(string[] args, string startFlag = "-", string splitFlag = ":", bool headIsPath = true)
        {
            _startFlag = startFlag;
            _splitFlag = splitFlag;

            if (args != null && args.Length > 0)
            {
                if (headIsPath)
                {
                    // The first argument becomes AppPath and is not parsed as an argument.
                    AppPath = args[0];
                    args = args.Skip(1).ToArray();
                }
                AddArgs(args);
            }
        }
        /// <summary>
        /// 参数解析
        /// </summary>
        /// <param name="startFlag">起始标记</param>
        /// <param name="splitFlag">分隔符</param>
        /// <param name="headIsPath">是否第一个参数是路径</param>
        public CommandLineArgParser(string startFlag = "-", string splitFlag = ":", bool headIsPath = true)
            : this(new string[0], startFlag, splitFlag, headIsPath: false)
        {

        }
        /// <summary>
        /// 参数解析，参数默认值 <see cref="_startFlag"/> = "-"; <see cref="_splitFlag"/>= ":"
        /// </summary>
        public CommandLineArgParser()
            : this(new string[0])
        {

        }
        /// <summary>
        /// 运行原程序第一个参数的路径
        /// </summary>
        public string AppPath { get; set; }
        /// <summary>
        /// 获取参数的值
        /// </summary>
        /// <param name="key">key</param>
        /// <returns></returns>
        public string this[string key]
        {
            get
            {
                string value;
                // A missing key returns null. Keys match ignoring case, so "Name" and "name" are
                // the same entry.
                if (_args.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                // Setting a key replaces any value it already has.
                AddArgs(key, value);
            }
        }
        /// <summary>
        /// 命令行参数
        /// </summary>
        public string[] Args
        {
            get
            {
                var result = new List<string>(_args.Count);
                if (!string.IsNullOrEmpty(AppPath))
                {
                    // AppPath is written first, exactly as stored and without quoting.
                    result.Add(AppPath);
                }
                foreach (var pair in _args)
                {
                    // Example: key "out" with value "C:\My Dir" gives -out:"C:\My Dir". An entry
                    // under the empty key is written as "-:value".
                    string arg = string.Format("{0}{1}{2}{3}", _startFlag, pair.Key, _splitFlag, FormatValue(pair.Value));
                    result.Add(arg);
                }

                return result.ToArray();
            }
        }
        /// <summary>
        /// 命令行参数
        /// </summary>
        public string ArgString
        {
            get
            {
                var array = Array.ConvertAll(Args, arg => string.Format("{0}", arg));

                return string.Join(" ", array);
            }
        }
        /// <summary>
        /// 参数
        /// </summary>
        private readonly IDictionary<string, string> _args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// 使用 Windows 解析一个命令行
        /// </summary>
        /// <param name="lpCmdLine"></param>
        /// <param name="pNumArgs"></param>
        /// <returns></returns>
        [DllImport("shell32.dll", SetLastError = true)]
        static extern IntPtr CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);
        /// <summary>
        /// 释放内存资源
        /// </summary>
        /// <param name="hMem"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern IntPtr LocalFree(IntPtr hMem);
        /// <summary>
        /// 从参数中获取字符串的值
        /// </summary>
        /// <param name="key">空时，表示此值为默认的构造的值</param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetValueString(string key, string defaultValue = "")
        {
            return GetValue<string>(key, defaultValue);
        }
        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <param name="key">空时，表示此值为默认的构造的值</param>
        /// <param name="defaultValue">参数值</param>
        /// <typeparam name="T">要转换的类型 支持string、bool、byte+s、int+s、double、datetime</typeparam>
        /// <returns></returns>
        public T GetValue<T>(string key, T defaultValue = default(T))
        {
            string value = this[key];
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            // A missing or empty value returns defaultValue. Otherwise Convert.ChangeType uses the
            // current culture and throws FormatException or InvalidCastException for text that
            // does not convert to T.
            return (T)Convert.ChangeType(value, typeof(T));
        }
        /// <summary>
        /// 格式化参数的值
        /// </summary>
        /// <param name="value">格式化值</param>
        /// <returns>格式化值</returns>
        private object FormatValue(string value)
        {
            // A null or empty value becomes empty, so the argument ends right after the split
            // flag.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            //对所有引号进行转义
            value = value.Replace("\"", "\\\"");
            // Only a space triggers quoting.
            if (value.IndexOf(" ", StringComparison.Ordinal) == -1)
            {
                return value;
            }
            //末尾的反斜杠数量加倍
            value = Regex.Replace(value, @"(\\)+$", match => new string('\\', match.Value.Length * 2));
            // Doubling the trailing backslashes keeps the closing quote added below from being
            // read as escaped: C:\My Dir\ becomes "C:\My Dir\\".
            return string.Format("\"{0}\"", value);
        }
        /// <summary>
        /// 命令行参数
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ArgString;
        }
        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="args"></param>
        public void AddArgs(IEnumerable<string> args)
        {
            foreach (var arg in args)
            {
                string key;
                string value;
                // Null or empty arguments are skipped.
                if (Parse(arg, out key, out value))
                {
                    AddArgs(key, value);
                }
            }
        }
        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="arg"></param>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        private bool Parse(string arg, out string key, out string val)
        {
            key = string.Empty;
            val = string.Empty;
            if (string.IsNullOrEmpty(arg))
            {
                return false;
            }
            // The start flag is optional: "-a:1" and "a:1" both give key "a".
            if (!string.IsNullOrEmpty(_startFlag) && arg.StartsWith(_startFlag))
            {
                arg = arg.Substring(_startFlag.Length);
            }
            // Only the first split flag counts, compared ordinally: "a:b:c" gives key "a" and
            // value "b:c".
            int index = arg.IndexOf(_splitFlag, StringComparison.Ordinal);
            if (index == -1)
            {
                // Without a split flag the whole text becomes the value under the empty key.
                // Several such arguments overwrite one another, and only the last remains.
                val = arg;
            }
            else
            {
                key = arg.Substring(0, index);
                val = arg.Substring(index + _splitFlag.Length);
            }
            return true;
        }
        /// <summary>
        /// 添加参数值
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="values">值</param>
        public void AddArgs(string key, params string[] values)
        {
            // Each value overwrites the one before, so AddArgs("k", "a", "b") leaves "b". An empty
            // values array changes nothing.
            foreach (var value in values)
            {
                if (_args.ContainsKey(key))
                {
                    //这里采取静默处理
                    _args[key] = value;
                }
                else
                {
                    _args.Add(key, value);
                }
            }
        }
        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>添加成功返回true，如果已经存在指定存在返回false</returns>
        public bool TryAddArg(string key, object value)
        {
            // "{0}" turns null into an empty string.
            string stringValue = string.Format("{0}", value);
            string currValue;
            if (!_args.TryGetValue(key, out currValue))
            {
                _args.Add(key, stringValue);
                return true;
            }
            else if (string.IsNullOrEmpty(currValue))
            {
                // An existing key whose value is empty counts as free and is filled.
                _args[key] = stringValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void AddArg(string key, object value)
        {
            AddArgs(key, string.Format("{0}", value));
        }
        /// <summary>
        /// 移除参数
        /// </summary>
        /// <param name="keys"></param>
        public void RemoveArgs(params string[] keys)
        {
            foreach (var key in keys)
            {
                // Unknown keys are ignored.
                if (_args.ContainsKey(key))
                {
                    _args.Remove(key);
                }
            }
        }
        /// <summary>
        /// 将命令行分组解析
        /// </summary>
        /// <param name="unsplitArgumentLine"></param>
        /// <returns></returns>
        public static string[] SplitArgs(string unsplitArgumentLine)
        {
            int numberOfArgs;
            IntPtr ptrToSplitArgs;
            string[] splitArgs;

            // The line is split by the Windows rules for quotes and backslashes. An empty line
            // yields the current executable's path as the only element.
            ptrToSplitArgs = CommandLineToArgvW(unsplitArgumentLine, out numberOfArgs);

            // CommandLineToArgvW returns NULL upon failure.
            if (ptrToSplitArgs == IntPtr.Zero)
            {
                // SetLastError on the import lets Win32Exception pick up the error code of the
                // failed call.
                throw new ArgumentException("Unable to split argument.", new Win32Exception());
            }

            // Make sure the memory ptrToSplitArgs to is freed, even upon failure.
            try
            {
                splitArgs = new string[numberOfArgs];

                // ptrToSplitArgs is an array of pointers to null terminated Unicode strings.
                // Copy each of these strings into our split argument array.
                for (int i = 0; i < numberOfArgs; i++)
                {
                    // The block holds numberOfArgs pointers, IntPtr.Size bytes apart, so the same
                    // code works in 32- and 64-bit processes. Each string is copied out before
                    // LocalFree releases the block.
                    splitArgs[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(ptrToSplitArgs, i * IntPtr.Size));
                }

                return splitArgs;
            }
            finally
            {
                // Free memory obtained by CommandLineToArgW.
                LocalFree(ptrToSplitArgs);
            }
        }
    }
}
