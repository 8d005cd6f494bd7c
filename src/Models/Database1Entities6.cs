/*
 * An Entity Framework Core context that exposes one set for each model class. Every instance
 * connects to PostgreSQL using a connection string from the application's configuration.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace MvcApplication3.Models
{
    public partial class Database1Entities6 : DbContext
    {
        public DbSet<Admin> Admins { get; set; }
        public DbSet<Artist> Artists { get; set; }
        public DbSet<Feedback> Feedbacks { get; set; }
        public DbSet<Genre> Genres { get; set; }
        public DbSet<Store> Stores { get; set; }
        public DbSet<User> Users { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A connection string named Database1Entities6 must be configured; without it the
            // lookup gives null and this line throws.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["Database1Entities6"].ConnectionString);
        }
    }
}
