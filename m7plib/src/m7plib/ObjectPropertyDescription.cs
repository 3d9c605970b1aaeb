namespace m7plib
{
    /// <summary>
    /// One property of an object: its type name, name and boxed value.
    /// </summary>
    public class ObjectPropertyDescription
    {
        public string typeStr;
        public string name; // in case, someone will be interested in property names
        public object value;
    }
}
