/*
 * Serves the gallery's public pages, login, registration, password reset by secret question,
 * product browsing and artist search, and a per-user cart stored as Order rows. Three entity
 * contexts are held as fields, one each for accounts, products and orders, and the cart actions
 * also open their own order context for each call. Session["id"] holds the logged-in account id
 * and is set only by the login post; most page actions read it to put the username and cart total
 * into ViewBag. Password reset runs in order: ForgetPassword finds the account by email,
 * AskQuestion checks the secret answer and sets Session["reset"], and only then does the
 * EnterPassword post save a new password.
 */
using ArtGallary.Models;
using ArtGallary.Models.Art;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Data.Entity;

namespace ArtGallary.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Account context; Find on the id kept in Session["id"] supplies the username shown on
        /// each page.
        /// </summary>
        userDBEntities2 db = new userDBEntities2();
        /// <summary>
        /// Product context, read by the listing, detail, search and add-to-cart actions.
        /// </summary>
        userDBEntities3 pdp = new userDBEntities3();
        /// <summary>
        /// Order context, where each cart line is tied to an account by uid and to a product by
        /// pid.
        /// </summary>
        userDBEntities5 orderdb = new userDBEntities5();

        public ActionResult Index()
        {
            // Only a logged-in visitor gets a username and cart total; anonymous visitors see the
            // same products with those ViewBag values unset.
            if (Session["id"] != null)
            {
                int id = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id).username;
                // The cart total is the sum of each order's price string read as an integer: lines
                // priced "1200" and "300" give 1500. The same sum is repeated in the other page
                // actions.
                List<Order> orders = orderdb.Orders.Where(x => x.uid == id).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }
            // The twelve products with the highest Id, highest first.
            var products = pdp.Products.OrderByDescending(p => p.Id).Take(12).ToList();
            return View(products);
        }

        // cart page
        public ActionResult Checkout()
        {
            // Stays 0 when nobody is logged in, and the list query below then looks for orders
            // whose uid is 0.
            int id = 0;
            if (Session["id"] != null)
            {
                id = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id).username;

                List<Order> orders = orderdb.Orders.Where(x => x.uid == id).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }
            // The cart lines themselves are the view model, fetched whether or not a session id is
            // present.
            List<Order> list = orderdb.Orders.Where(x => x.uid == id).ToList();
            return View(list);
        }


        // about page
        public ActionResult Contact()
        {
            if (Session["id"] != null)
            {
                int id = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id).username;
                List<Order> orders = orderdb.Orders.Where(x => x.uid == id).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }
            return View();
        }


        // single.cshtml
        public ActionResult Single(int id)
        {
            if (Session["id"] != null)
            {
                int id1 = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id1).username;
                List<Order> orders = orderdb.Orders.Where(x => x.uid == id1).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }
            // Find returns null for an id with no product, and the view then gets a null model.
            Product prod = pdp.Products.Find(id);
            return View(prod);
        }

        //err-404
        public ActionResult Typo()
        {
            if (Session["id"] != null)
            {
                int id = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id).username;
                List<Order> orders = orderdb.Orders.Where(x => x.uid == id).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }
            return View();
        }

        // login page 
        public ActionResult Login1()
        {
            return View();
        }

        // login page submission
        [ActionName("Login1")]
        [HttpPost]
        public ActionResult Login2(Account a)
        {
            // An empty email stops before any lookup; the reply is a script that shows an alert
            // and sends the browser to Index instead of a rendered view.
            if (string.IsNullOrEmpty(a.email))
            {
                return Content("<script language='javascript' type='text/javascript'>window.alert('Enter email!');window.location='Index'</script>");
            }
            else
            {
                var check = db.Accounts.FirstOrDefault(x => x.email.Equals(a.email));
                if (check != null)
                {
                    // The stored password is a Crypto.HashPassword hash, so the typed one is
                    // checked with VerifyHashedPassword, and a null password counts as empty. An
                    // account whose type is not "user" fails here just like a wrong password and
                    // goes back to the login page with no message.
                    if (Crypto.VerifyHashedPassword(check.password, a.password ?? "") && check.type.Equals("user"))
                    {
                        // The only place Session["id"] is set; the other actions treat its
                        // presence as logged in.
                        Session["id"] = check.Id;
                        return Content("<script language='javascript' type='text/javascript'>window.alert('User logged in!!');window.location='Index'</script>");
                    }
                    else
                        return RedirectToAction("Login1");
                }
                else
                {
                    return Content("<script language='javascript' type='text/javascript'>window.alert('Account doesnot exists!!');window.location='Login1'</script>");
                }
            }
        }


        // register page
        public ActionResult Register()
        {
            return View();
        }

        //register page submission
        [ActionName("Register")]
        [HttpPost]
        public ActionResult Register1(Account a)
        {
            //generate new primary key
            int max = (db.Accounts.Any()) ? db.Accounts.Max(p => p.Id) : 0;
            // The next Id is one more than the current maximum, or 1 for an empty table: with Ids
            // 1, 2 and 7 the new account gets 8.
            a.Id = max + 1;
            // Every self-registered account gets type "user", the one type the login post accepts.
            a.type = "user";
            // The plain password is replaced by its hash before the model check and the save;
            // Login2 verifies against this value.
            a.password = Crypto.HashPassword(a.password);

            // Pictures.Save gets the uploaded "pic" file, the new Id and the Content/dp folder,
            // and its return value is kept as the account's picture path.
            a.dppath = Pictures.Save(Request.Files["pic"], a.Id, "~/Content/dp/");


            // Only a valid model is added and saved; otherwise the registration view is shown
            // again.
            if (ModelState.IsValid)
            {
                db.Accounts.Add(a);
                db.SaveChanges();
                return Content("<script language='javascript' type='text/javascript'>window.alert('You have been registered!');window.location='/Home/Login1'</script>");
            }

            return View();
        }

        // forget password page "email"
        public ActionResult ForgetPassword()
        {
            return View();
        }

        // forget password page submission 
        [HttpPost]
        [ActionName("ForgetPassword")]
        public ActionResult ForgetPassword1(Account a)
        {
            var account = db.Accounts.FirstOrDefault(x => x.email.Equals(a.email)); //geting account with given email

            /* if account exists*/
            if (account != null)
            {
                ViewBag.Id = account.Id;        //keeping account id in ViewBag to get it  in the view

                // redirecting to question answer page
                return RedirectToAction(string.Format("AskQuestion/{0}", account.Id));
            }
            else
                return View();
        }

        // new password page
        public ActionResult EnterPassword(int id = 0)
        {
            // id valid or not
            Account account = db.Accounts.Find(id);
            // An unknown id, including the default 0 when none is given, gives a 404 before the
            // form is shown.
            if (account == null)
            {
                return HttpNotFound();
            }
            return View();
        }

        // new password page submission
        [HttpPost]
        [ActionName("EnterPassword")]
        public ActionResult EnterPassword1(int id)
        {
            // only after the secret answer was given in this session
            if (!id.Equals(Session["reset"]))
                return RedirectToAction(string.Format("AskQuestion/{0}", id));

            /* capturing data */
            string newpassword = Request["password"];
            // Reaching this line means Session["reset"] holds this same id, set by AskQuestion1
            // after a correct answer for that account.
            Account a = db.Accounts.Find(id);

            // The new password is hashed as at registration, and marking the entry Modified makes
            // SaveChanges write the change.
            a.password = Crypto.HashPassword(newpassword);
            db.Entry(a).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();


            return Content("<script language='javascript' type='text/javascript'>window.alert('Your password has been saved!');window.location='/Home/Login1'</script>");
        }


        // registeration page
        public JsonResult CheckEmail()
        {
            // Called by the registration page to test an email: true means an account already uses
            // it, false means it is free or the field was empty.
            string eml = Request["email"];

            if (eml.Equals(""))
                return Json(false, JsonRequestBehavior.AllowGet);

            var a = db.Accounts.FirstOrDefault(x => x.email.Equals(eml));
            if (a != null)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }

        // forget password page "q/a"

        // question answer page
        public ActionResult AskQuestion(int id = 0)
        {
            // id valid or not
            Account account = db.Accounts.Find(id);
            // An unknown id, including the default 0, gives a 404 instead of a question.
            if (account == null)
            {
                return HttpNotFound();
            }

            // setting ViewBag to get the question of the user
            ViewBag.Question = account.secretquestion;
            return View();
        }

        // question answer page 
        [HttpPost]
        [ActionName("AskQuestion")]
        public ActionResult AskQuestion1(int id)   // account id in the hidden "id"
        {
            /* capturing data */
            string answer = Request["secretanswer"];   // answer of the supplied hidden field

            // The account comes from the posted id, and the answer must equal the stored secret
            // answer exactly, case included.
            Account a = db.Accounts.Find(id);
            if (answer.Equals(a.secretanswer))
            {
                // Clears this session to set a new password for this one account; EnterPassword1
                // compares its id against this value.
                Session["reset"] = a.Id;
                return RedirectToAction(string.Format("EnterPassword/{0}", a.Id));
            }
            else
            {
                // On a wrong answer the alert script sends the browser back to the same account's
                // question page.
                var s = string.Format("/Home/AskQuestion/{0}", a.Id);
                return Content("<script language='javascript' type='text/javascript'>window.alert('Your answer is incorrect! Try Again.');window.location='" + s + "'</script>");
            }
        }

        // products page
        public ActionResult Products(string cat = "")
        {
            if (Session["id"] != null)
            {
                int id = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id).username;
                List<Order> orders = orderdb.Orders.Where(x => x.uid == id).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }

            // The chosen category goes to the view; only the six names below list products, and
            // any other value, the empty default included, redirects to the home page.
            ViewBag.cat = cat;
            if (cat.Equals("painting"))
            {
                var list = pdp.Products.Where(x => x.category.Equals("painting")).ToList();
                return View(list);
            }
            else if (cat.Equals("ceramics"))
            {
                var list = pdp.Products.Where(x => x.category.Equals("ceramics")).ToList();
                return View(list);
            }
            else if (cat.Equals("architecture"))
            {
                var list = pdp.Products.Where(x => x.category.Equals("architecture")).ToList();
                return View(list);
            }
            else if (cat.Equals("drawing"))
            {
                var list = pdp.Products.Where(x => x.category.Equals("drawing")).ToList();
                return View(list);
            }
            else if (cat.Equals("sculpture"))
            {
                var list = pdp.Products.Where(x => x.category.Equals("sculpture")).ToList();
                return View(list);
            }
            else if (cat.Equals("photography"))
            {
                var list = pdp.Products.Where(x => x.category.Equals("photography")).ToList();
                return View(list);
            }
            else
                return RedirectToAction("index");
        }

        // searching by name of artist
        [HttpPost]
        public ActionResult search()
        {
            if (Session["id"] != null)
            {
                int id = Convert.ToInt32(Session["id"]);
                ViewBag.username = db.Accounts.Find(id).username;
                List<Order> orders = orderdb.Orders.Where(x => x.uid == id).ToList();
                int total = 0;
                foreach (Order o in orders)
                {
                    total += Convert.ToInt32(o.price);
                }
                ViewBag.total = total;
            }

            // Matches products whose artist name contains the search text anywhere in it; the text
            // is kept in ViewBag for the results page.
            var txt = Request["search"];
            ViewBag.text = txt;
            var list = pdp.Products.Where(p => p.aname.Contains(txt)).ToList();
            return View(list);
        }



        //logout
        public ActionResult logout()
        {
            // Removing the id is what ends the login, since every action reads the logged-in state
            // from it.
            Session["id"] = null;
            return RedirectToAction("index");
        }

        // delete from cart
        public JsonResult emptycart()
        {
            // Deletes every cart line of the session's account and replies 0 as the new total.
            int id = Convert.ToInt32(Session["id"]);
            // A new order context is created here rather than using the orderdb field.
            userDBEntities5 edm = new userDBEntities5();
            var items = edm.Orders.Where(x => x.uid == id);
            foreach (var item in items)
                edm.Orders.Remove(item);
            edm.SaveChanges();

            return Json(0, JsonRequestBehavior.AllowGet);
        }


        // add to cart
        public JsonResult cart()
        {

            int id = Convert.ToInt32(Session["id"]);

            // A product id with no product adds nothing, and the reply is just the current total.
            int pid = Convert.ToInt32(Request["productid"]);
            Product p = pdp.Products.Find(pid);
            if (p == null)
                return gettotal();

            userDBEntities5 edm = new userDBEntities5();
            Order o = new Order();

            // The new order id is one more than the maximum over all users' lines: with oids 3 and
            // 9 present, this line gets 10.
            int max = (edm.Orders.Any()) ? edm.Orders.Max(p1 => p1.oid) : 0;
            o.oid = max + 1;
            o.uid = id;
            o.pid = pid;
            // Price, name and image path are copied onto the order, so a cart line keeps the
            // values the product had when it was added.
            o.price = p.price.ToString();
            o.pname = p.pname;
            o.path = p.path;
            edm.Orders.Add(o);
            edm.SaveChanges();

            // getting total cart
            var list = edm.Orders.Where(x => x.uid == id).ToList();
            // Replies with the account's cart total after the new line is saved, as a JSON number.
            int total = 0;
            foreach (Order o1 in list)
            {
                total += Convert.ToInt32(o1.price);
            }

            return Json(total, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Replies with the session account's cart total as JSON; cart also uses it when the
        /// product is not found.
        /// </summary>
        public JsonResult gettotal()
        {
            int id = Convert.ToInt32(Session["id"]);
            userDBEntities5 edm = new userDBEntities5();
            var list = edm.Orders.Where(x => x.uid == id).ToList();
            int total = 0;
            foreach (Order o1 in list)
            {
                total += Convert.ToInt32(o1.price);
            }

            return Json(total, JsonRequestBehavior.AllowGet);
        }

        public JsonResult deleteFromCart()
        {
            int id = Convert.ToInt32(Session["id"]);
            int oid = Convert.ToInt32(Request["oid"]);
            userDBEntities5 edm = new userDBEntities5();
            // only a line of this session's own cart
            Order o = edm.Orders.FirstOrDefault(x => x.oid == oid && x.uid == id);
            // An oid that is missing or belongs to another account removes nothing, and the reply
            // is still 0.
            if (o != null)
                edm.Orders.Remove(o);
            edm.SaveChanges();
            return Json(0, JsonRequestBehavior.AllowGet);
        }
    }
}
