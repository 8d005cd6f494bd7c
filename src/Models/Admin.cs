
/*
 * An admin account row holding an id, name and password.
 */
namespace MvcApplication3.Models
{
    public partial class Admin
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
