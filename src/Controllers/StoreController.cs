/*
 * Searches genres and artists whose names contain the search text and passes both to the Browse
 * view. A missing search or a failure while building the queries sends the user to Index, which
 * returns plain text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcApplication3.Models;

namespace MvcApplication3.Controllers
{
    public class StoreController : Controller
    {
        IUserRepository repo;
        public StoreController(IUserRepository repository)
        {
            repo = repository;
        }
        //
        // GET: /Store/

        public string Index()
        {
            return "hello from index";
        }
        public ActionResult Browse(string search)
        {
            if (search == null)
                return RedirectToAction("Index");
            try
            {
                Database1Entities6 ed = new Database1Entities6();
                var genres = from x in ed.Genres
                             where x.Name.Contains(search)
                             select x;

                // The queries go into ViewBag without being run. They run when the view enumerates
                // them, after this try block has returned, so errors raised then are not caught
                // here.
                ViewBag.genres = genres;
                var artists = from x in ed.Artists
                              where x.Name.Contains(search)
                              select x;

                ViewBag.artists = artists;
                return View();
            }
            catch (Exception)
            {
                return RedirectToAction("Index");
            }
           
        }
        public ActionResult Details()
        {
            return View();
        }
        
    }
}
