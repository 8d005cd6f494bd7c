
/*
 * An artist row with an id, a name and a free-text genre.
 */
namespace MvcApplication3.Models
{
    public partial class Artist
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Genre { get; set; }
    }
}
