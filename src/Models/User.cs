/*
 * A user account row with an id, name and password, whose data annotations are taken from the
 * metadata type named on the class.
 */
using System.ComponentModel.DataAnnotations;

namespace MvcApplication3.Models
{
    [MetadataType(typeof(metadata))]
    public partial class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
