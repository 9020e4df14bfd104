namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// A completable object with meaningful results.
    /// </summary>
    public class Completable<T> : Completable, ICompletable<T>
    {
        #region Fields (1)


        /// <summary>
        /// Holds its default until OnCompleted(T) supplies a value.
        /// </summary>
        private T m_result;
        #endregion Fields

        #region Properties (1)

        /// <summary>
        /// The outcome of the completion.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public T Result
        {
            // Blocks until some outcome call completes the task. Cancel and failure make Wait
            // throw, and a completion without a value leaves the default in place.
            get
            {
                // See http://stackoverflow.com/questions/17012619/how-to-wait-for-a-task-to-complete-synchronously-do-not-block-it for are info
                Completion.Wait();

                return m_result;
            }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        /// <summary>
        /// Called to provide the result and to complete the request.
        /// </summary>
        /// <param name="result">The result.</param>
        public void OnCompleted(T result)
        {
            // The value must be stored before completing, because waiters in Result are released
            // by OnCompleted.
            m_result = result;
            OnCompleted();
        }

        #endregion Methods
    }
}
