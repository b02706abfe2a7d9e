using System;
using System.Data;
using PropertyExpress.Site.Infra;
using PropertyExpress.Site.Common.Utility;

namespace PropertyExpress.Site.Business
{
    /// <summary>
    /// Image Gallery Business Layer
    /// </summary>
    public class ImageGalleryBLL
    {
        /// <summary>
        /// One ImageGalleryDAL serves every caller through the single instance below.
        /// </summary>
        private ImageGalleryDAL _dal = new ImageGalleryDAL();

        #region Singlton pattern using poor man's synchronization

        /// <summary>
        /// The static initializer runs once per application domain, so no locking is required.
        /// </summary>
        private static readonly ImageGalleryBLL _instance = new ImageGalleryBLL();

        public static ImageGalleryBLL Instance 
        {
            get 
            {                 
                return _instance;             
            }        
        }

        #endregion
        /// <summary>
        /// Initializes a new instance of the ImageGalleryBLL class.
        /// </summary>
        private ImageGalleryBLL()
        {
        }

        /// <summary>
        /// Adds image given adv_id and image URL
        /// </summary>
        /// <param name="adv_id">advertisement Id</param>
        /// <param name="imageurl">URL image</param>
        /// <returns>boolean</returns>
        public bool AddImage(int adv_id, string imageurl)
        {
            try
            {
                // imageurl is passed on as given; no format or existence check happens in this
                // layer.
                return _dal.AddImage(adv_id, imageurl);
            }
            catch (Exception ex)
            {
                // Logged here, then rethrown with the original stack trace so the caller still
                // sees the failure.
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Retrieve datatable that matches adv_id
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <returns>datatable</returns>
        public DataTable RetrieveImageByAdv(int adv_id)
        {
            try
            {
                return _dal.RetrieveImageByAdv(adv_id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Delete image given image id
        /// </summary>
        /// <param name="image_id">image id</param>
        /// <returns>boolean</returns>
        public bool DeleteImage(int image_id)
        {
            try
            {
                // Deletion takes only the image id, so the owning advertisement is not consulted.
                return _dal.DeleteImage(image_id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

    }
}
