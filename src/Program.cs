/*
 * Starts the web app by registering MVC controllers with views and a SQLite LibraryContext that
 * uses the "Library" connection string. It then creates the database schema if it is absent and
 * maps the default route.
 */
using System;
using GenericMVC.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GenericMVC
{
    public class Program
    {
        public static void Main(String[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddControllersWithViews();
            builder.Services.AddDbContext<LibraryContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Library")));

            var app = builder.Build();
            using (var scope = app.Services.CreateScope())
            {
                // The context is scoped, so a temporary scope is needed to resolve it at startup.
                scope.ServiceProvider.GetRequiredService<LibraryContext>().Database.EnsureCreated();
            }

            // For example, "/" reaches Home/Index and "/Genre/Edit/5" reaches Edit with id 5.
            app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
            app.Run();
        }
    }
}
