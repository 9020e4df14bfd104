namespace Dorleren.Omt.Express.UI.ErrorHandling
{
    public enum UnexpectedErrorModalResponse
    {
        /// <summary>
        /// Nothing selected.
        /// </summary>
        Close,

        /// <summary>
        /// Report errors.
        /// </summary>
        Report,

        /// <summary>
        /// Caller must requery the root view model and show this modal again.
        /// </summary>
        Reopen
    }
}
