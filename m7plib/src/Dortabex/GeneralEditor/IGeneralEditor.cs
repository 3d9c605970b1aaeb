/*
 * Late-bound COM contract for an editor: clients pass native and translated text in, read
 * translated text back, and query dirty state, UI language and status.
 */
using System;


using System.Runtime.InteropServices;

namespace Dortabex.GeneralEditor
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("1D4A0BC4-BCBC-4476-89D1-AB75BF30F0EB")]
    public interface IGeneralEditor
    {
        [STAThread]
        void SetData(string native, string translated);
        /// <summary>
        /// Only the translated text comes back; the native text is input only.
        /// </summary>
        [STAThread]
        void GetData(out string translated);
        [STAThread]
        void SetUILang(string Value);
        [STAThread]
        string GetUILang();    
        [STAThread]
        bool Get_IsDirty();
        [STAThread]
        void GetStatus(out Object AXMLDocument);
    }

}
