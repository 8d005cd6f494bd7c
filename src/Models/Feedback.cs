/*
 * Feedback row with an id, a name and the Feedback1 text, listed on the Feedback page.
 */
namespace MvcApplication3.Models
{
    public partial class Feedback
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Feedback1 { get; set; }
    }
}
