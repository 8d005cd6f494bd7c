
/*
 * A genre row holding only an id and a name.
 */
namespace MvcApplication3.Models
{
    public partial class Genre
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
