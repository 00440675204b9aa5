/*
 * Guesses the text encoding of bytes, a stream or a file with the Ude charset detector. When the
 * guess is missing or weak, it returns the caller's default, or Encoding.Default if none is given.
 * The byte and file methods only wrap their input in a stream for GetStreamCharset.
 */
using System.IO;
using System.Text;
using Ude;
using Ude.Core;

namespace X.CommLib.Office
{
    public class FileCharsetDetector
    {
        public Encoding GetBytesCharset(byte[] bytes, Encoding defaultEncoding = null)
        {
            // The array is wrapped read-only, and the stream is disposed after detection.
            using (MemoryStream memoryStream = new MemoryStream(bytes, false))
            {
                return GetStreamCharset(memoryStream, defaultEncoding);
            }
        }

        public Encoding GetStreamCharset(Stream reader, Encoding defaultEncoding = null)
        {
            CharsetDetector detector = new CharsetDetector();
            detector.Feed(reader);
            detector.DataEnd();
            // A guess with confidence of 0.5 or lower is discarded: 0.5 falls back to the default,
            // 0.51 is used.
            if (detector.Charset == null || detector.Confidence <= 0.5)
            {
                return defaultEncoding ?? Encoding.Default;
            }
            // GetEncoding throws if the runtime does not know the detected name.
            return Encoding.GetEncoding(detector.Charset);
        }

        /// <summary>
        /// 根据文件判断出编码
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="defaultEncoding"></param>
        /// <returns></returns>
        public Encoding GetFileCharset(string filePath, Encoding defaultEncoding = null)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return GetStreamCharset(stream, defaultEncoding);
            }
        }
    }
}
