/*
 * Static binding to the NlpriWrapper native library, declaring its entry points with ANSI string
 * marshalling and exposing managed wrappers. Init loads a word library and must precede
 * CreateNlpriHandle and any segmentation; Exit releases it. Wrappers that return text convert the
 * returned pointer with GetString, so a null pointer becomes null, and failures reported as false
 * or a zero handle become ApplicationException through ThrowLastErrorException, using the engine's
 * last error message. WordProcess holds the per-instance handles, while the user-word,
 * finer-segment, fingerprint and word-origin calls take no handle.
 */
namespace WordUtilities {
    using System;
    using System.Runtime.InteropServices;



    /// <summary>
    /// 分词系统
    /// </summary>
    public static class WordSystem {
        [DllImport("NlpriWrapper" , EntryPoint = "GetHandle" , CharSet = CharSet.Ansi)]
        internal static extern IntPtr GetHandle ( IntPtr handle );
        [DllImport("NlpriWrapper" , EntryPoint = "GetKeyWords" , CharSet = CharSet.Ansi)]
        private static extern IntPtr GetKeyWords ( IntPtr nlpriHandle , string /*const char **/ text , int maxKeyLimit , bool weightOut );
        [DllImport("NlpriWrapper" , EntryPoint = "GetNewWords" , CharSet = CharSet.Ansi)]
        private static extern IntPtr GetNewWords ( IntPtr nlpriHandle , string /*const char **/ text , int maxKeyLimit , bool weightOut );
        [DllImport("NlpriWrapper" , EntryPoint = "IsAvailable" , CharSet = CharSet.Ansi)]
        internal static extern bool IsAvailable ( IntPtr handle );
        [DllImport("NlpriWrapper" , EntryPoint = "ParagraphProcess" , CharSet = CharSet.Ansi)]
        private static extern IntPtr ParagraphProcess ( IntPtr nlpriHandle , string /*const char **/ line , bool postagged );
        [DllImport("NlpriWrapper" , EntryPoint = "SetAvailable" , CharSet = CharSet.Ansi)]
        internal static extern bool SetAvailable ( IntPtr nlpriHandle , bool available );
        /// <summary>
        /// Supplies the handle CreateNlpriHandle hands out; zero is treated as no handle being
        /// obtainable.
        /// </summary>
        [DllImport("NlpriWrapper" , EntryPoint = "XCNLPIR_GetActiveInstance" , CharSet = CharSet.Ansi)]
        private static extern IntPtr XCNLPIR_GetActiveInstance ();

        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_AddUserWord" , CharSet = CharSet.Ansi)]
        private static extern
        bool XNLPIR_AddUserWord (/*const char **/  string word );

        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_Exit" , CharSet = CharSet.Ansi)]
        private static extern  bool XNLPIR_Exit ();
        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_FinerSegment" , CharSet = CharSet.Ansi)]
        internal static extern IntPtr XNLPIR_FinerSegment ( string /*const char **/ text );
        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_FingerPrint" , CharSet = CharSet.Ansi)]
        internal static extern long XNLPIR_FingerPrint (/*const char **/ string text );
        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_GetEngWordOrign" , CharSet = CharSet.Ansi)]
        private static extern IntPtr XNLPIR_GetEngWordOrign ( string /*const char **/ text );
        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_GetLastErrorMsg" , CharSet = CharSet.Ansi)]
        private static extern IntPtr XNLPIR_GetLastErrorMsg ();
        [DllImport("NlpriWrapper" , EntryPoint = "XNLPIR_Init" , CharSet = CharSet.Ansi)]
        private static extern bool  XNLPIR_Init ( string /*const char **/ dbpath , int encode );

        /// <summary>
        /// 添加新词
        /// </summary>
        /// <returns>添加成功的词数量</returns>
        /// <remarks>
        /// bug : 不要添加包含宿主词语 , 比如 "丹东" , 就不要添加 "丹东市"
        /// bug2:添加使用的XNLPIR_AddUserWord()函数实际并不生效
        ///      必须使用XNLPIR_ReadUserDict(), 这个函数必须要有一个文件路径, 而且必须以UTF8编码不带BOM格式编写
        ///      建议先另外编写格式正确的文件, 调用XNLPIR_ReadUserDict(myfile)函数添加如词库
        /// </remarks>
        public static int AddNewWords ( params string [] words ) {
            // Words containing a space are wrapped in brackets before being added, so "New York"
            // becomes "[New York]"; the count is the number of calls that returned true. A null
            // array throws at once, and a null element throws after the earlier words were already
            // passed.
            return
            Array.FindAll (
                Array.ConvertAll ( words , word =>
                    XNLPIR_AddUserWord ( word.IndexOf ( ' ' ) == -1 ? word : string.Format ( "[{0}]" , word ) ) ) , result => result
            ).Length;
        }
        internal static IntPtr CreateNlpriHandle () {
            var handle = XCNLPIR_GetActiveInstance ();
            // ThrowLastErrorException always throws, so the return is reached only with a non-zero
            // handle.
            if (handle == IntPtr.Zero)
                ThrowLastErrorException ( "无法获取可用的分词器" );
            return handle;
        }
        /// <summary>
        /// 释放分词的词库
        /// </summary>
        public static void Exit () {
            // A false result becomes an exception carrying the engine's last error message.
            if (XNLPIR_Exit ())
                return;
            ThrowLastErrorException ();
        }
        /// <summary>
        /// 获取英文单词原型
        /// </summary>
        /// <remarks>
        /// bug : 会发生乱码
        ///       必须要传入UTF8编码的文本串 , 否则也会乱码
        /// </remarks>
        public static string GetEnglishWordOrign ( string text ) {
            var origin = GetString ( XNLPIR_GetEngWordOrign ( text ) );
            // A null or whitespace result returns the input text unchanged.
            return string.IsNullOrWhiteSpace ( origin ) ? text : origin;
        }
        /// <summary>
        /// 更细粒度切分语句，只返回切分后的词列表
        /// </summary>
        public static string [] GetFinerSegment ( string text ) {
            // The engine output is separated by '#'. When there are no pieces (or no output), the
            // whole input comes back as the only element, so the result is never empty.
            var strings = ( GetString ( XNLPIR_FinerSegment ( text ) ) ?? string.Empty ).Split ( new [] { '#' } , StringSplitOptions.RemoveEmptyEntries );
            // Example: "甲#乙##" returns two elements, and output made only of '#' characters
            // returns the input itself.
            return strings.Length == 0 ? new []{
                text
            } : strings;
        }
        /// <summary>
        /// 获取指纹
        /// </summary>
        /// <returns>指纹值(>0成功，<0失败)</returns>
        /// <remarks>
        /// bug : 返回的是负数 , 估计实现方式不对 , 看不出可用性 
        /// </remarks>
        public static long GetFingerPrint ( string text ) {
            // The value is passed through unchanged; checking its sign is left to the caller.
            return XNLPIR_FingerPrint ( text );
        }
        /// <summary>
        /// 获取关键词
        /// </summary>
        internal static string GetKeyWords ( IntPtr nlpriHandle , string allText , int maxNumber ) {
            // weightOut is true so each entry carries word/type/weight, the format WordProcess
            // parses.
            return GetString ( GetKeyWords ( nlpriHandle , allText , maxNumber , true ) );
        }
        /// <summary>
        /// 返回分词错误信息
        /// </summary>
        public static string GetLastErrorMessage () {
            // Null when the engine gives no message; ThrowLastErrorException then uses its
            // fallback text.
            return GetString ( XNLPIR_GetLastErrorMsg () );
        }
        internal static string GetNewWords ( IntPtr nlpriHandle , string allText , int maxnumber ) {
            return GetString ( GetNewWords ( nlpriHandle , allText , maxnumber , true ) );
        }
        /// <summary>
        /// 从非托管空间调用结果中获取实际字符
        /// </summary>
        private static string GetString ( IntPtr pointer ) {
            // Copies the native ANSI string into a managed string; a zero pointer becomes null,
            // which callers treat as no result.
            return pointer == IntPtr.Zero ? null : Marshal.PtrToStringAnsi ( pointer );
        }
        /// <summary>
        /// 执行词库的初始化操作
        /// </summary>
        /// <param name="libDirectory">词库路径</param>
        public static void Init ( string libDirectory ) {
            // Both checks throw FileNotFoundException even though directories are tested, with the
            // missing path as the file name.
            if (!System.IO.Directory.Exists ( libDirectory ))
                throw new System.IO.FileNotFoundException ( "词库目录不存在" , libDirectory );
            // The library directory must contain a Data subfolder before the engine is asked to
            // load it.
            var dataDir = System.IO.Path.Combine ( libDirectory , "Data" );
            if (!System.IO.Directory.Exists ( dataDir ))
                throw new System.IO.FileNotFoundException ( "词库目录格式不正确" , dataDir );
            // The encoding argument is passed as 0; a false result throws with the engine's error
            // message.
            if (XNLPIR_Init ( libDirectory , 0 ))
                return;
            ThrowLastErrorException ();
        }
        internal static string ParagraphProcess ( IntPtr nlpriHandle , string allText ) {
            // postagged is true so every word comes back with its tag, as SplitWordRegex in
            // WordProcess expects.
            return GetString ( ParagraphProcess ( nlpriHandle , allText , true ) );
        }
        /// <summary>
        /// Entry point for the multi-file keyword run in WordProcess.
        /// </summary>
        internal static void Test () {
            WordProcess.TestThread ();
        }

        /// <summary>
        /// Always throws; the engine's message wins, and errorMessage is used only when that
        /// message is null or blank.
        /// </summary>
        private static void ThrowLastErrorException ( string errorMessage = "未知错误" ) {
            var message = GetLastErrorMessage ();
            message = string.IsNullOrWhiteSpace ( message ) ? errorMessage : message;
            throw new ApplicationException ( message );
        }

        /// <summary>
        /// Any exception from Exit is caught and handed back through error instead of being thrown;
        /// the result is true when the engine shut down.
        /// </summary>
        public static bool TryExit ( out Exception error ) {
            error = null;
            try {
                Exit ();
            }
            catch (Exception ex) {
                error = ex;
            }
            // error stays null only when Exit returned normally.
            return error == null;
        }
    }
}
