/*
 * Adds, lists and deletes the image URLs of an advertisement, one IMAGE_GALLERY row for each
 * image, through DalHelper.
 */
using System.Data;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Image Gallery Data Access Layer
    /// </summary>
    public class ImageGalleryDAL
    {
        public bool AddImage(int adv_id, string imageurl)
        {
            return DalHelper.Add(new IMAGE_GALLERY { ADV_ID = adv_id, IMAGE_URL = imageurl });
        }

        public DataTable RetrieveImageByAdv(int adv_id)
        {
            return DalHelper.Select<IMAGE_GALLERY>(m => m.ADV_ID == adv_id);
        }

        public bool DeleteImage(int image_id)
        {
            return DalHelper.Remove<IMAGE_GALLERY>(image_id);
        }
    }
}
