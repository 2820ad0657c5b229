/*
 * Converts objects to and from XML, either in a file (Save/Load) or in a string (ToXml/FromXml)
 * with XmlSerializer, and to and from an uppercase hex string of BinaryFormatter bytes
 * (ToBinary/FromBinary). Each pair reads back what its partner writes, and no method keeps state
 * between calls.
 */
using System;
using System.IO;

using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Text;
namespace DotNet.Utilities
{
    /// <summary>
    /// 序列化帮助类
    /// </summary>
    public class SerializeHelper
    {
        /// <summary>
        /// Instancializes a new SerializeHelper.
        /// </summary>
        public SerializeHelper() { }
         
        #region 保存对象到文件
        /// <summary>
        /// 保存对象到文件
        /// </summary>
        public void Save(object obj, string filename)
        {
            FileStream fileStream = null;
            try
            {
                // FileMode.Create replaces any existing file, and FileShare.ReadWrite lets other
                // handles read or write it while this one is open.
                fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                // The serializer is built from the runtime type, so a null obj throws here, after
                // the file has already been created empty.
                XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
                xmlSerializer.Serialize(fileStream, obj);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so the file handle is released even when
                // serialization throws.
                if (fileStream != null) fileStream.Close();
            }
        }
        #endregion

        #region 创建实体对象
        /// <summary>
        /// 创建实体对象
        /// </summary>
        public object Load(Type type, string filename)
        {
            FileStream fileStream = null;
            try
            {
                // FileMode.Open throws if the file does not exist; the caller casts the returned
                // object to the type it passed in.
                fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlSerializer xmlSerializer = new XmlSerializer(type);
                return xmlSerializer.Deserialize(fileStream);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fileStream != null) fileStream.Close();
            }
        }

        #endregion

        #region 序列化对象为Xml字符串
        /// <summary>
        /// 序列化对象为Xml字符串
        /// </summary>
        /// <typeparam name="T">需要序列化的类型</typeparam>
        /// <param name="item">需要序列化对象</param>
        /// <returns>序列化后的Xml字符串</returns>
        public string ToXml<T>(T item)
        {            
            // As in Save, the runtime type of item is used rather than T, so a null item throws.
            XmlSerializer xmlSerializer = new XmlSerializer(item.GetType());
            StringBuilder sb = new StringBuilder();
            // Writing into a StringBuilder makes the XML header declare utf-16 encoding.
            using (XmlWriter xw = XmlWriter.Create(sb))
            {
                xmlSerializer.Serialize(xw, item);
                return sb.ToString();
            }
        }
        #endregion

        #region 反序列化xml到对象
        /// <summary>
        /// 反序列化xml到对象
        /// </summary>
        /// <typeparam name="T">需要反序列化的类型</typeparam>
        /// <param name="str">需要反序列化的字符串</param>
        /// <returns>反序列化后的对象</returns>
        public T FromXml<T>(string str)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            // Clearing XmlResolver keeps the reader from fetching external DTDs or entities named
            // in the input.
            using (XmlReader xr = new XmlTextReader(new StringReader(str)) { XmlResolver = null })
            {
                return (T)xmlSerializer.Deserialize(xr);
            }            
        }

        #endregion


        #region 序列化成二进制字符串
        /// <summary>
        /// 序列化对象为二进制码字符串
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="item">对象实体</param>
        /// <returns>对象的二进制码字符串</returns>
        public static string ToBinary<T>(T item)
        {            
            BinaryFormatter formatter = new BinaryFormatter();
            
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, item);
                // Serialize leaves the position at the end, so it is rewound before the bytes are
                // copied out.
                stream.Position = 0;
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in buffer)
                {
                    // Each byte becomes two uppercase hex digits, so 10 gives "0A" and 255 gives
                    // "FF", and the string is twice as long as the byte array.
                    sb.Append(string.Format("{0:X2}", b));
                }
                return sb.ToString();
            }
        }


        /// <summary>
        /// 二进制码字符串反序列化成对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="str">二进制码字符串</param>
        /// <returns>对象的实例</returns>
        public static T FromBinary<T>(string str)
        {
            // Reads two characters per byte; an odd trailing character is ignored, so "0AF" yields
            // the single byte 0x0A, and a non-hex pair makes Convert.ToInt32 throw a
            // FormatException.
            int length = str.Length / 2;
            byte[] buffer = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int j = Convert.ToInt32(str.Substring(i * 2, 2), 16);
                buffer[i] = (byte)j;
            }
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                return (T)formatter.Deserialize(stream);
            }
        }

        #endregion

       
    }
}
