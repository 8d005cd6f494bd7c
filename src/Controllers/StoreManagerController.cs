/*
 * Serves the admin side of a music store. An admin signs in through Approve, which puts the name
 * in session. OnActionExecuting then sends any other request without that name back to Option.
 * Store rows are listed, created from uploaded mp3 files, edited and deleted directly through
 * Database1Entities6 contexts. Genre, artist and feedback changes go through the IUserRepository
 * passed to the constructor. Most write actions render the Main view with the refreshed store list
 * rather than redirecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using MvcApplication3.Models;

namespace MvcApplication3.Controllers
{
    public class StoreManagerController : Controller
    {
        /// <summary>
        /// Holds the repository that carries out the genre, artist and feedback writes, each in its
        /// own context.
        /// </summary>
        private IUserRepository repo;
        /// <summary>
        /// This context is created with the controller, but only AddArtist reads from it, because
        /// the other actions declare a local ed that hides this field.
        /// </summary>
        Database1Entities6 ed = new Database1Entities6();
        public StoreManagerController( IUserRepository repository){
            repo = repository;
        }

        // Every action but the sign-in page and its check needs an admin signed in by Approve.
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Action names are compared as plain strings, so renaming Option or Approve would put
            // the sign-in page behind this same check. Setting Result stops the action from
            // running.
            var action = filterContext.ActionDescriptor.ActionName;
            if (Session["admin"] == null && action != "Option" && action != "Approve")
                filterContext.Result = RedirectToAction("Option");
        }
        // GET: /StoreManager/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Categories()
        {
            return View();
        }

        public ActionResult Approve()
        {
            var user = Request["user"];
            var pass = Request["pass"];
            Database1Entities6 ed = new Database1Entities6();
            // The name and the password must both match the same Admins row, and the query only
            // runs when Count is called.
            var results = from x in ed.Admins
                          where (x.Name == user && x.Password == pass)
                          select x;
                        // Any matching row signs the admin in, and the stored user name is what
                        // the session check tests for.
                        if (results.Count() > 0)
                        { Session["admin"] = user;
                          return RedirectToAction("Index");
                        }
                        else
                        { return RedirectToAction("Option"); }
        }
        
        public ActionResult Main()
        {
            Database1Entities6 ed = new Database1Entities6();
            List<Store> l = ed.Stores.ToList();
            return View(l);
        }
        public ActionResult Create()
         {
            return View();
         }
        
        public ActionResult Delete(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            // First throws if no store has this id, so the view never gets a null model.
            Store s = ed.Stores.Where(it => it.Id == id).First();
            return View(s);
        }

        public ActionResult DeleteAlbum(Store s)
        {
            Database1Entities6 ed = new Database1Entities6();
            // Only the posted Id is used here. The row is reloaded so that this context tracks the
            // entity it removes.
            s = ed.Stores.Where(x => x.Id == s.Id).First();
            ed.Stores.Remove(s);	
            ed.SaveChanges();
            return View("Main",ed.Stores.ToList());
        }
        public ActionResult Edit(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            Store s = ed.Stores.Where(it => it.Id == id).First();
            return View(s);
        }

        public ActionResult EditSong(Store s)
        {
            Database1Entities6 ed = new Database1Entities6();
            // Marking the bound store as Modified makes SaveChanges write every column from the
            // posted values without loading the row first. Properties the form did not post are
            // saved with their default values.
            ed.Entry(s).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            ed.SaveChanges();
            return View("Main", ed.Stores.ToList());
        }
         
        
        public ActionResult Details()
        {
            
            return View();
        }
        public ActionResult Option()
        {
            return View();
        }
        public ActionResult AddCategory(Genre c)
        {
            Database1Entities6 ed = new Database1Entities6();
            // This context only reads the store list, after the repository has saved the genre in
            // its own context.
            repo.AddCategory(c);
            return View("Main",ed.Stores.ToList());
        }
        public ActionResult DeleteCat()
        {
            Database1Entities6 ed = new Database1Entities6();
            return View(ed.Genres.ToList());
        }
        public ActionResult DeleteCategory(int id)
        {
            repo.DeleteCategory(id);
            return RedirectToAction("DeleteCat");
        }
        
        public ActionResult Artist()
        {
            Database1Entities6 ed = new Database1Entities6();
            ViewBag.genres = ed.Genres.ToList();
            return View();
        }
        public ActionResult Song()
        {
            Database1Entities6 ed = new Database1Entities6();
            ViewBag.genres = ed.Genres.ToList();
            ViewBag.artists = ed.Artists.ToList();
            return View();
        }
        
        [HttpPost]
        public ActionResult AddArtist(Artist a)
        {
            
            a.Genre = Request.Form["genre"];
            repo.AddArtist(a);
            return View("Main",ed.Stores.ToList());
        }
       
        [HttpPost]
        public ActionResult AddSong(Store s)
        {
            // Each file must be an .mp3 whose name is not already in ~/Files. The first file that
            // fails redirects back to Song and adds no row, but files saved earlier in the loop
            // stay on disk. Title ends up as the last saved file's name: uploading a.mp3 then
            // b.mp3 gives Title b.mp3.
            for (int i = 0; i < Request.Files.Count; i++)
            {
              var file = Request.Files[i];
              var name = Path.GetFileName(file.FileName);
              var path = Server.MapPath("~/Files/" + name);
              if (Path.GetExtension(name).ToLower() != ".mp3" || System.IO.File.Exists(path))
                  return RedirectToAction("Song");
              file.SaveAs(path);
              s.Title = name;
            }
            Database1Entities6 ed = new Database1Entities6();
            // int.Parse throws if the genre or artist field is missing or is not a number.
            s.GenreId = int.Parse(Request.Form["genre"]);
            s.ArtistId = int.Parse(Request.Form["artist"]);
            ed.Stores.Add(s);
            ed.SaveChanges();
            return View("Main",ed.Stores.ToList());
        }

        public ActionResult Feedback()
        {
            Database1Entities6 ed = new Database1Entities6();
            return View(ed.Feedbacks.ToList());
        }
        public ActionResult DeleteSuggestion(int id)
        {
            repo.DeleteSuggestion(id);
            return RedirectToAction("Feedback");
        }
         
    }
}
