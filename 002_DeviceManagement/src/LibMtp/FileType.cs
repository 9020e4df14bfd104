/*
 * Native MTP file type codes, numbered from 0 in declaration order and stored in
 * FileStruct.filetype. Inserting, removing or reordering a member shifts every later value and
 * breaks matching with native data.
 */
namespace DeviceManagement.LibMtp
{
    internal enum FileType
    {
        /// <summary>
        /// Folder is 0, the default of an unset field.
        /// </summary>
        LIBMTP_FILETYPE_FOLDER,
        LIBMTP_FILETYPE_WAV,
        LIBMTP_FILETYPE_MP3,
        LIBMTP_FILETYPE_WMA,
        LIBMTP_FILETYPE_OGG,
        LIBMTP_FILETYPE_AUDIBLE,
        LIBMTP_FILETYPE_MP4,
        LIBMTP_FILETYPE_UNDEF_AUDIO,
        LIBMTP_FILETYPE_WMV,
        LIBMTP_FILETYPE_AVI,
        LIBMTP_FILETYPE_MPEG,
        LIBMTP_FILETYPE_ASF,
        LIBMTP_FILETYPE_QT,
        LIBMTP_FILETYPE_UNDEF_VIDEO,
        /// <summary>
        /// JPEG is 14, after the folder, audio and video members 0 to 13.
        /// </summary>
        LIBMTP_FILETYPE_JPEG,
        LIBMTP_FILETYPE_JFIF,
        LIBMTP_FILETYPE_TIFF,
        LIBMTP_FILETYPE_BMP,
        LIBMTP_FILETYPE_GIF,
        LIBMTP_FILETYPE_PICT,
        LIBMTP_FILETYPE_PNG,
        LIBMTP_FILETYPE_VCALENDAR1,
        LIBMTP_FILETYPE_VCALENDAR2,
        LIBMTP_FILETYPE_VCARD2,
        LIBMTP_FILETYPE_VCARD3,
        LIBMTP_FILETYPE_WINDOWSIMAGEFORMAT,
        LIBMTP_FILETYPE_WINEXEC,
        LIBMTP_FILETYPE_TEXT,
        LIBMTP_FILETYPE_HTML,
        LIBMTP_FILETYPE_FIRMWARE,
        LIBMTP_FILETYPE_AAC,
        LIBMTP_FILETYPE_MEDIACARD,
        LIBMTP_FILETYPE_FLAC,
        LIBMTP_FILETYPE_MP2,
        LIBMTP_FILETYPE_M4A,             /* Apple Lossless */
        LIBMTP_FILETYPE_DOC,             /* Microsoft Word Document */
        LIBMTP_FILETYPE_XML,             /* XML Document */
        LIBMTP_FILETYPE_XLS,             /* Microsoft Excel Spreadsheet */
        LIBMTP_FILETYPE_PPT,             /* Microsoft Powerpoint Presentation */
        LIBMTP_FILETYPE_MHT,             /* Microsoft Website */
        LIBMTP_FILETYPE_JP2,             /* JPEG2000 */
        LIBMTP_FILETYPE_JPX,             /* JPEG2000 Extended */
        LIBMTP_FILETYPE_ALBUM,
        LIBMTP_FILETYPE_PLAYLIST,
        /// <summary>
        /// Unknown is 44, the last value; any code above it has no named member.
        /// </summary>
        LIBMTP_FILETYPE_UNKNOWN          /* Unknown filetype */
    }
}
