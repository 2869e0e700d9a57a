using System.IO;

namespace TASK_MANAGER.MT_Features
{
    /// <summary>
    /// Описание файла из конфигурационной БД
    /// </summary>
    public class conFile
    {
        // PATH_OUT + Имя Файла Сверки = путь к файлам DWF

        private string id;
        private string name;
        private string ext;
        private string path;

        private string type;

        private int status;

        private string procdate;

        private string ErrorDesc;

        private string path_out;

        /// <summary>
        /// ID файла - являлся ключевым в конфигурационной БД
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Имя файла без расширения
        /// </summary>
        public string NAME
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Расширение файла
        /// </summary>
        public string EXT
        {
            get { return ext; }
            set { ext = value; }
        }

        /// <summary>
        /// Путь к файлу DWG
        /// </summary>
        public string PATH
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Полный путь к файлу DWG
        /// </summary>
        public string FULL_PATH_DWG
        {
            get
            {
                // Always appends ".dwg" to NAME and ignores EXT. A null PATH makes Path.Combine
                // throw.
                string s = Path.Combine(path, name + ".dwg");
                return s;
            }
        }

        /// <summary>
        /// Путь к файлу DWF из интерфейса
        /// </summary>
        public string PATH_OUT
        {
            get { return path_out; }
            set { path_out = value; }
        }


        /// <summary>
        /// Full path of the DWF file: PATH_OUT combined with NAME plus ".dwf". A null PATH_OUT
        /// makes Path.Combine throw.
        /// </summary>
        public string FULL_PATH_DWF
        {
            get
            {
                string s = Path.Combine(path_out, name + ".dwf");
                return s;
            }
        }

        /// <summary>
        /// Тип сверки из конфигурационной БД 
        /// </summary>
        public string TYPE
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Статус - значение в колонке статус : 0 - проверка ведена, 
        /// -1 - проверка не выполнялась, -2 - ошибка в процессе проверки, 
        /// 1 - готов к формированию пакетов JOB
        /// 2 - готов к передаче
        /// 3 - передан
        /// </summary>
        public int STATUS
        {
            // Expected to hold one of the status codes listed above, from -2 to 3. The setter does
            // not check the range.
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The processing date is kept as text, and its format is not checked here.
        /// </summary>
        public string DATE_PERFORM
        {
            get { return procdate; }
            set { procdate = value; }
        }

        public string ERROR_DESCRIPTION
        {
            get { return ErrorDesc; }
            set { ErrorDesc = value; }
        }
    }
}
