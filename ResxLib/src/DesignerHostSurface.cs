using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ResxLib
{
  /// <summary>
  /// The design surface of ResxEditor: holds its loader and shows the loaded root in the editor's PropertyGrid.
  /// </summary>
  public class DesignerHostSurface : DesignSurface
  {
    public BasicHostLoader Loader { get; set; }

    public void AddService(Type serviceType, object serviceInstance)
    {
      ServiceContainer.AddService(serviceType, serviceInstance);
    }

    public void Initialize()
    {
      IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
      PropertyGrid propertyGrid = GetService(typeof(PropertyGrid)) as PropertyGrid;
      if (host == null || host.RootComponent == null || propertyGrid == null)
        return;
      propertyGrid.SelectedObject = host.RootComponent;
    }
  }

  /// <summary>
  /// Shows the View of a DesignerHostSurface.
  /// </summary>
  public class DesignerHostControl : UserControl
  {
    public DesignerHostControl(DesignerHostSurface surface)
    {
      Control view = (Control)surface.View;
      view.Dock = DockStyle.Fill;
      view.Parent = this;
    }
  }
}
