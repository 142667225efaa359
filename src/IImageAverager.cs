namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Averages successive frames: frames are added one by one, and once enough have arrived the
    /// average can be read.
    /// </summary>
    public interface IImageAverager
    {
        void AddNewData(ushort[] imageData);

        bool IsReady();

        ushort[] GetAverage();

        void ResetData();
    }
}
