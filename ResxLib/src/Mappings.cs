using System.IO;
using System.Xml.Serialization;

namespace ResxLib
{
    /// <summary>
    /// Сериализует и передает информацию о маппинге
    /// </summary>
    public class MappingsSerializer
    {
    /// <summary>
    /// Десериализует 
    /// </summary>
    /// <param name="file">файл, который необходимо прочитать</param>
    /// <returns>Полученные данные</returns>
	
	public static MappingTypesData Deserialize(string file)
    {
        MappingTypesData mtd = null;
        XmlSerializer xmlSer = new XmlSerializer(typeof(MappingTypesData));
        using (FileStream fs = new FileStream(file, FileMode.Open))
        {
            mtd = (MappingTypesData)xmlSer.Deserialize(fs);
            fs.Close();
        }

        return mtd;
    }


    }
    
    /// <summary>
    /// тип, который содержит компонент Сериализации - описывает данные для маппинга
    /// </summary>
    
	[XmlRoot("mappings")]
    public class MappingTypesData
    {
        /// <summary>
        /// сборки, которые должны быть подключены к хосту
        /// </summary>
        [XmlArray("assemblies"), XmlArrayItem("assembly", typeof(MappingAssembly))]
        public MappingAssembly[] MappingAssemblies;

        /// <summary>
        /// Классы для маппинга
        /// </summary>
        [XmlElement("component")]
        public MappingClass[] MappingClasses;
    }
	
	/// <summary>
    /// имя файла сборки
    /// 
    /// </summary>
    public class MappingAssembly
    {
        [XmlAttribute("name")]
        public string name;
    }

    /// <summary>
    /// имя подключаемого Класса
    /// </summary>
    public class MappingClass
    {
        [XmlAttribute("name")]
        public string name;
        [XmlAttribute("class")]        
        public string designClass;  // класс времени дизайна
    }
}
