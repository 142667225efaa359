namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The items of the settings dialog's polarization image type combo box, in their order.
    /// </summary>
    public enum ComboBoxPolarizationImageType
    {
        Intensity = 0,
        Angle0 = Intensity,
        DoLP = 1,
        Azimuth = 2,
        Unprocessed = 3,
        QuadView = 4,
        MosaicFourAnglesRaw = QuadView
    }
}
