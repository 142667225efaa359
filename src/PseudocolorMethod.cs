namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// How a mono image is coloured: the name of the lookup table (file name without ".lut"),
    /// whether it is used, and the table itself (256 entries of red, green, blue) or null.
    /// </summary>
    public class PseudocolorMethod
    {
        public string lutName;
        public bool isUsingPseudocolor;
        public int[][] lut;

        public PseudocolorMethod(string lutName, bool isUsingPseudocolor)
        {
            this.lutName = lutName;
            this.isUsingPseudocolor = isUsingPseudocolor;
        }
    }
}
