namespace SharedVisualizationModule.Helpers
{
    public static class DrawingCalculator
    {
        /// <summary>
        /// Left and right drawing margins; the right is ten times the left.
        /// </summary>
        public const int LEFT_MARGIN = 5;
        public const int RIGHT_MARGIN = 50;
    }
}
