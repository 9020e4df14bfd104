/*
 * Entity Framework Core context over a SQLite database file whose path is given at construction.
 * Its single set maps cached device objects to the "mtp_objects" table, and OnConfiguring supplies
 * the connection.
 */
using Microsoft.EntityFrameworkCore;

namespace DeviceManagement.Mtp.Music;

internal class MtpDeviceCacheDbContext : DbContext
{
	private readonly string _path;

	public MtpDeviceCacheDbContext(string path)
	{
		_path = path;
	}

	public DbSet<MtpDeviceCacheObject>? MtpObjects { get; set; }

	protected override void OnModelCreating(ModelBuilder modelBuilder)
	{
		modelBuilder.Entity<MtpDeviceCacheObject>().ToTable("mtp_objects");
	}

	protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
	{
		optionsBuilder.UseSqlite($"Data Source={_path};");
		base.OnConfiguring(optionsBuilder);
	}
}
