/*
 * Binds the generic controller to the Book entity and LibraryContext, passing the injected context
 * and configuration to the base constructor.
 */
using GenericMVC.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class BookController : GenericController<Book, LibraryContext>
    {
        public BookController(LibraryContext context, IConfiguration config) : base(context, config)
        {
        }
    }
}
