using System.Collections.Generic;

namespace m7plib
{
    public class ObjectDescription
    {
        public string typeStr;  // name of type in native and in ObjectModel tables doesn't matter now 
        public List<ObjectPropertyDescription> properties;
        public List<ObjectDescription> children;
        public List<ObjectDescription> embedded;
        /// <summary>
        /// All three lists start empty rather than null, so callers can add or iterate directly.
        /// </summary>
        public ObjectDescription()
        {
            children = new List<ObjectDescription>();
            properties = new List<ObjectPropertyDescription>();
            embedded = new List<ObjectDescription>();
        }
    }

    
}
