/*
 * Wraps one native segmenter handle and turns the engine's text output into Keyword and WordInfo
 * arrays. CreateWordProcess takes a handle from WordSystem, which must already be initialized.
 * GetKeyWords, GetNewWords and SplitWords pass text through WordSystem and parse the returned
 * strings with two regular expressions, and GetKeyWords reuses SplitWords to fill in degrees the
 * engine left out. Dispose, or the finalizer, marks the handle available again. The private test
 * routines and TestThread initialize the library, run these methods over text files and call
 * WordSystem.Exit when done.
 */
namespace WordUtilities {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class WordProcess : IDisposable {

        /// <summary>
        /// Set once at construction, read-only, and passed to every native call this instance
        /// makes.
        /// </summary>
        private readonly IntPtr nlpriHandle;
        private WordProcess ( IntPtr handle ) {
            nlpriHandle = handle;
        }
        /// <summary>
        /// 非托管分词器
        /// </summary>
        public IntPtr Handle { get { return WordSystem.GetHandle ( nlpriHandle ); } }
        /// <summary>
        /// 指示 nlpir 分词系统实例是否已被使用
        /// 只有当实例未被使用时 , 才可以获取实例句柄
        /// </summary>
        public bool Used { get { return !WordSystem.IsAvailable ( nlpriHandle ); } }
        public void Dispose () {
            Dispose ( true );
            // Dispose(true) has already released the handle, so the finalizer is suppressed to
            // keep it from releasing it a second time.
            GC.SuppressFinalize ( this );
        }
        public static WordProcess CreateWordProcess () {
            return new WordProcess ( WordSystem.CreateNlpriHandle () );
        }

        /// <summary>
        /// 释放分词器实例
        /// </summary>
        protected virtual void Dispose ( bool disposing ) {
            // disposing is not checked, so the same release runs from Dispose and from the
            // finalizer.
            if (nlpriHandle != IntPtr.Zero)
                WordSystem.SetAvailable ( nlpriHandle , true );
        }
        /// <summary>
        /// 获取文本中的关键词
        /// </summary>
        public Keyword [] GetKeyWords ( string allText , int maxNumber = 10000 ) {
            // Null, empty or whitespace-only text returns an empty array without calling the
            // engine.
            if (string.IsNullOrWhiteSpace ( allText ))
                return new Keyword [ 0 ];
            var keyWords = WordSystem.GetKeyWords ( nlpriHandle , allText , maxNumber );
            var keyWordSet = ParseKeywords ( keyWords );
            // Degrees are recounted only when no keyword got one from the engine; TrueForAll is
            // also true for an empty array, so text yielding no keywords is still segmented.
            if (Array.TrueForAll ( keyWordSet , keyword => keyword.Degree <= 0 ))
                this.UpdateWordDegree ( keyWordSet , allText );
            return keyWordSet;
        }
        /// <summary>
        /// Counts how often each segmented word occurs in the text, then sets each keyword's Degree
        /// to that count, or 1 when the keyword is not among the segmented words. Example: a
        /// segmentation "中国/ns 经济/n 中国/ns " gives 中国 a degree of 2 and 经济 a degree of 1.
        /// </summary>
        private void UpdateWordDegree ( IEnumerable<Keyword> keywords , string allText ) {
            var wordDic = new Dictionary<string , int> ();
            foreach (var word in this.SplitWords ( allText )) {
                int count;
                // TryGetValue leaves count at 0 for an unseen word, so its first occurrence stores
                // 1.
                wordDic.TryGetValue ( word.Word , out count );
                wordDic [ word.Word ] = count + 1;
            }
            foreach (var keyword in keywords) {
                int degree;
                keyword.Degree = wordDic.TryGetValue ( keyword.Word , out degree ) ? degree : 1;
            }
        }
        /// <summary>
        /// 获取新词
        /// </summary>
        public Keyword [] GetNewWords ( string allText , int maxnumber = 10000 ) {
            // Unlike GetKeyWords there is no whitespace check, so any text goes to the engine.
            var newWords = WordSystem.GetNewWords ( nlpriHandle , allText , maxnumber );
            // Only entries whose type is exactly n_new or n_newword are kept; other tagged words
            // in the engine output are dropped.
            return Array.FindAll ( ParseKeywords ( newWords ) , keyword => keyword.IsNew || keyword.IsNewWord );
        }
        /// <summary>
        /// 解析关键词列表
        /// </summary>
        private Keyword [] ParseKeywords ( string result ) {
            // A null string means the engine returned a null pointer; it yields an empty array.
            if (result == null)
                return new Keyword [ 0 ];
            // Matches are found left to right; text that fits no word/type/weight# pattern is
            // skipped rather than reported.
            var matchResults = ParseKeywordRegex.Matches ( result );
            // Example: "中国/ns/12.5/3#" gives Word 中国, Type ns, Weight 12.5 and Degree 3, while
            // "经济/n/8.1#" gives Degree 0.
            Func<Match , Keyword> parseKeywrod = match => {
                                                     var degreeGroup = match.Groups [ "degree" ];
                                                     // Weight is parsed with the invariant culture so a
                                                     // '.' decimal point works in every locale; a missing
                                                     // degree group becomes 0, which GetKeyWords treats
                                                     // as not supplied.
                                                     return new Keyword {
                                                         Word = match.Groups [ "word" ].Value ,
                                                         Type = match.Groups [ "type" ].Value ,
                                                         Weight = double.Parse ( match.Groups [ "weight" ].Value , System.Globalization.CultureInfo.InvariantCulture ) ,
                                                         Degree = degreeGroup.Success ? int.Parse ( degreeGroup.Value ) : 0
                                                     };
                                                 };
            return matchResults.Cast<Match> ()
                .Select ( matchResult => new { matchResult , keyword = parseKeywrod ( matchResult ) } )
                .Where ( parsed => parsed.keyword != null )
                .Select ( parsed => parsed.keyword ).ToArray ();
        }
        /// <summary>
        /// 分离全文的词组
        /// </summary>
        public WordInfo [] SplitWords ( string allText ) {
            // The engine is asked for tagged output, which SplitWordRegex expects as
            // space-terminated word/type pairs.
            var splitWordResult = WordSystem.ParagraphProcess ( nlpriHandle , allText );
            // A null pointer from the engine yields an empty array.
            if (splitWordResult == null)
                return new WordInfo [ 0 ];
            var matchResults = SplitWordRegex.Matches ( splitWordResult );
            Func<Match , WordInfo> parseWord = match => {
                                                      return new WordInfo {
                                                          Word = match.Groups [ "word" ].Value ,
                                                          Type = match.Groups [ "type" ].Value
                                                      };
                                                  };
            return matchResults.Cast<Match> ()
                .Select ( matchResult => new { matchResult , word = parseWord ( matchResult ) } )
                .Where ( parsed => parsed.word != null )
                .Select ( parsed => parsed.word ).ToArray ();
        }

        /// <summary>
        /// 匹配关键词
        /// </summary>
        private static readonly Regex ParseKeywordRegex =
            new Regex ( @"(?<word>[^/]+)/(?<type>[^/]+)/(?<weight>[-\d.]+)(/(?<degree>[\d]+))?#" ,
                        RegexOptions.Compiled );
        /// <summary>
        /// A pair is matched only when followed by a space. The word group is greedy, so "a/b/c "
        /// splits into word "a/b" and type "c".
        /// </summary>
        private static readonly Regex SplitWordRegex =
            new Regex ( @"(?<word>[^ ]+)/(?<type>[^ ]+) " ,
                        RegexOptions.Compiled );

        /// <summary>
        /// Loads the word library from a fixed directory; it has to run before any handle is
        /// created.
        /// </summary>
        private static void TestInitWordSystem () {

            WordSystem.Init ( @"E:\Apps\X.Codes\WordUtilities\KeywordExtractor\bin\x86\Debug\KeyLibrary" );
        }
        /// <summary>
        /// Extracts keywords from growing prefixes of one file, each 1,048,576 characters longer
        /// than the last, printing each keyword on its own line.
        /// </summary>
        private static void TestLargeFile () {
            try {

                const int blockLength = 1048576;
                int k = 1;
                var str = System.IO.File.ReadAllText ( @"d:\Users\sampleuser\Desktop\分词测试\us_goods.txt" );
                Console.WriteLine ( string.Format ( "文章长度：{0}" , str.Length ) );
                Console.WriteLine ( "初始化词库" );
                TestInitWordSystem ();

                using (var wordProcess = WordProcess.CreateWordProcess ()) {
                    // The post-increment test ends the loop after the pass with k equal to 51, so
                    // at most 51 prefixes are processed.
                    do {
                        var currentLength = blockLength * k;
                        // Example: for a 2,500,000-character text the prefixes are 1,048,576, then
                        // 2,097,152, then the whole text once 3,145,728 exceeds the length.
                        var currentCount = Math.Min ( currentLength , str.Length );
                        var currentStr = str.Substring ( 0 , currentCount );
                        Console.WriteLine ( string.Format ( "测试长度 {0}" , currentStr.Length ) );
                        Array.ForEach ( wordProcess.GetKeyWords ( currentStr , 10000 ) , Console.WriteLine );
                        Console.WriteLine ();
                        // Stops after the pass that already used the whole text; when the prefix
                        // length equals the text length exactly, one more pass runs on the same
                        // full text.
                        if (currentLength > str.Length)
                            break;
                    } while (k++ != 51);
                }


            }
            finally {
                Console.WriteLine ( "释放词库" );
                // Runs even when initialization or extraction throws, so the library is released
                // on that path too.
                WordSystem.Exit ();
            }
        }
        /// <summary>
        /// Runs the segmenter over every .txt file under a 分词测试 folder on the desktop, subfolders
        /// included, collecting distinct keywords case-insensitively and printing their count.
        /// </summary>
        internal static void TestThread () {

            // Local switches choose what each file produces: segmented words and new words are
            // printed, keywords go into the set.
            var enableSplitWords = false;
            var enableKeyWords = true;
            var enableNewWords = false;

            var files = System.IO.Directory.GetFiles (
                System.IO.Path.Combine (
                    Environment.GetFolderPath ( Environment.SpecialFolder.Desktop ) ,
                    @"分词测试" ) , "*.txt" , System.IO.SearchOption.AllDirectories );
            var keywordHashSet = new HashSet<string> ( StringComparer.OrdinalIgnoreCase );
            try {
                TestInitWordSystem ();
                // Each call creates its own WordProcess and disposes it before returning, so every
                // file takes a handle and gives it back.
                Func<string , System.Threading.CancellationToken , bool> processFile = ( path , token ) => {
                                                                                                 using (var wordProcess = CreateWordProcess ()) {
                                                                                                     var str = System.IO.File.ReadAllText ( path );
                                                                                                     if (enableSplitWords)
                                                                                                         Array.ForEach ( wordProcess.SplitWords ( str ) , Console.WriteLine );
                                                                                                     if (enableKeyWords)
                                                                                                         Array.ForEach ( wordProcess.GetKeyWords ( str , 10000 ) , AddKeyword );
                                                                                                     if (enableNewWords)
                                                                                                         Array.ForEach ( wordProcess.GetNewWords ( str , 10000 ) , Console.WriteLine );
                                                                                                     return true;
                                                                                                 }
                                                                                             };
                Console.WriteLine ( "文件总数：" + files.Length );

                var watcher = new X.CommLib.IO.StopWatcher(name:"处理速度" );
                watcher.Start ( "启动" );

                new X.CommLib.Threader.TaskWorkHelper ()
                    .RunTaskWorks<string , bool> (
                    processFile ,
                    files , 20 , 4
                    );
                watcher.Stop ( "停止" );
                Console.WriteLine ( "共有关键词 {0}个" , keywordHashSet.Count );
            }
            finally {
                // Exit runs whether initialization, a file or the timer failed, so the library is
                // released on every path.
                WordSystem.Exit ();
            }
            // Per-keyword callback; only the word text is stored, so the same word with different
            // types counts once.
            void AddKeyword ( Keyword keyword ) {
                keywordHashSet.Add ( keyword.Word );
            }
        }

        /// <summary>
        /// Releases the handle when Dispose was never called.
        /// </summary>
        ~WordProcess () {
            Dispose ( false );
        }
    }
}
