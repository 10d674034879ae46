using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using GenericMVC.Models;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class HomeController : BaseController<LibraryContext>
    {
        public HomeController(
            LibraryContext _context,
            IConfiguration config
            )
            : base(_context, config)
        {

        }

        public IActionResult Index()
        {
            
            return View();
        }


    }
}
