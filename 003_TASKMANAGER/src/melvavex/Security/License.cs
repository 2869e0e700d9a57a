using System.IO;

using TASK_MANAGER.melvavex.ReadWrite;

namespace TASK_MANAGER.melvavex.Security
{
    /// <summary>Описание структуры лицензии</summary>
    public class License
    {
        /// <summary> Атрибут "Данные для регистрации" (XML + ENCRIPTED) </summary>
        public string LicenseTerms { get; set; }

        /// <summary> Атрибут "ЭП к данным для регистрации" </summary>
        public string Signature { get; set; }

        /// <summary>
        /// Terms and signature are written by Serializer, so the .lic format is whatever it
        /// produces. Load must read the same format.
        /// </summary>
        public void Save(string fileName)
        {
            Serializer.Save(this, fileName);
        }

        public void Save(Stream stream)
        {
            Serializer.Save(this, stream);
        }

        public static License Load(string fileName)
        {
            return Serializer.Load<License>(new FileInfo(fileName));
        }

        public static License Load(Stream data)
        {
            return Serializer.Load<License>(data);
        }
    }
}
