/*
 * Byte-valued command pipe message identifiers, from response to protobuf request.
 */
namespace DeviceManagement.Ant
{
    internal enum CommandPipeMsg :byte
    {
        Response = 2,
        SetTime = 3,
        CreateFile = 4,
        FactoryReset = 8,
        SendProto = 11,
        RequestProto = 12
    }
}
