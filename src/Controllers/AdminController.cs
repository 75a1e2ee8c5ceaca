/*
 * Handles the admin side of the site: signing admins in, listing, adding, editing and deleting
 * artworks stored as Product rows, and registering admin accounts. Session["id"] is the shared
 * state: AdminLog1 sets it to the account Id after a password and admin-type check, logout clears
 * it, and IsAdmin reloads that account to guard the actions that change data. Accounts live in db1
 * and artworks in db, two separate contexts. New rows get an Id one above the current maximum.
 * Pictures go through Pictures.Save, and a null result from it means no picture. Many replies are
 * inline scripts that show an alert and then move the browser.
 */
using ArtGallary.Models;
using ArtGallary.Models.Art;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;

namespace ArtGallary.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Two separate contexts: db1 reads and writes Accounts, db reads and writes Products, so
        /// each action uses whichever holds its data.
        /// </summary>
        userDBEntities2 db1 = new userDBEntities2();
        userDBEntities3 db = new userDBEntities3();
        public ActionResult Index()
        {
            return View();
        }
        // true when the session holds the log-in of an admin account
        bool IsAdmin()
        {
            // The account is reloaded on every call, so if the stored Id no longer exists or its
            // type is not admin, the check fails.
            Account acc = Session["id"] == null ? null : db1.Accounts.Find(Convert.ToInt32(Session["id"]));
            return acc != null && acc.type.Equals("admin");
        }
        public ActionResult AdminLog()
        {
            return View();
        }
        [HttpPost, ActionName("AdminLog")]
        public ActionResult AdminLog1(Account a)
        {
            if (string.IsNullOrEmpty(a.email))
            {
                // An empty email sends the browser back to Index without querying any account.
                return Content("<script language='javascript' type='text/javascript'>window.alert('!');window.location='Index'</script>");
            }
            else {
                var item = (from x in db1.Accounts where x.email.Equals(a.email) select x).FirstOrDefault();
                if (item != null) //if username is in database
                {
                    // The stored hash comes from Crypto.HashPassword in Register1, and a null
                    // password is checked as an empty string. A right password on a non-admin
                    // account gets the same message as an unknown email.
                    if (Crypto.VerifyHashedPassword(item.password, a.password ?? "") && item.type.Equals("admin"))
                    {
                        // IsAdmin and the username lookups in the other actions read this Id.
                        Session["id"] = item.Id;
                        return Content("<script language='javascript' type='text/javascript'>window.alert('You have been logged in!');window.location='listArt'</script>");
                    }
                    else return Content("<script language='javascript' type='text/javascript'>window.alert('Account doesnot exists!!');window.location='AdminLog'</script>");

                }
                else
                {
                    return Content("<script language='javascript' type='text/javascript'>window.alert('Account doesnot exists!!');window.location='AdminLog'</script>");
                }
            }
        }
        //this controller is used to dispaly all arts available
        public ActionResult listArt()
        {
            if (Session["id"] != null)
            {
                //get logged in users alies in a layout
                int s = Convert.ToInt32(Session["id"]);
                ViewBag.username = db1.Accounts.Find(s).username;
            }
            return View(db.Products.ToList());
        }

        //this controller is used to dispaly add arts form
        public ActionResult addArt()
        {
            if (Session["id"] != null)
            {
                int s = Convert.ToInt32(Session["id"]);
                ViewBag.username = db1.Accounts.Find(s).username;
            }
            return View();
        }
        //this controller is used to add arts in db
        [HttpPost,ActionName("addArt")]
        public ActionResult addArt1(Product p)
        {
            // Each action that changes data checks IsAdmin first, and a failed check redirects to
            // AdminLog before any database work.
            if (!IsAdmin())
                return RedirectToAction("AdminLog");
            if (Session["id"] != null)
            {
                int s = Convert.ToInt32(Session["id"]);
                ViewBag.username = db1.Accounts.Find(s).username;
            }
            // The new Id is one more than the largest existing Id, or 1 for an empty table; for
            // example, existing ids 3 and 7 give 8.
            int max =db.Products.Any()?  db.Products.Max(p1=>p1.Id):0;
                //assign next id number to primary key
                p.Id = max + 1;
                //accept image file from form
                //path for img source
                p.path = Pictures.Save(Request.Files["pic"], p.Id, "~/Content/images/");
                // A null path is taken as no picture chosen, so the artwork is not saved.
                if (p.path == null)
                    return Content("<script language='javascript' type='text/javascript'>window.alert('Choose a picture!');window.location='addArt'</script>");
                db.Products.Add(p);
                db.SaveChanges();
            
            return Content("<script language='javascript' type='text/javascript'>window.alert('You art has been added!');window.location='/Admin/listArt'</script>");
        }
        public ActionResult updateArt(int id)
        {
            if (Session["id"] != null)
            {
                int s = Convert.ToInt32(Session["id"]);
                ViewBag.username = db1.Accounts.Find(s).username;
            }
            Product p = db.Products.Find(id);
            return View(p);
        }
        [HttpPost,ActionName("updateArt")]
        public ActionResult updateArt1(Product p)
        {
            if (!IsAdmin())
                return RedirectToAction("AdminLog");
            if (Session["id"] != null)
            {
                int s = Convert.ToInt32(Session["id"]);
                ViewBag.username = db1.Accounts.Find(s).username;
            }

                // The posted Id is passed to Pictures.Save, the same key addArt1 used when it
                // created the row.
                p.path = Pictures.Save(Request.Files["pic"], p.Id, "~/Content/images/");
                
                // Attaching the posted object as Modified writes every mapped column from the form
                // values without loading the row first.
                db.Entry(p).State = EntityState.Modified;
                // without a new picture the artwork keeps its own
                db.Entry(p).Property(x => x.path).IsModified = p.path != null;
                db.SaveChanges();
            return RedirectToAction("listArt");
        }
        public ActionResult delArt(int id)
        {
            if (!IsAdmin())
                return RedirectToAction("AdminLog");
            Product p = db.Products.Find(id);
            db.Products.Remove(p);
            db.SaveChanges();
            return RedirectToAction("listArt");
        }
        public ActionResult Register()
        {
            return View();
        }
        [HttpPost,ActionName("Register")]
        public ActionResult Register1(Account a) 
        {
            // admins register admins; anybody only the first one
            if (!IsAdmin() && db1.Accounts.Any(x => x.type == "admin"))
                return RedirectToAction("AdminLog");
            if (Session["id"] != null)
            {
                int s = Convert.ToInt32(Session["id"]);
                ViewBag.username = db1.Accounts.Find(s).username;
            }
            // This uses the same max-plus-one rule as addArt1, applied to Accounts, so an empty
            // table gives Id 1.
            int max = db1.Accounts.Any() ? db1.Accounts.Max(p => p.Id) : 0;
            a.Id = max + 1;
            // The type is set to admin whatever the form sent, so this action creates nothing but
            // admin accounts.
            a.type = "admin";
            // Only the hash is stored, and AdminLog1 checks log-ins against it with
            // VerifyHashedPassword.
            a.password = Crypto.HashPassword(a.password);
            a.dppath = Pictures.Save(Request.Files["pic"], a.Id, "~/Content/dp/");
            // If validation fails, the form is shown again and no account row is written.
            if (ModelState.IsValid)
            {
                db1.Accounts.Add(a);
                db1.SaveChanges();
                return Content("<script language='javascript' type='text/javascript'>window.alert('You have been registered!');window.location='/Home/Login1'</script>");
            }
            return View();
        }
        public ActionResult logout()
        {
            // Once the id is cleared, IsAdmin returns false and the username lookups are skipped.
            Session["id"] = null;
            return RedirectToAction("Index", "Home");
        }
    }
}
