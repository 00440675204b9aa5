/*
 * Computes hash bytes for a file, a stream or a byte array with a HashAlgorithm, using MD5 when
 * none is given, and compares two hash results byte by byte. The static GetHashcode helpers build
 * a short-lived instance and dispose it, and disposal clears the algorithm, so an algorithm passed
 * to them is cleared after that one use. After Dispose the Algorithm property is null, so instance
 * hashing must happen before disposal.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace X.CommLib.IO
{
    public class HashCodeCreater : IDisposable
    {

        public HashCodeCreater():this(null)
        {
        }

        public HashCodeCreater(HashAlgorithm hashAlgorithm)
        {
            Algorithm = hashAlgorithm ?? new MD5CryptoServiceProvider();
        }

        ~HashCodeCreater()
        {
            Dispose(false);
        }

        public HashAlgorithm Algorithm { get; set; }

        public bool AutoCloseHashAlgorithm { get; set; }

        public static byte[] GetHashcode(string localPath, HashAlgorithm hashAlgorithm =null)
        {
            using (var creator = new HashCodeCreater(hashAlgorithm))
            {
                return creator.GetHashCode(localPath);
            }
        }

        public static byte[] GetHashcode(Stream stream, HashAlgorithm hashAlgorithm = null)
        {
            using (var creator = new HashCodeCreater(hashAlgorithm))
            {
                return creator.GetHashCode(stream);
            }
        }

        public static byte[] GetHashcode(byte[] source, HashAlgorithm hashAlgorithm = null)
        {
            using (var creator = new HashCodeCreater(hashAlgorithm))
            {
                return creator.GetHashCode(source);
            }
        }

        /// <summary>
        /// Returns true only for equal length and equal bytes at every index; {1,2} against {1,3}
        /// returns false at index 1, and a null argument throws at the Length check.
        /// </summary>
        public static bool IsSameHashCode(byte[] hashCode1, byte[] hashCode2)
        {
            if (hashCode1.Length != hashCode2.Length)
            {
                return false;
            }

            for (int i = 0; i < hashCode1.Length; i++)
            {
                byte a = hashCode1[i];
                byte b = hashCode2[i];
                if (a != b)                
                {
                    return false;
                }
            }
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The file is opened read-only and closed after hashing, and a missing path throws from
        /// File.OpenRead.
        /// </summary>
        public byte[] GetHashCode(string filePath)
        {
            using (var file = File.OpenRead(filePath))
            {
                return GetHashCode(file);
            }
        }

        public byte[] GetHashCode(Stream stream)
        {
            return Algorithm.ComputeHash(stream);
        }

        public byte[] GetHashCode(byte[] source)
        {
            return Algorithm.ComputeHash(source);
        }

        /// <summary>
        /// Only the disposing path clears the algorithm, and the finalizer touches no managed
        /// object. Algorithm is set to null before Clear, so a second Dispose finds null and does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var algorithm = Algorithm;
                Algorithm = null;
                if (algorithm != null)
                {
                    algorithm.Clear();
                }
            }
        }


    }
}
