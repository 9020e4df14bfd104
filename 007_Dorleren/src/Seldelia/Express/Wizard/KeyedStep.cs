namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// A step that is accompanied by a key to identify it.
    /// </summary>
    public class KeyedStep : IKeyedStep<ICompletable>
    {
        /// <summary>
        /// Initializes the step with the key.
        /// </summary>
        /// <param name="key">The key for the step.</param>
        /// <param name="step">The step itself.</param>
        public KeyedStep(string key, ICompletable step)
        {
            // Whitespace-only keys are rejected too, so every keyed step has a key with at least
            // one visible character.
            if (string.IsNullOrWhiteSpace(key))
                throw new System.ArgumentException("key must not be empty");

            // A step is always present once constructed, so callers can use Step without a null
            // check.
            if (step == null)
                throw new System.ArgumentNullException(nameof(step));

            Key = key;
            Step = step;
        }

        #region Properties (2)

        /// <summary>
        /// Returns the key for the step.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; }

        /// <summary>
        /// Returns the backing step that is keyed by <see cref="Key"/>.
        /// </summary>
        /// <value>The step.</value>
        public ICompletable Step { get; }

        #endregion Properties
    }
}
