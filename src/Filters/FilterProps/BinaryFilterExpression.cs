using System;

namespace FilterProps
{
    /// <summary>A yes/no test on an item that combines with others by and/or.</summary>
    public class BinaryFilterExpression<T>
    {
        private readonly Func<T, bool> predicate;

        public BinaryFilterExpression(Func<T, bool> predicate, bool isAdditive = true)
        {
            this.predicate = predicate;
            IsAdditive = isAdditive;
        }

        /// <summary>True: the filter lets matching items in (or-ed with its kin); false: it keeps matching items out.</summary>
        public bool IsAdditive { get; }

        public bool Evaluate(T item) => predicate(item);

        /// <summary>
        /// The combined filter keeps this filter's IsAdditive; the flag of other is dropped.
        /// </summary>
        public BinaryFilterExpression<T> And(BinaryFilterExpression<T> other) =>
            new BinaryFilterExpression<T>(item => Evaluate(item) && other.Evaluate(item), IsAdditive);

        public BinaryFilterExpression<T> Or(BinaryFilterExpression<T> other) =>
            new BinaryFilterExpression<T>(item => Evaluate(item) || other.Evaluate(item), IsAdditive);

        /// <summary>
        /// Keeps IsAdditive, so only the test flips, not how the filter combines with its kind.
        /// </summary>
        public BinaryFilterExpression<T> Not() => new BinaryFilterExpression<T>(item => !Evaluate(item), IsAdditive);

        /// <summary>
        /// Shared additive filter that lets every item in.
        /// </summary>
        public static BinaryFilterExpression<T> True { get; } = new BinaryFilterExpression<T>(item => true);
    }
}
