/*
 * Specializes the generic controller base for Genre entities in LibraryContext, adding no actions
 * and only forwarding the injected context and configuration to it.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using GenericMVC.Models;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class GenreController : GenericController<Genre, LibraryContext>
    {
        public GenreController(
            LibraryContext context,
            IConfiguration config)
            : base(context, config)
        {

        }
    }
}
