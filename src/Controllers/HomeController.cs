/*
 * Serves the site's pages. It looks up Store rows by id, genre or artist for views, sends a
 * store's file as a download, saves feedback, and handles login and registration by putting the
 * user's trimmed name in Session["username"]. Most actions open their own Database1Entities6
 * context, and the field context is used only by the two name-check endpoints. Registration has
 * two paths, Register/ApproveReg and RemoteRegister/RemoteApproveReg, and JSON endpoints answer
 * whether a name is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvcApplication3.Models;
using System.Web;
using System.Web.Mvc;


namespace MvcApplication3.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Ninject fills this through the constructor from the IUserRepository binding in
        /// NinjectWebCommon.
        /// </summary>
        IUserRepository repo;
        /// <summary>
        /// The actions that declare their own local ed hide this field, so only CheckUserName and
        /// doesUserNameExist read it.
        /// </summary>
        Database1Entities6 ed = new Database1Entities6();
        public HomeController(IUserRepository repository)
        {
            repo = repository;
        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Play(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            // First throws if no Store has this id, so an unknown id ends in an exception instead
            // of an empty view.
            Store st = ed.Stores.First(x => x.Id == id);
            return View(st);
        }

        public ActionResult Categories(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            var stores = from x in ed.Stores
                         where x.GenreId == id
                         select x;
            // ToList runs the query here, so the view gets a loaded list, and an unknown genre id
            // gives an empty list.
            return View(stores.ToList());
        }

        public ActionResult Artists(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            var stores = from x in ed.Stores
                         where x.ArtistId == id
                         select x;
            return View(stores.ToList());
        }

        public FileResult Download(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            Store st = ed.Stores.First(x => x.Id == id);
            // The title is trimmed for both the disk path and the download name: a title "Song "
            // maps to ~/Files/Song and downloads as Song.mp3.
            string filename = Server.MapPath("~/Files/" + st.Title.Trim());
            return File(filename, "application/mp3", st.Title.Trim() + ".mp3");
        }

        public ActionResult About()
        {
            return View();
        }

        public ActionResult Feedback()
        {
            return View();
        }
        public ActionResult FeedbackSave(Feedback f) 
        {
            Database1Entities6 ed = new Database1Entities6();
            ed.Feedbacks.Add(f);
            ed.SaveChanges();
            // TempData keeps the message across the redirect so the Index view can show it once.
            TempData["Message"] = "Feedback saved";
            return RedirectToAction("Index");
        }
        public ActionResult Register()
        {

            return View();
        }
        [HttpPost]
        public ActionResult ApproveLog()
        {
            string user = Request["name1"];
            string pass = Request["pass1"];
            Database1Entities6 ed = new Database1Entities6();
            var result = from x in ed.Users
                         where x.Name.Trim() == user && x.Password.Trim() == pass
                         select x;
            // Stored name and password are trimmed before they are compared with the form values,
            // so a stored "ann  " matches "ann". On a match the name becomes the session login,
            // and either way the user goes to Index.
            if (result.Count() > 0)
            {
                Session["username"] = result.First().Name.Trim();
                return RedirectToAction("Index");
            }
            return RedirectToAction("Index");
        }
        public ActionResult ApproveReg(User s)
        {
            Database1Entities6 ed = new Database1Entities6();
            if (s.Name == null)
            {
                return RedirectToAction("Register");
            }
            try
            {
                // First throws when no user has this exact name, so the catch block is the path
                // that adds a new user, and a found name goes back to Register.
                var user = ed.Users.First(x => x.Name.Equals(s.Name));
                return RedirectToAction("Register");
            }
            catch(Exception)
            {
                ed.Users.Add(s);
                ed.SaveChanges();
                Session["username"] = s.Name.Trim();
                return RedirectToAction("Index");
            }
        }
       
        public JsonResult CheckUserName() 
        {
        
            string name = Request["username"];
            // Loads every user and compares names in memory with case-sensitive Equals, returning
            // true as soon as one matches the requested name.
            List<User> users = ed.Users.ToList();
            foreach (User u in users)
            {
               
                if (u.Name.Equals(name))
                {
                    
                    return Json(true, JsonRequestBehavior.AllowGet);
                }
                
            }
            return Json(false, JsonRequestBehavior.AllowGet);
           
        }
        public ActionResult RemoteRegister() 
        {
            return View();
        }

        public ActionResult RemoteApproveReg(User s)
        {
            Database1Entities6 ed = new Database1Entities6();
            // Sends the user back when validation fails or the exact name is already stored, and
            // otherwise saves the user and logs them in.
            if (!ModelState.IsValid || ed.Users.Any(x => x.Name == s.Name))
                return RedirectToAction("RemoteRegister");
                
                ed.Users.Add(s);
                ed.SaveChanges();
                Session["username"] = s.Name.Trim();
                return RedirectToAction("Index");
            
   
        }
        [HttpPost]
        public JsonResult doesUserNameExist(string name)
        {
            // Returns true only when no user has this name, the opposite of CheckUserName: for a
            // stored name "bob" this gives false and CheckUserName gives true.
            var result = ed.Users.Where(x => x.Name.Equals(name)).Count() == 0;
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }

}
