namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// How an image is coloured: grey levels, or the named pseudocolour LUT (256 entries of R, G,
    /// B). Two methods compare equal when name, use and LUT are the same.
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

        public static bool operator ==(PseudocolorMethod a, PseudocolorMethod b) =>
            ReferenceEquals(a, b) || (a is object && b is object && a.lutName == b.lutName && a.isUsingPseudocolor == b.isUsingPseudocolor && a.lut == b.lut);

        public static bool operator !=(PseudocolorMethod a, PseudocolorMethod b) => !(a == b);

        public override bool Equals(object obj) => this == obj as PseudocolorMethod;

        public override int GetHashCode() => (lutName ?? string.Empty).GetHashCode() ^ isUsingPseudocolor.GetHashCode();
    }
}
