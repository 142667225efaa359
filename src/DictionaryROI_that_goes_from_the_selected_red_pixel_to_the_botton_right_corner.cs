using Thorlabs.TELDEVIA.ColorInterfaces;
using System.Collections.Generic;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Dictionary that maps ColorFilterArrayPhases related to ROIs that try to maximize their Width while keeping a similar Height.
    /// Each ROI spans from the selected red pixel to the right bottom corner.
    /// Each ROI as an unique mirror X flip. ex: a red pixel ROI going to the left top corner. This does not flip a Blue pixel ROI to the left bottom corner.
    /// </summary>
    public class DictionaryROI_X : Dictionary<ColorFilterArrayPhase, ColorFilterArrayPhase>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryROI_X"/> class.
        /// </summary>
        public DictionaryROI_X()
        {
            // A mirror in X swaps horizontal neighbours: red with the green beside it, and blue
            // with the green beside it. Applying the map twice returns the original phase.
            Add(ColorFilterArrayPhase.BayerRed, ColorFilterArrayPhase.GreenLeftOfRed);
            Add(ColorFilterArrayPhase.BayerBlue, ColorFilterArrayPhase.GreenLeftOfBlue);
            Add(ColorFilterArrayPhase.GreenLeftOfBlue, ColorFilterArrayPhase.BayerBlue);
            Add(ColorFilterArrayPhase.GreenLeftOfRed, ColorFilterArrayPhase.BayerRed);
        }
    }

    /// <summary>
    /// Dictionary that maps ColorFilterArrayPhases related to ROIs that try to maximize their Height while keeping a similar Width.
    /// Each ROI spans from the selected red pixel to the right bottom corner.
    /// Each ROI as an unique mirror Y flip. ex: a red pixel ROI going to the left top corner. This does not flip a Blue pixel ROI to the left bottom corner.
    /// </summary>
    public class DictionaryROI_Y : Dictionary<ColorFilterArrayPhase, ColorFilterArrayPhase>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryROI_Y"/> class.
        /// </summary>
        public DictionaryROI_Y()
        {
            // A mirror in Y swaps vertical neighbours: red with GreenLeftOfBlue, and blue with
            // GreenLeftOfRed. Each phase is a key once, and Add throws if a key repeats.
            Add(ColorFilterArrayPhase.BayerRed, ColorFilterArrayPhase.GreenLeftOfBlue);
            Add(ColorFilterArrayPhase.BayerBlue, ColorFilterArrayPhase.GreenLeftOfRed);
            Add(ColorFilterArrayPhase.GreenLeftOfBlue, ColorFilterArrayPhase.BayerRed);
            Add(ColorFilterArrayPhase.GreenLeftOfRed, ColorFilterArrayPhase.BayerBlue);
        }
    }
}
