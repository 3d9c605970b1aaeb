using System;
using System.Reflection.Emit;
using System.Reflection;
using System.Windows.Forms;
using m7plib;

namespace ResxLib
{
    /// <summary>
    /// Утилитарные функции для работы с динамически создаваемыми типами классов
    /// </summary>
    class FakeTypesUtills
    {
        ///<summary>
        ///	Имя класса - заглушки
        ///</summary>
        public static string fakeClassName = "FakeMappedType";
        ///<summary>
        ///  Имя свойства для хранения оригинального описания класса
        ///</summary>
        public static string mlOriginalObjectDesc = "mlOriginalObjectDescription";

        /// <summary>
        /// Определяет принадлежность объекта к классу-заглушке
        /// </summary>
        /// <param name="obj">экземпляр класса</param>
        /// <returns></returns> 
        public static bool IsFakeClass(Object obj)
        {
            // Only the simple type name is compared, not the namespace or assembly, so any class
            // named FakeMappedType counts as a stub. A null obj throws.
            return obj.GetType().Name == fakeClassName;
        }
        /// <summary>
        /// Возвращает описание класса для класса-заглушки
        /// </summary>
        /// <param name="obj">экземпляр класса-заглушки</param>
        /// <returns></returns>
        public static ObjectDescription GetOriginalObjectDescription(object obj)
        {
            // The property must have exactly this name and be typed as ObjectDescription.
            // Otherwise GetProperty returns null and the next line throws.
            PropertyInfo pi  = obj.GetType().GetProperty(mlOriginalObjectDesc, typeof(ObjectDescription));
            return (ObjectDescription)pi.GetValue(obj, null);
        }
        /// <summary>
        /// Задает описание класса для класса-заглушки
        /// </summary>
        /// <param name="obj">экземпляр класса-заглушки</param>
        /// <param name="oDesc">Описание класса</param>
        /// <returns></returns>
        public static void SetOriginalObjectDescription(object obj, ObjectDescription oDesc)
        {
            // The same lookup rule applies, and the property must also have a setter.
            PropertyInfo pi = obj.GetType().GetProperty(mlOriginalObjectDesc, typeof(ObjectDescription));
            pi.SetValue(obj, oDesc, null);
        }
    }
}
