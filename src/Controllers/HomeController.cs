/*
 * Serves the home page through a single action that renders its default view with no model; the
 * constructor only hands the injected context and configuration to the base controller.
 */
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
            LibraryContext context,
            IConfiguration config
            )
            : base(context, config)
        {

        }

        public IActionResult Index()
        {
            
            return View();
        }


    }
}
