/*
 * Carries out the writes the store manager hands off: removing a genre or a feedback entry by id,
 * and adding an artist or a genre. Each method opens its own Database1Entities6 context and saves
 * at once, so every call is a separate unit of work and no state is shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Ninject.Activation;
using Microsoft.EntityFrameworkCore;

namespace MvcApplication3.Models
{
   public interface IUserRepository{
          void DeleteCategory(int id);
          void AddArtist(Artist a);
          void AddCategory(Genre c);
          void DeleteSuggestion(int id);
   }
    public class UserRepository :IUserRepository
    {
        public void DeleteCategory(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            // First throws when no genre has the id, so nothing is removed or saved in that case.
            Genre c = ed.Genres.Where(x => x.Id == id).First();
            ed.Genres.Remove(c);
            ed.SaveChanges();
        }
        public void AddArtist(Artist a)
        {

            Database1Entities6 ed = new Database1Entities6();
            ed.Artists.Add(a);
            ed.SaveChanges();
        }
        public void AddCategory(Genre c)
        {

            Database1Entities6 ed = new Database1Entities6();
            ed.Genres.Add(c);
            ed.SaveChanges();
        }
        public void DeleteSuggestion(int id)
        {
            Database1Entities6 ed = new Database1Entities6();
            Feedback f = ed.Feedbacks.Where(x => x.Id == id).First();
            ed.Feedbacks.Remove(f);
            ed.SaveChanges();
        }
    }
   
}
