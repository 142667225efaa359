namespace Thorlabs.TELDEVIA.SolneNo
{
    public enum VideoType : int
    {
        AVI = 0,
        MULTIPAGE_TIFF
    }
}
