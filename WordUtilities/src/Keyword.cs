/*
 * Keyword result carrying a weight and an occurrence degree; ToString prints word, type,
 * description, weight and degree as one tab-separated line.
 */
namespace WordUtilities {
    public class Keyword : WordInfo {
        public double Weight {
            get;
            set;
        }
        public int Degree {
            get;
            set;
        }
        public override string ToString() {
            return string.Join("\t", new object[] {
                Word,
                Type,
                TypeDescription,
                Weight,
                Degree
            });
        }
    }
}
