/*
 * Stores an object on disk encrypted with a symmetric algorithm. WriteData serializes and encrypts
 * the object into memory, wraps the ciphertext with its IV and optionally its key in a DataInfo,
 * and writes that DataInfo as a binary file. ReadData reverses these steps. Key, Provider and
 * SaveKey are shared state: a non-empty Key on the instance always takes precedence over a key
 * stored in the file.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using X.CommLib.Miscellaneous;
using System.Security;

namespace X.CommLib.Securities
{
    /// <summary>
    /// 加密数据存储
    /// </summary>
    public class EncryptedDataStore
    {
        /// <summary>
        /// 加密数据
        /// </summary>
        [Serializable]
        public class DataInfo
        {
            /// <summary>
            /// 数据
            /// </summary>
            public byte[] Data;
            
            /// <summary>
            /// 向量
            /// </summary>
            public byte[] Iv;
            /// <summary>
            /// 密匙
            /// </summary>
            public byte[] Key;
        }
        /// <summary>
        /// 加密算法密匙
        /// </summary>
        public byte[] Key { get; set; }
        /// <summary>
        /// 加密算法提供
        /// </summary>
        public SymmetricAlgorithm Provider { get; set; }
        /// <summary>
        /// 是否保持密匙
        /// </summary>
        public bool SaveKey { get; set; }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="filePath">数据文件路径</param>
        /// <returns>读取到的数据</returns>
        public T ReadData<T>(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                // The file holds a serialized DataInfo rather than the payload; the payload is
                // decrypted afterwards with the key chosen by GenerateKey(DataInfo).
                DataInfo info = ObjectDetailOutput.LoadFromBinaryStream<DataInfo>(stream);

                return DecodeData<T>(info);
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="filePath">数据文件路径</param>
        /// <param name="obj">待存储的数据</param>
        public void WriteData(string filePath,object obj)
        {
            DataInfo info = GenerateDataInfo(obj);
            ObjectDetailOutput output = new ObjectDetailOutput(info);
            output.SaveToBinaryFile(filePath);
        }

        private T DecodeData<T>(DataInfo dataInfo)
        {
            // Reading must use the same algorithm as writing; with Provider unset, both sides
            // default to Triple DES.
            SymmetricAlgorithm provider = GetProvider();
            // The key stored in the file is used only when Key is unset or empty. A file written
            // with SaveKey false can therefore only be read after setting the same Key.
            byte[] key = GenerateKey(dataInfo);
            byte[] iv = dataInfo.Iv;
            
            using (MemoryStream stream = new MemoryStream(dataInfo.Data,false))
            {
                return ObjectDetailOutput.LoadEncryptedStream<T>(stream, key, iv, provider);
            }
            
        }
        private DataInfo GenerateDataInfo(object obj)
        {
            SymmetricAlgorithm provider = GetProvider();
            // Each write draws a fresh IV, which is stored beside the ciphertext.
            byte[] key = GenerateKey(provider);
            byte[] iv = GenerateIv(provider);
            byte[] data;
            using (MemoryStream stream = new MemoryStream())
            {
                ObjectDetailOutput output = new ObjectDetailOutput(obj);
                output.SaveToEncryptedStream(stream, key, iv, provider);

                data = stream.ToArray();
            }

            return new DataInfo()
            {
                Key=SaveKey ? key : new byte[] { },
                Iv=iv,
                Data=data,
            };
        }

        private byte[] GenerateIv(SymmetricAlgorithm provider)
        {
            // GenerateIV changes the provider's IV, so a shared Provider is left holding the IV of
            // the last write.
            provider.GenerateIV();
            return provider.IV;
        }

        private byte[] GenerateKey(SymmetricAlgorithm provider)
        {
            byte[] key = this.Key;
            // A null or empty Key triggers generation with the provider's default key size.
            if(key==null||key.Length==0)
            {
                provider.GenerateKey();
                key = provider.Key;
                // The generated key is kept in Key, so the data stays readable when it is not saved.
                this.Key = key;
            }
            return key;
        }

        private byte[] GenerateKey(DataInfo dataInfo)
        {
            byte[] key = this.Key;
            if (key != null && key.Length > 0)
            {
                return key;
            }
            return dataInfo.Key;
        }

        /// <summary>
        /// 返回加密算法
        /// </summary>
        /// <returns></returns>
        private SymmetricAlgorithm GetProvider()
        {
            // Without a Provider, every call creates a new Triple DES instance.
            return this.Provider ?? new TripleDESCryptoServiceProvider();
        }
    }
}
