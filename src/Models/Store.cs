
/*
 * A store entry with an id, a title, and integer genre and artist ids.
 */
namespace MvcApplication3.Models
{
    public partial class Store
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public int GenreId { get; set; }
        public int ArtistId { get; set; }
    }
}
