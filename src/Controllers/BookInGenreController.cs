/*
 * Gives BookInGenre rows the shared list, create, edit, delete and export actions over
 * LibraryContext.
 */
using GenericMVC.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class BookInGenreController : GenericController<BookInGenre, LibraryContext>
    {
        public BookInGenreController(LibraryContext context, IConfiguration config) : base(context, config)
        {
        }
    }
}
