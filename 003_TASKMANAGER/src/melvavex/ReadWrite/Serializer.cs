/*
 * Wraps XmlSerializer so that an object of type T can be written as XML to a file, a stream, a
 * byte array or a string, and read back from the same four kinds of source. Every overload funnels
 * into the Stream-based Save or Load, and each of those calls builds a new serializer for T.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace TASK_MANAGER.melvavex.ReadWrite
{
    internal static class Serializer
    {
        static XmlSerializer getSerializer<T>()
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            return ser;
        }

        public static void Save<T>(T o, string fileName)
        {
            // FileMode.Create overwrites an existing file, so a shorter document leaves no
            // trailing bytes from the old one.
            using (FileStream stream = File.Open(fileName, FileMode.Create))
                Save<T>(o, stream);
        }

        public static void Save<T>(T o, Stream stream)
        {
            XmlSerializer ser = getSerializer<T>();
            ser.Serialize(stream, o);
        }

        public static byte[] Save<T>(T o)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Save<T>(o, stream);
                // ToArray copies the whole buffer whatever the stream position is, so it needs no
                // rewind after writing.
                return stream.ToArray();
            }
        }

        public static string Save<T>(T o, Encoding encoding)
        {
            // The XML is UTF-8 by default, so decoding with another encoding can alter text
            // outside ASCII.
            return encoding.GetString(Save<T>(o));
        }

        public static T Load<T>(Stream stream)
        {
            XmlSerializer ser = getSerializer<T>();
            return (T)ser.Deserialize(stream);
        }

        public static T Load<T>(FileInfo file)
        {
            // FileMode.Open throws if the file does not exist, and the file is closed once
            // deserialization finishes.
            using (FileStream stream = file.Open(FileMode.Open))
                return Load<T>(stream);
        }

        public static T Load<T>(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
                return Load<T>(stream);
        }

        public static T Load<T>(string data)
        {
            // The string is turned into UTF-8 bytes first, the encoding the serializer writes, so
            // text outside ASCII is read back as it was.
            return Load<T>(Encoding.UTF8.GetBytes(data));
        }
    }
}
