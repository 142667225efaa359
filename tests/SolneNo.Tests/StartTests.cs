/*
 * Checks the startup splash screen and provides AllControls, the control-tree walk that the other
 * test classes use to find labels and buttons by type and text.
 */
using System.Linq;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.SolneNo;
using Xunit;

namespace SolneNo.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashScreenShowsTheProgramVersion()
        {
            ThorCamSplashScreen splashScreen = Program.ShowSplashScreen();
            try
            {
                Label versionLabel = AllControls(splashScreen).OfType<Label>().Single();
                Assert.Equal("Version: " + Program.Version, versionLabel.Text);
                Assert.StartsWith("1.0.0", Program.Version);
                Assert.NotNull(splashScreen.Icon);
            }
            finally
            {
                splashScreen.Close();
            }
        }

        /// <summary>
        /// Walks the tree depth-first and lazily: each child is yielded before its own descendants,
        /// the parent itself is left out, and the tree is read only as the caller enumerates it.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
