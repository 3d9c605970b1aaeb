using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace LibRes
{
    public class MappingsSerializer
    {
        /// <summary>
        /// Deserialize mappings of assemblies and classes
        /// </summary>        
        public static MappingTypesData Deserialize(string file)
        {
            MappingTypesData mappingData = null;
            XmlSerializer s = new XmlSerializer(typeof(MappingTypesData));
            // FileMode.Open throws if the file is absent; the closes below run even when
            // deserialization throws.
            FileStream fs = new FileStream(file, FileMode.Open);
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and no resolver is set, so external entities are never fetched.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(fs, settings);
            try
            {
                mappingData = (MappingTypesData)s.Deserialize(reader);
            }
            finally
            {
                reader.Close();
                fs.Close();
            }
            return mappingData;
        }
    }

    /// <summary>
    /// Root node name (xml derserialization)
    /// </summary>
    [XmlRoot("mappings")] 
    public class MappingTypesData
    {
        [XmlArray("assemblies"), XmlArrayItem("assembly", typeof(MappingAssembly))]
        public MappingAssembly[] MappingAssemblies;

        /// <summary>
        /// Component elements sit directly under the root, not inside a wrapper, unlike the
        /// assemblies list.
        /// </summary>
        [XmlElement("component")]
        public MappingClass[] MappingClasses;
    }

    /// <summary>
    /// Help to read asssemblies from an xml file
    /// </summary>
    public class MappingAssembly
    {
        [XmlAttribute("name")]
        public string name;
    }

    /// <summary>
    /// Reads from an xml file the mapping info (i.e to relate a class in the designer to a standard/custom
    /// .Net type)
    /// </summary>
    public class MappingClass
    {
        [XmlAttribute("name")]
        public string name;

        /// <summary>
        /// Holds the target type name, either assembly-qualified or a short name matched by
        /// substring.
        /// </summary>
        [XmlAttribute("class")]
        public string designClass;
    }   
}
