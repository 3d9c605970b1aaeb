/*
 * Wraps a component so a combo box lists it by site name and type, keeping the component available
 * through GetComponent.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace LibRes
{
    /// <summary>
    /// Elements to show in a comboBox
    /// </summary>
    public class ComboBoxItem
    {
        private IComponent component;
        
        public IComponent GetComponent()
        {
            return component;
        }

        public ComboBoxItem(IComponent component)
        {
            this.component = component;
        }

        public override string ToString()
        {
            // Needs a sited component; the text is the site name plus the full type name, e.g.
            // "button1 System.Windows.Forms.Button".
            return component.Site.Name + " " + component.GetType().ToString();
        }

    }
}
