/*
 * Holds a word and its part-of-speech tag; the description and both new-word flags are recomputed
 * from Type through WordType on every read, so they follow any later change to Type.
 */
namespace WordUtilities {
    public class WordInfo {
        public string Word {
            get;
            set;
        }
        public string TypeDescription { get {
                return WordType.GetWordDescription ( Type );
            } }

        public bool IsNew { get {
                return WordType.IsNew ( Type );
            } }

        public bool IsNewWord { get {
                return WordType.IsNewWord ( Type );
            } }

        public string Type {
            get;
            set;
        }

        public override string ToString () {
            return string.Join ( "\t" , new string [] {
                this.Word ,
                this.Type ,
                this.TypeDescription
            } );
        }
    }
}
