/*
 * Loads the DCalcWPF assembly's resource strings and exercises the shared XAML shell through a
 * load, edit and save cycle.
 */
using System.Reflection;
using System.Resources;
using WpfLib;
using Xunit;

// WPF does not run here: these reach only what the WPF parts rest on.
public class WpfPartsTests
{
    [Fact]
    public void DCalcWpfResourcesHoldEveryStringTheWindowReads()
    {
        // Resolves the resources by base name from the assembly loaded by name, so DCalcWPF must
        // be loadable from the test's probing path.
        ResourceManager resources = new ResourceManager("DCalcWPF.Properties.Resources", Assembly.Load("DCalcWPF"));
        foreach (string name in new[] { "resIsNotValidDistance", "resError", "resIsNotValidSpeed", "resAverageDrivingTime", "resDrivingTime",
            "resAppDescription", "resAbout", "resLanguage", "resInMiles", "resMph", "resInKms", "resKmpH" })
            Assert.False(string.IsNullOrEmpty(resources.GetString(name)), name);
        // The average-time format takes hours and then minutes: 1 and 12 fill its two placeholders
        // in that order.
        Assert.Equal("The average driving time is 1 hours and 12 minutes.", string.Format(resources.GetString("resAverageDrivingTime"), 1, 12));
    }

    [Fact]
    public void XamlShellTracksTheEdit()
    {
        // Shell.Instance is shared, so Load comes first to reset its text and its clean state
        // before the checks run.
        Shell.Instance.Load("<Grid/>");
        Assert.Equal("<Grid/>", Shell.Instance.Save());
        Assert.False(Shell.Instance.IsDirty());
        // Assigning Text is the edit; Save then returns the new text.
        Shell.Instance.Text = "<Grid Margin=\"2\"/>";
        Assert.True(Shell.Instance.IsDirty());
        Assert.Equal("<Grid Margin=\"2\"/>", Shell.Instance.Save());
    }
}
