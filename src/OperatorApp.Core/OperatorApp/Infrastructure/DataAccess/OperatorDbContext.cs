/*
 * Entity Framework Core context over a SQLite file named EnergoOperatorData.db in the app data
 * folder, exposing sets for configs, meters, tasks, photos, parameters and related records. Both
 * constructors create the schema on demand. OnConfiguring runs for every context built, so the
 * SQLite file is configured even when options are passed in. OnModelCreating adds no model
 * configuration, so keys and relationships come from EF Core conventions.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Maui.Storage;
using OperatorApp.Core.Entities;
using System;
using System.IO;

namespace OperatorApp.Infrastructure.DataAccess
{
    public class OperatorDbContext : DbContext
    {
        /// <summary>
        /// EF Core names each table after its DbSet property, and EnsureCreated leaves an existing
        /// file alone, so renaming a property leaves installed databases without the table the
        /// model expects.
        /// </summary>
        public DbSet<DbConfig> configs { get; set; }

        public DbSet<DbMan> TrackMans { get; set; }

        public DbSet<DbTask> Tasks { get; set; }

        public DbSet<DbPoint> Points { get; set; }

        public DbSet<DbMeter> Meters { get; set; }

        public DbSet<DbMeterReplace> ReplaceMeters { get; set; }

        public DbSet<DbTrackValue> TrackValues { get; set; }

        public DbSet<DbProperty> Properties { get; set; }

        public DbSet<DbMeterPhoto> Photos { get; set; }

        public DbSet<DbParameter> Parameters { get; set; }

        public DbSet<DbReadCurrent> ReadCurrents { get; set; }
        public DbSet<DbReplaceValue> ReplaceValues { get; set; }
        /// <summary>
        /// Creates the schema on first construction; an existing database file is left as it is,
        /// and a creation error is thrown to the caller rather than returning a context that cannot
        /// be used.
        /// </summary>
        public OperatorDbContext(DbContextOptions<OperatorDbContext> options) : base(options)
        {
            try
            {
                Database.EnsureCreated();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                throw;
            }
        }

        /// <summary>
        /// Used when no options are supplied; OnConfiguring then provides the whole SQLite setup
        /// before EnsureCreated first touches the database.
        /// </summary>
        public OperatorDbContext()
        {
            try
            {
                Database.EnsureCreated();
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                throw;
            }
        }

        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            string dbName = "EnergoOperatorData.db";
            try
            {
                // FileSystem.AppDataDirectory is the .NET MAUI per-app data folder, so each
                // installation keeps its own database file there.
                dbName = Path.Combine(FileSystem.AppDataDirectory, dbName);
                options.UseSqlite($"Filename={dbName}");
                base.OnConfiguring(options);
            }
            catch (Exception ex)
            {
                var ms = ex.Message;
            }
        }


        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
        }
    }

}
