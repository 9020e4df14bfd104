using System.ComponentModel;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// A change of a property's validation errors; IsFocused asks the view to bring the field with
    /// the error to the user's attention.
    /// </summary>
    public class ErrorValidationsEventArgs : DataErrorsChangedEventArgs
    {
        public ErrorValidationsEventArgs(string propertyName, bool isFocused) : base(propertyName)
        {
            IsFocused = isFocused;
        }

        public bool IsFocused { get; }
    }
}
