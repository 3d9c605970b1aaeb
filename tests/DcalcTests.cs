/*
 * Drives MainForm through reflection. Open sets the culture before the form is built, Field reads
 * its private controls, and ReadMessageBox catches the modal box that a click opens. The tests
 * check the en-US and es-ES start values, the computed driving time, the rejection of bad input
 * and focus handling, and the Help and Exit menus.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dcalc;
using Xunit;

public class DcalcTests
{
    /// <summary>
    /// Reads a non-public instance field by its exact name; the cast throws if the field has
    /// another type.
    /// </summary>
    static T Field<T>(object form, string name)
    {
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    // Runs the click and answers the message box it opens; returns its caption and text.
    internal static string[] ReadMessageBox(Action click)
    {
        // Stays null if no box appears while the click runs.
        string[] box = null;
        // A Windows Forms timer ticks on the UI thread, including inside the modal loop of a
        // message box, so it can close the box that keeps click() from returning.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                // The box is recognized by its type name; the caption comes from Text and the
                // message from the private msgbox_text field.
                if (f.GetType().Name != "MessageBoxForm")
                    continue;
                box = new[] { f.Text, Field<string>(f, "msgbox_text") };
                timer.Stop();
                f.Close();
                return;
            }
        };
        timer.Start();
        click();
        timer.Dispose();
        return box;
    }

    static MainForm Open(string culture)
    {
        // Both cultures are set before the form is constructed, so it is built with that language
        // and number format.
        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        MainForm form = new MainForm();
        form.Show();
        return form;
    }

    [Fact]
    public void StartsInEnglishAndSpanish()
    {
        using (MainForm form = Open("en-US"))
        {
            Assert.Equal("in miles", Field<Label>(form, "distanceLabel").Text);
            Assert.Equal("mph", Field<Label>(form, "speedLabel").Text);
            Assert.Equal("100", Field<TextBox>(form, "distanceText").Text);
            Assert.Equal("55", Field<TextBox>(form, "speedText").Text);
            Assert.Equal("$500.00", Field<Label>(form, "speedingFine").Text);
            Assert.Equal("English", Field<Label>(form, "currentLanguage").Text);
        }
        using (MainForm form = Open("es-ES"))
        {
            Assert.Equal("en kilómetros", Field<Label>(form, "distanceLabel").Text);
            Assert.Equal("km/h", Field<Label>(form, "speedLabel").Text);
            Assert.Equal("120", Field<TextBox>(form, "distanceText").Text);
            Assert.Equal("100", Field<TextBox>(form, "speedText").Text);
            // Only the euro sign is checked, not the formatted amount.
            Assert.Contains("€", Field<Label>(form, "speedingFine").Text);
            Assert.Equal("&Calcular", Field<Button>(form, "calculateButton").Text);
        }
    }

    [Fact]
    public void CalculateShowsTheDrivingTime()
    {
        using (MainForm form = Open("en-US"))
        {
            string[] box = ReadMessageBox(() => Field<Button>(form, "calculateButton").PerformClick());
            Assert.Equal("Driving time", box[0]);
            // 100 miles at 55 mph gives 100 / 55 ≈ 1.818 hours, and 0.818 × 60 ≈ 49 minutes.
            Assert.Equal("The average driving time is 1 hours and 49 minutes.", box[1]);
        }
    }

    [Fact]
    public void CalculateRefusesBadInput()
    {
        using (MainForm form = Open("en-US"))
        {
            TextBox distance = Field<TextBox>(form, "distanceText"), speed = Field<TextBox>(form, "speedText");
            Button calculate = Field<Button>(form, "calculateButton");
            // Each bad distance is refused, and focus is moved back to the distance box even
            // though the speed box had it.
            foreach (string bad in new[] { "abc", "-5" })
            {
                distance.Text = bad;
                speed.Focus();
                Assert.Equal(new[] { "Error", bad + " is not a valid distance!" }, ReadMessageBox(() => calculate.PerformClick()));
                Assert.True(distance.Focused);
            }
            // A distance of 0 is accepted; only the zero speed is refused, and focus goes to the
            // speed box.
            distance.Text = "0";
            speed.Text = "0";
            distance.Focus();
            Assert.Equal(new[] { "Error", "0 is not a valid speed!" }, ReadMessageBox(() => calculate.PerformClick()));
            Assert.True(speed.Focused);
            speed.Text = "100";
            distance.Text = "120";
            // 120 / 100 = 1.2 hours, which is 1 hour and 0.2 × 60 = 12 minutes.
            Assert.Equal("The average driving time is 1 hours and 12 minutes.", ReadMessageBox(() => calculate.PerformClick())[1]);
        }
    }

    [Fact]
    public void HelpAboutShowsItsBoxAndExitEnds()
    {
        // No using block here: Application.Run owns the form, and the Exit click from the timer
        // inside that loop must close and dispose it.
        MainForm form = Open("en-US");
        string[] about = ReadMessageBox(() => Field<MenuItem>(form, "aboutMenu").PerformClick());
        Assert.Equal(new[] { "About Dcalc", "Dcalc is a multilingual application that calculates the average driving time" }, about);
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) => { timer.Stop(); Field<MenuItem>(form, "exitMenu").PerformClick(); };
        timer.Start();
        Application.Run(form);
        Assert.True(form.IsDisposed);
    }
}
