// The maker's image resources (Dorrinex.Resources.ImageCollections): the shared icon lists
// ("Images16", "Images24") that toolbars and buttons index. The icons are not in the tree: each
// list holds blank placeholder images of the collection's size for every index the screens use.
using System.Drawing;

namespace Dorrinex.Resources.ImageCollections
{
    public class ResourceImageCollection : DevExpress.Utils.ImageCollection
    {
        /// <summary>
        /// One more than the highest index the screens use.
        /// </summary>
        private const int ImageCount = 917;
        private string _listKey;

        public string ListKey
        {
            get { return _listKey; }
            set
            {
                _listKey = value;
                Images.Clear();
                for (int i = 0; i < ImageCount; i++)
                {
                    Images.Add(new Bitmap(ImageSize.Width, ImageSize.Height));
                }
            }
        }
    }
}
