namespace DeviceManagement.Mtp;

/// <summary>
/// MTP operation codes: standard ones and the vendor extension's (0x9xxx).
/// </summary>
public enum OpCode : ushort
{
	GetStorageIds = 0x1004,
	GetObjectIds = 0x1007,
	GetDorlerenDeviceXmlId = 0x9001,
	GetDorlerenExtensionVersion = 0x9002,
	DorlerenGetStorageIds = 0x9003,
	DorlerenDeleteObject = 0x9004,
	DorlerenGuidExchange = 0x9005,
	GetMtpObjectDb = 0x9006
}

public enum ResponseCode : ushort
{
	Ok = 0x2001,
	OperationNotSupported = 0x2005
}

public enum StorageType : ushort
{
	Undefined = 0,
	FixedRom = 1,
	RemovableRom = 2,
	FixedRam = 3,
	RemovableRam = 4
}
