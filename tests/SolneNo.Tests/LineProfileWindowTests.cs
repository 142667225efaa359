/*
 * Checks that a LineProfileWindow given an owner and made top-level does not show itself, so only
 * an explicit Show makes it visible.
 */
using System.Windows.Forms;
using Thorlabs.TELDEVIA.SolneNo;
using Xunit;

namespace SolneNo.Tests
{
    public class LineProfileWindowTests
    {
        [Fact]
        public void ProfileWindowMadeOwnedAndTopLevelStaysHiddenUntilShown()
        {
            using (var owner = new Form())
            using (var window = new LineProfileWindow(false, new TeldeviaLiveWindowTests.Reporter()))
            {
                owner.Show();
                window.Owner = owner;
                window.TopLevel = true;
                // Processes pending messages first, so that a delayed show would be caught.
                Application.DoEvents();
                Assert.False(window.Visible);
            }
        }
    }
}
