/*
 * Maps part-of-speech tags from the segmenter to Chinese descriptions for WordInfo. The exact tags
 * n_new and n_newword are tested first because they begin with 'n' and would otherwise read as
 * nouns; every other tag is described by its first letter alone.
 */
namespace WordUtilities {
    public static class WordType {
        public static string GetWordDescription ( string type ) {
            if (string.IsNullOrEmpty ( type ))
                return string.Empty;
            if (IsNew ( type ))
                return "新词";
            if (IsNewWord ( type ))
                return "新单词";
            // Only the first character decides, so "ns" and "nr" both give 名词 and "vn" gives 动词;
            // matching is case-sensitive, so an uppercase tag falls to the default.
            switch (type [ 0 ]) {
            case 'n':
                return "名词";
            case 't':
                return "时间词";
            case 's':
                return "处所词";
            case 'f':
                return "方位词";
            case 'v':
                return "动词";
            case 'a':
                return "形容词";
            case 'b':
                return "区别词";
            case 'z':
                return "状态词";
            case 'r':
                return "代词";
            case 'm':
                return "数词";
            case 'q':
                return "量词";
            case 'd':
                return "副词";
            case 'p':
                return "介词";
            case 'c':
                return "连词";
            case 'u':
                return "助词";
            case 'e':
                return "叹词";
            case 'y':
                return "语气词";
            case 'o':
                return "拟声词";
            case 'h':
                return "前缀";
            case 'k':
                return "后缀";
            case 'x':
                return "字符串";
            case 'w':
                return "标点符号";
            case 'g':
                return "名词";
            // Unknown first letters return the tag itself rather than an empty string.
            default:
                return type;
            }
        }
        public static bool IsNew ( string type ) {
            // Exact, case-sensitive ordinal match; a null type gives false.
            return string.CompareOrdinal ( type , "n_new" ) == 0;
        }
        public static bool IsNewWord ( string type ) {
            return string.CompareOrdinal ( type , "n_newword" ) == 0;
        }
    }
}
