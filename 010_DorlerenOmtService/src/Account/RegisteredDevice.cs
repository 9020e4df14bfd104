namespace Dorleren.Omt.Service.Account
{
    /// <summary>
    /// A registered device's graphic URL, model and unit id. It is read-only after construction and
    /// none of its values are validated.
    /// </summary>
    public class RegisteredDevice
    {
        public string GraphicUrl
        {
            get;
            private set;
        }

        public string Model
        {
            get;
            private set;
        }

        public uint UnitId
        {
            get;
            private set;
        }

        public RegisteredDevice(string graphicUrl, string model, uint unitId)
        {
            GraphicUrl = graphicUrl;
            Model = model;
            UnitId = unitId;
        }
    }
}
