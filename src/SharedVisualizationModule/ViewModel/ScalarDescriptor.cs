/*
 * Min and max of a numeric axis; ItsRange is recomputed on each read, so min 10 and max 60 give
 * 50.
 */
namespace SharedVisualizationModule.ViewModel
{
    public class ScalarDescriptor
    {
        private double itsMaxValue;
        private double itsMinValue;

        #region Properties

        public double ItsMaxValue { get; set; }

        public double ItsMinValue { get; set; }

        public double ItsRange => ItsMaxValue - ItsMinValue;

        #endregion
    }
}
