/*
 * Binds the generic controller to the AuthorBook entity and LibraryContext, passing the injected
 * context and configuration to the base constructor.
 */
using GenericMVC.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class AuthorBooksController : GenericController<AuthorBook, LibraryContext>
    {
        public AuthorBooksController(LibraryContext context, IConfiguration config) : base(context, config)
        {
        }
    }
}
