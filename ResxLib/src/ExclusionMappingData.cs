/*
 * Holds one type-substitution rule as three strings: source type, destination type and destination
 * path. All three start empty, so a new instance reports Empty.
 */
using System;

namespace ResxLib
{
    //данные подмены типов в процессе загрузки
    public sealed class ExclusionMappingData
    {
        private const String STR_AnyType = "*";

        /// <summary>
        /// The comparison is ordinal and runs after trimming, so " * " counts as the wildcard but
        /// "**" does not.
        /// </summary>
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
                // True only when all three strings have zero length; whitespace counts as content.
                return this.SourceType.Length == 0 && this.DestType.Length == 0 && this.DestPath.Length == 0;
            }
        }

        public String DestPath
        {
            get { return destPath; }
            set { destPath = value; }
        }
        public String DestType
        {
            get { return destType; }
            set { destType = value; }
        }
        public String SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }

        private String destPath = String.Empty;
        private String destType = String.Empty;
        private String sourceType = String.Empty;
    }
}
