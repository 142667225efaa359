namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// After NONE, each value sits one above its AnnotationType counterpart: LINE is 2 here, 1
    /// there.
    /// </summary>
    public enum AnnotationMode
    {
        NONE,          // No annotation (default)
        FREE_LINE,     // Draw a free line (freehand)
        LINE,          // Draw a straight line
        ROI_RECT,       // Draw a rectangle ROI
        ROI_CIRCLE,     // Draw a circle ROI
        TEXT,          // Add text annotation 
        MEASURE_LINE,  // Measure line 
        TIME_STAMP     // Add timestamp text annotation 
    }
}
