/*
 * An EF Core context for the library entities. It has one DbSet per entity, and OnModelCreating
 * maps each entity to a table with the same name. Two GetTable overloads use reflection to find
 * the DbSet property whose single generic argument equals a given entity type. One returns the
 * rows themselves; the other returns pairs of key value and display text, with the display text
 * coming from each row's ToString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;

namespace GenericMVC.Models
{
    public class LibraryContext : DbContext, ICustomDbContext
    {
        ModelBuilder mb;
        private Dictionary<String, Object> list = new Dictionary<string, object>();

        public DbSet<Author> Author { get; set; }

        public DbSet<Book> Book { get; set; }

        public DbSet<BookPrice> BookPrice { get; set; }

        public DbSet<BookInGenre> BookInGenre { get; set; }

        public DbSet<Genre> Genre { get; set; }

        public DbSet<AuthorBook> AuthorBook { get; set; }


        /// <summary>
        /// The options, such as the provider and connection, come from the caller or DI and are
        /// handed straight to DbContext.
        /// </summary>
        public LibraryContext(DbContextOptions options) : base(options)
        {
                
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            base.OnConfiguring(optionsBuilder);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Keeps a reference to the builder so it outlives this call.
            this.mb = modelBuilder;

            base.OnModelCreating(modelBuilder);
                 
			modelBuilder.Entity<Author>().ToTable("Author");

            modelBuilder.Entity<Book>().ToTable("Book");

            modelBuilder.Entity<BookPrice>().ToTable("BookPrice");

            modelBuilder.Entity<BookInGenre>().ToTable("BookInGenre");

            modelBuilder.Entity<Genre>().ToTable("Genre");

            modelBuilder.Entity<AuthorBook>().ToTable("AuthorBook");


        }

        /// <summary>
        /// Returns key and display-text pairs, for example Genre id to Name. The type needs a
        /// property marked [Key], or First throws InvalidOperationException. Every row must derive
        /// from Base. When no DbSet matches, dbSet is null and the foreach throws.
        /// </summary>
        public List<KeyValuePair<object, string>> GetTable(Type type)
        {
            Type contextType = this.GetType();
            var properties = contextType.GetProperties().ToList();
            var dbSetProperty = properties.Where(i => i.PropertyType.GenericTypeArguments.Any() && i.PropertyType.GenericTypeArguments.First() == type).FirstOrDefault();
            var dbSet = dbSetProperty?.GetValue(this);

            Dictionary<Object, String> keys = new Dictionary<object, string>();
            var keyProperty = type.GetProperties().First(i => i.CustomAttributes.Any(j => j.AttributeType == typeof(KeyAttribute)));
            foreach (Base row in (IEnumerable<Object>)dbSet)
            {
               // Dictionary.Add throws ArgumentException on a duplicate key value.
               keys.Add(keyProperty.GetValue(row), row.ToString());
            }

            return keys.ToList();
        }

        /// <summary>
        /// The bool only sets this overload apart and is never read. A call with one argument
        /// resolves to the overload above, so this one needs the bool passed explicitly.
        /// </summary>
        public IEnumerable<Object> GetTable(Type type, bool cast = true)
        {
            Type contextType = this.GetType();
            var properties = contextType.GetProperties().ToList();
            var dbSetProperty = properties.Where(i => i.PropertyType.GenericTypeArguments.Any() && i.PropertyType.GenericTypeArguments.First() == type).FirstOrDefault();
            var dbSet = dbSetProperty?.GetValue(this);

            // The result is null when no DbSet property matches the type.
            return (IEnumerable<Object>)dbSet;

        }
    }
}
