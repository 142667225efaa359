// What a polarization camera image shows.
namespace Thorlabs.TELDEVIA.ThorCamInterfaces
{
    /// <summary>
    /// Many names are aliases that share one value, such as RawImage, Unprocessed, UnprocessedImage
    /// and SeparateAngles for 4, so they all compare equal, and Enum.ToString may show any one of
    /// the names for such a value.
    /// </summary>
    public enum PolarizationTransformType
    {
        NotApplicable = 0,
        NONE = NotApplicable,
        Intensity = 1,
        TotalIntensity = Intensity,
        IntensityView = Intensity,
        DoLP = 2,
        Azimuth = 3,
        AOLP = Azimuth,
        SeparateAngles = 4,
        UnprocessedImage = SeparateAngles,
        RawImage = SeparateAngles,
        Unprocessed = SeparateAngles,
        QuadView = 5,
        DoLP_SquaredUpScaled = 6,
        Stokes = 7,
        LinearX = 8,
        LinearY = 9,
        PolarizationToIntensityAsInput_SmallestMinAzimuth = 10,
        IntensityToPolarizationAsInput_SmallestMinAzimuth = 11
    }
}
