using Microsoft.EntityFrameworkCore;

namespace Operations.Marine
{
	/// <summary>
	/// Entity Framework Core context that exposes MapTile rows. It maps the entity to map_tiles and
	/// takes its options from a builder supplied by the caller.
	/// </summary>
	public class MarineChartManifestDbContext : DbContext
	{
		public MarineChartManifestDbContext(DbContextOptionsBuilder<MarineChartManifestDbContext> dbBuilder) : base(dbBuilder.Options) { }
		public DbSet<MapTile> MapTiles { get; set; }
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<MapTile>().ToTable("map_tiles");
		}
	}
}
