namespace Thorlabs.TELDEVIA.SolneNo
{
    // Define different annotation types
    public enum AnnotationType
    {
        /// <summary>
        /// No NONE member, so default(AnnotationType) is FREE_LINE; an unset field reads as a
        /// freehand line.
        /// </summary>
        FREE_LINE,      // Draw a free line (freehand)
        LINE,           // Draw a straight line
        RECTANGLE,      // Draw a rectangle over the image
        CIRCLE,         // Draw a circle over the image
        TEXT,           // Draw text annotation
        MEASURE_LINE,   // Draw a measurement line
        TIME_STAMP      // Draw a timestamp annotation
    }
}
