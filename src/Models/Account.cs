using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ArtGallary.Models
{
    public class Account
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string secretquestion { get; set; }
        public string secretanswer { get; set; }
        public string type { get; set; }
        public string dppath { get; set; }
    }

    public class userDBEntities2 : DbContext
    {
        static userDBEntities2() { Database.SetInitializer<userDBEntities2>(null); }

        public userDBEntities2() : base("name=userDBEntities2") { }

        public DbSet<Account> Accounts { get; set; }
    }
}
