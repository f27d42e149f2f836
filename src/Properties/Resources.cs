using System.Drawing;

namespace NetBackOfficeUpdate.Properties
{
    /// <summary>
    /// The program's images. The folder-open art of button2 and button3 is missing: a blank placeholder stands in for it.
    /// </summary>
    static class Resources
    {
        internal static Bitmap folderopen
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
