/*
 * Serializable data contract that carries one string, Content.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace Dorleren.Omt.Services.XmlHacksAsAService.Dto
{
    [DataContract(IsReference = true)]
    public class DeviceXml
    {
        [DataMember(Order = 1)] public string Content { get; set; }
    }
}
