/*
 * Sets validation for a user name and password. The name is required, limited to 50 characters and
 * checked by POST against Home's doesUserNameExist action, and the password is required and
 * masked.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace MvcApplication3.Models
{
    public class metadata
    {
       public int Id { get; set; }
       [Required(ErrorMessage = "Please enter name ")]
       [Remote("doesUserNameExist","Home",HttpMethod="POST",ErrorMessage="User name already exists. Please enter a different user name.")]
       [StringLength(50)]
       [Display (Name = "User Name")]
       public string Name { get; set; }
       [DataType(DataType.Password)]
       [Display(Name = "Password")]
       [Required]
       public string Password { get; set; }
       
    }
}
