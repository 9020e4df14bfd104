namespace DeviceManagement.Mtp.Music;

/// <summary>
/// MTP object format codes.
/// </summary>
public enum ObjectFormat : ushort
{
	Folder = 0x3001,
	Aiff = 0x3007,
	Wav = 0x3008,
	Mp3 = 0x3009,
	Asf = 0x300C,
	Wma = 0xB901,
	Ogg = 0xB902,
	Aac = 0xB903,
	Audible = 0xB904,
	Flac = 0xB906,
	Mp4 = 0xB982,
	Mp2 = 0xB983,
	WplPlaylist = 0xBA10,
	M3uPlaylist = 0xBA11,
	MplPlaylist = 0xBA12,
	AsxPlaylist = 0xBA13,
	PlsPlaylist = 0xBA14
}
