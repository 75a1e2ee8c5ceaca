using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;

namespace ArtGallary
{
    public static class Pictures
    {
        static readonly string[] extensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp" };

        // uploads are kept only as pictures: no page or script the server would run
        public static bool IsPicture(string fileName)
        {
            return extensions.Contains(Path.GetExtension(fileName).ToLowerInvariant());
        }

        // saves an uploaded picture in folder as {id}_{file name} and returns its path; null when it is no picture
        public static string Save(HttpPostedFileBase file, int id, string folder)
        {
            string fileName = id + "_" + Path.GetFileName(file?.FileName);
            if (!IsPicture(fileName))
                return null;
            file.SaveAs(HostingEnvironment.MapPath(folder + fileName));
            return folder + fileName;
        }
    }
}
