/*
 * Checks that once a ControlRedrawLock on a form is disposed, the form paints again: after the
 * lock's using block, pumping messages must raise Paint.
 */
using System.Windows.Forms;
using ResxReader;
using Xunit;

public class ResxReaderTests
{
    [Fact]
    public void RedrawLockRestoresPainting()
    {
        using (Form form = new Form())
        {
            int paints = 0;
            form.Paint += (s, e) => paints++;
            form.Show();
            Application.DoEvents();
            using (new ControlRedrawLock(form)) { }
            paints = 0;
            Application.DoEvents();
            Assert.True(paints > 0);
        }
    }
}
