using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.EntityFrameworkCore;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// The PropertyExpress database. SQLite stands in for the site's SQL Server database;
    /// the schema is created on first use of each connection string.
    /// </summary>
    public partial class PropertyExpressEntities : DbContext
    {
        /// <summary>
        /// The connection string of the database, by default a SQLite file beside the program
        /// </summary>
        public static string ConnectionString = "Data Source=" + Path.Combine(AppContext.BaseDirectory, "PropertyExpress.db");

        private static readonly HashSet<string> _created = new HashSet<string>();

        public PropertyExpressEntities()
        {
            lock (_created)
            {
                if (_created.Add(ConnectionString))
                {
                    Database.EnsureCreated();
                }
            }
        }

        public DbSet<PROPERTY_TYPE> PROPERTY_TYPEs { get; set; }
        public DbSet<ESTATE> ESTATEs { get; set; }
        public DbSet<PURPOSE> PURPOSEs { get; set; }
        public DbSet<ROOM_TYPE> ROOM_TYPEs { get; set; }
        public DbSet<ADVERTISEMENT> ADVERTISEMENTs { get; set; }
        public DbSet<IMAGE_GALLERY> IMAGE_GALLERYs { get; set; }
        public DbSet<FEEDBACK> FEEDBACKs { get; set; }
        public DbSet<RATING> RATINGs { get; set; }
        public DbSet<aspnet_Users> aspnet_Users { get; set; }
        public DbSet<aspnet_Membership> aspnet_Membership { get; set; }
        public DbSet<aspnet_Roles> aspnet_Roles { get; set; }
        public DbSet<aspnet_UsersInRoles> aspnet_UsersInRoles { get; set; }
        public DbSet<UserProfile> UserProfiles { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<aspnet_UsersInRoles>().HasKey(m => new { m.UserId, m.RoleId });

            // SQLite has no decimal: prices and sizes are stored as REAL so that searches can compare them
            modelBuilder.Entity<ADVERTISEMENT>().Property(m => m.PRICE).HasConversion<double>();
            modelBuilder.Entity<ADVERTISEMENT>().Property(m => m.SIZE).HasConversion<double>();
        }
    }
}
