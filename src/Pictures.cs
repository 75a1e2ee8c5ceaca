using System.IO;
using System.Linq;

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
    }
}
