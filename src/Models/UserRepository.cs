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
            Database1Entities6 ec = new Database1Entities6();
            Genre c = ec.Genres.Where(x => x.Id == id).First();
            ec.Genres.Remove(c);
            ec.SaveChanges();
        }
        public void AddArtist(Artist a)
        {

            Database1Entities6 id = new Database1Entities6();
            id.Artists.Add(a);
            id.SaveChanges();
        }
        public void AddCategory(Genre c)
        {

            Database1Entities6 id = new Database1Entities6();
            id.Genres.Add(c);
            id.SaveChanges();
        }
        public void DeleteSuggestion(int id)
        {
            Database1Entities6 full = new Database1Entities6();
            Feedback f = full.Feedbacks.Where(x => x.Id == id).First();
            full.Feedbacks.Remove(f);
            full.SaveChanges();
        }
    }
   
}
