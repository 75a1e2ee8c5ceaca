using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ArtGallary.Models.Art
{
    public class Product
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string pname { get; set; }
        public string aname { get; set; }
        public string category { get; set; }
        public int price { get; set; }
        public string path { get; set; }
    }

    // a cart line of user uid
    public class Order
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int oid { get; set; }
        public int uid { get; set; }
        public int pid { get; set; }
        public string pname { get; set; }
        public string price { get; set; }
        public string path { get; set; }
    }

    public class userDBEntities3 : DbContext
    {
        static userDBEntities3() { Database.SetInitializer<userDBEntities3>(null); }

        public userDBEntities3() : base("name=userDBEntities3") { }

        public DbSet<Product> Products { get; set; }
    }

    public class userDBEntities5 : DbContext
    {
        static userDBEntities5() { Database.SetInitializer<userDBEntities5>(null); }

        public userDBEntities5() : base("name=userDBEntities5") { }

        public DbSet<Order> Orders { get; set; }
    }
}
