/*
 * Checks that hex encoding writes uppercase digits, decoding accepts lowercase, and the
 * floating-point reset action returns without throwing.
 */
using m7plib;
using Xunit;

public class M7plibTests
{
    [Fact]
    public void HexStringRoundTrips()
    {
        Assert.Equal("0AFF", HexString.ByteArrayToHexString(new byte[] { 0x0A, 0xFF }));
        Assert.Equal(new byte[] { 0x0A, 0xFF }, HexString.HexStringToByteArray("0aff"));
    }

    [Fact]
    public void FloatingPointResetReturns()
    {
        FloatingPointReset.Action();
    }
}
