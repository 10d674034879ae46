/*
 * Binds the generic controller to the Author entity and LibraryContext; the constructor only
 * forwards the injected context and configuration to the base class.
 */
using GenericMVC.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class AuthorController : GenericController<Author, LibraryContext>
    {
        public AuthorController(LibraryContext context, IConfiguration config) : base(context, config)
        {
        }
    }
}
