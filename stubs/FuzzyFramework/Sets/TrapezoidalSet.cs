// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
using FuzzyFramework.Dimensions;

namespace FuzzyFramework.Sets
{
    /// <summary>
    /// A fuzzy set with a trapezoidal membership function.
    /// </summary>
    public class TrapezoidalSet : FuzzyRelation
    {
        /// <summary>
        /// Creates the set: 0 outside the support, 1 within the kernel, linear between.
        /// </summary>
        public TrapezoidalSet(IContinuousDimension dimension, decimal supportMin, decimal kernelMin, decimal kernelMax, decimal supportMax)
            : base(dimension)
        {
            SupportMin = supportMin;
            KernelMin = kernelMin;
            KernelMax = kernelMax;
            SupportMax = supportMax;
        }

        /// <summary>
        /// Support lower bound.
        /// </summary>
        public decimal SupportMin { get; private set; }

        /// <summary>
        /// Lower kernel bound.
        /// </summary>
        public decimal KernelMin { get; private set; }

        /// <summary>
        /// Upper kernel bound.
        /// </summary>
        public decimal KernelMax { get; private set; }

        /// <summary>
        /// Support upper bound.
        /// </summary>
        public decimal SupportMax { get; private set; }
    }
}
