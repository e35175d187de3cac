/*
 * Two xUnit tests drive the running console through the App helper. The first closes the serial
 * port and reconnects, checking the connection flag, the status label, the message log and the
 * serial number shown before and after. The second writes a calibration line and reads it back.
 * Both first wait until Console.CT7Connected is true, because each needs an open link.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CT7.Tests
{
    /// <summary>The serial link as the console drives it: connect, close, reconnect, and a parameter round trip.</summary>
    public class ConnectionTests
    {
        [Fact]
        public void ClosePortSendsSldoAndConnectReconnectsWithTheSerialNumber()
        {
            Console main = App.Main;
            Assert.True(App.Wait(() => Console.CT7Connected));
            string serial = App.Do(() => App.Get<TextBox>(main, "m_ShowSerialBox").Text);
            Assert.False(string.IsNullOrEmpty(serial));

            App.Click(main, "m_ComPortCloseBtn");
            // Closing must clear the flag at once and log the SLDO command that was sent, with its
            // newline.
            Assert.False(Console.CT7Connected);
            Assert.Equal("CT7 not connected", App.Do(() => App.Get<Label>(main, "ConnectionMessage").Text));
            Assert.Contains("SLDO\n", App.Do(() => App.Get<ListBox>(main, "m_MessageListBox").Items.Cast<object>()));

            App.Click(main, "m_ConnectBtn");
            // Reconnecting is allowed up to 30000 ms before the test gives up.
            Assert.True(App.Wait(() => Console.CT7Connected, 30000));
            // The serial shown after reconnecting must equal the one read before closing, so the
            // link came back to the same instrument.
            Assert.Equal(serial, App.Do(() => App.Get<TextBox>(main, "m_ShowSerialBox").Text));
            Assert.Equal("CT7 connected", App.Do(() => App.Get<Label>(main, "ConnectionMessage").Text));
        }

        [Fact]
        public void AParameterWrittenOnTheDspSideReadsBack()
        {
            Assert.True(App.Wait(() => Console.CT7Connected));
            string reply = App.Do(() =>
            {
                string r;
                Assert.True(Console.CT7SendReceive(false, "WCAL;1.5;1.25;1;0.75;1;1;2\n", out r));
                Assert.Equal("WCALOK\n", r);
                Assert.True(Console.CT7SendReceive(false, "RCAL\n", out r));
                return r;
            });
            // The whole reply is compared, trailing newline included, so each of the seven values
            // must come back in exactly the text form WCAL sent.
            Assert.Equal("RCAL;1.5;1.25;1;0.75;1;1;2\n", reply);
        }
    }
}
