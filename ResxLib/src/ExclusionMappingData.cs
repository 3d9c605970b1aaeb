using System;

namespace ResxLib
{
    //данные подмены типов в процессе загрузки
    public sealed class ExclusionMappingData
    {
        private const String STR_AnyType = "*";

        public bool ForAnyAbsentType
        {
            get
            {
                return 0 == String.Compare(this.SourceType.Trim(), STR_AnyType, StringComparison.Ordinal);
            }
        }
        public bool Empty
        {
            get
            {
                return this.SourceType.Length == 0 && this.DestType.Length == 0 && this.DestPath.Length == 0;
            }
        }

        public String DestPath
        {
            get { return s_destPath; }
            set { s_destPath = value; }
        }
        public String DestType
        {
            get { return s_destType; }
            set { s_destType = value; }
        }
        public String SourceType
        {
            get { return s_sourceType; }
            set { s_sourceType = value; }
        }

        private String s_destPath = String.Empty;
        private String s_destType = String.Empty;
        private String s_sourceType = String.Empty;
    }
}
