/*
 * Keeps the editor's list of mapping files and stores it as XML in a fixed file under the per-user
 * application data folder; Load reads it back and Save writes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ResxLib { 
    public class EditorSettings
    {
        //аттрибут- имя файла данных для настроек
        private static string settingsFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Dortabex\\settings\\ResxEditor.options";

        //список файлов маппинга
        public List<MappingFile> mappingFiles = new List<MappingFile>();


        /// <summary>
        /// Метод - загружает и возвращает настройки
        /// </summary>
        /// <returns></returns>
        public static EditorSettings Load()
        {
            // A missing file, or any failure while opening or deserializing it, yields default
            // settings with an empty mapping list instead of an exception.
            if (!File.Exists(settingsFile))
                return new EditorSettings();

            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(EditorSettings));
                using (FileStream fs = new FileStream(settingsFile, FileMode.Open))
                {
                    EditorSettings es = (EditorSettings)ser.Deserialize(fs);
                    fs.Close();

                    return es;
                }
            }
            catch
            {
                return new EditorSettings();
            }
            

        }
        /// <summary>
        /// Метод - Сохраняет настройки
        /// </summary>
        public void Save()
        {
            XmlSerializer ser = new XmlSerializer(this.GetType());
            // The folder is created first because FileStream cannot create missing directories;
            // FileMode.Create replaces any existing file.
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
            FileStream fs = new FileStream(settingsFile, FileMode.Create);
            ser.Serialize(fs, this);
            fs.Close();
        }

        /// <summary>
        /// описание файла с маппингом
        /// </summary>
        [XmlType(TypeName = "MappingFile")]
        public class MappingFile
        {
            /// <summary>
            /// With no XML attribute markers, name and enabled are serialized as child elements.
            /// </summary>
            public string name { get; set; }
            public bool enabled { get; set; }

            /// <summary>
            /// XmlSerializer needs this public parameterless constructor to rebuild entries on
            /// Load.
            /// </summary>
            public MappingFile() { }
            public MappingFile(string name, bool enabled)
            {
                this.name = name;
                this.enabled = enabled;
            }
        }
    }
}
