namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// The details that fill the placeholders of a setup-complete text, one for each
    /// StringParameter that the text names.
    /// </summary>
    public class StringParameterData
    {
        public string DeviceName { get; set; }

        public string Email { get; set; }

        public string UserName { get; set; }
    }
}
