/*
 * Entity class for a map tile row that MarineChartManifestDbContext maps to the map_tiles table.
 * MapId is its primary key through the Key attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace Operations.Marine
{
	public class MapTile
	{
		[Key]
		public long MapId { get; set; }
		public string FileName { get; set; }
		public long CreationDay{ get; set; }
		public long FileSize{ get; set; }
		public string Md5{ get; set; }
		public string DownloadedFilePath { get; set; }
		public long Expires{ get; set; }
		public long FileFlags{ get; set; }
		public long ProductIdentifier{ get; set; }
		public long RemoveFile{ get; set; }
	}
}
