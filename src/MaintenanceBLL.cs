using System;
using System.Data;
using PropertyExpress.Site.Infra;
using PropertyExpress.Site.Common.Utility;

namespace PropertyExpress.Site.Business
{
    /// <summary>
    /// Maintenance Business Layer
    /// </summary>
    public sealed class MaintenanceBLL
    {
        /// <summary>
        /// One MaintenanceDAL sits behind all four lookup sections and the membership reads at the
        /// end, shared by every caller through the instance.
        /// </summary>
        private MaintenanceDAL _dal = new MaintenanceDAL();

        #region Singlton pattern using poor man's synchronization

        /// <summary>
        /// Built once by static initialization, which the runtime makes thread-safe.
        /// </summary>
        private static readonly MaintenanceBLL _instance = new MaintenanceBLL();

        public static MaintenanceBLL Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the MaintenanceBLL class.
        /// </summary>
        private MaintenanceBLL()
        {
        }

        #region Property Type Section

        /// <summary>
        /// Creates a new property type given the value description of the property type
        /// </summary>
        /// <param name="description">the property type description value</param>
        /// <returns>boolean</returns>
        public bool AddNewPropertyType(string description)
        {
            try
            {
                // Every method in the four sections has the same shape: forward to the DAL, and on
                // failure log with Log.Write and rethrow so the exception still reaches the
                // caller.
                return _dal.AddNewPropertyType(description);
            }
            catch (Exception ex)
            {
                // Bare throw; keeps the original stack trace, where throw ex; would reset it.
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Updates the property type given the id and value description of the property type to be updated
        /// </summary>
        /// <param name="id">the id of the property type to be updated</param>
        /// <param name="desc">the property type description value</param>
        /// <returns>boolean</returns>
        public bool UpdatePropertyType(int id, string desc)
        {
            try
            {
                // The id selects the row and desc is its new description; both go to the DAL
                // unchanged.
                return _dal.UpdatePropertyType(id, desc);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Deletes the property type given the id of the property type to be deleted
        /// </summary>
        /// <param name="id">the id of the property type to be deleted</param>
        /// <returns>boolean</returns>
        public bool DeletePropertyType(int id)
        {
            try
            {
                // Deletion is by id alone; advertisements or room types that use it are not
                // checked in this layer.
                return _dal.DeletePropertyType(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets the property type item based on property type Id
        /// </summary>
        /// <param name="id">property type id</param>
        /// <returns>property type item</returns>
        public PROPERTY_TYPE GetPropertyTypeById(int id)
        {
            try
            {
                // Returns the PROPERTY_TYPE entity rather than a DataTable, unlike the list
                // methods.
                return _dal.GetPropertyTypeById(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets all exiting property typed in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllPropertyType()
        {
            try
            {
                // Returns every property type; GetAllActivePropertyType below returns only active
                // ones.
                return _dal.GetAllPropertyType();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }
        /// <summary>
        /// Gets all active property typed in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllActivePropertyType()
        {
            try
            {
                // Filtering on active status happens in the DAL, not here.
                return _dal.GetAllActivePropertyType();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        #endregion

        #region Estate Section

        /// <summary>
        /// Creates a new estate given the value description of the estate
        /// </summary>
        /// <param name="description">the estate description value</param>
        /// <returns>boolean</returns>
        public bool AddNewEstate(string description)
        {
            try
            {
                // Same contract as AddNewPropertyType: the DAL's bool is returned, and exceptions
                // are logged then rethrown.
                return _dal.AddNewEstate(description);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Updates the estate given the id and value description of the estate to be updated
        /// </summary>
        /// <param name="estate_id">the id of the estate to be updated</param>
        /// <param name="desc">the estate description value</param>
        /// <returns>boolean</returns>
        public bool UpdateEstate(int estate_id, string desc)
        {
            try
            {
                // Named estate_id here, but it plays the same role as id in UpdatePropertyType.
                return _dal.UpdateEstate(estate_id, desc);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Deletes the estate given the id of the estate to be deleted
        /// </summary>
        /// <param name="id">the id of the estate to be deleted</param>
        /// <returns>boolean</returns>
        public bool DeleteEstate(int id)
        {
            try
            {
                // Removes by id only; this layer does not check for advertisements that reference
                // the estate.
                return _dal.DeleteEstate(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets the estate item based on estate Id
        /// </summary>
        /// <param name="id">estate id</param>
        /// <returns>estate Item</returns>
        public ESTATE GetEstateById(int id)
        {
            try
            {
                // Returns one ESTATE entity for editing a single row; the list methods return
                // DataTables.
                return _dal.GetEstateById(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }


        /// <summary>
        /// Gets all exiting estates in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllEstate()
        {
            try
            {
                return _dal.GetAllEstate();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }
        /// <summary>
        /// Gets all active estates in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllActiveEstate()
        {
            try
            {
                // Active estates only; GetAllEstate above includes inactive ones too.
                return _dal.GetAllActiveEstate();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        #endregion

        #region Purpose Section

        /// <summary>
        /// Creates a new purpose given the value description of the purpose
        /// </summary>
        /// <param name="description">the purpose description value</param>
        /// <returns>boolean</returns>
        public bool AddNewPurpose(string description)
        {
            try
            {
                return _dal.AddNewPurpose(description);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Updates the purpose given the id and value description of the purpose to be updated
        /// </summary>
        /// <param name="purpose_id">the id of the purpose to be updated</param>
        /// <param name="desc">the purpose description value</param>
        /// <returns>boolean</returns>
        public bool UpdatePurpose(int purpose_id, string desc)
        {
            try
            {
                // AdvertisementBLL finds the sale and rent purposes by description text, so
                // renaming "For Sale" or "For Rent" here makes those lookups throw.
                return _dal.UpdatePurpose(purpose_id, desc);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Deletes the purpose given the id of the purpose to be deleted
        /// </summary>
        /// <param name="id">the id of the purpose to be deleted</param>
        /// <returns>boolean</returns>
        public bool DeletePurpose(int id)
        {
            try
            {
                // Deleting the "For Sale" or "For Rent" purpose likewise makes the
                // AdvertisementBLL lookups by description throw.
                return _dal.DeletePurpose(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets the purpose item based on purpose Id
        /// </summary>
        /// <param name="id">purpose id</param>
        /// <returns>purpose Item</returns>
        public PURPOSE GetPurposeById(int id)
        {
            try
            {
                return _dal.GetPurposeById(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets all exiting purpose in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllPurpose()
        {
            try
            {
                // Includes inactive purposes; GetAllActivePurpose returns the active subset.
                return _dal.GetAllPurpose();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }
        /// <summary>
        /// Gets all active purpose in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllActivePurpose()
        {
            try
            {
                // Active subset of GetAllPurpose.
                return _dal.GetAllActivePurpose();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        #endregion

        #region Room Type Section

        /// <summary>
        /// Creates a new room type given the value description of the room type
        /// </summary>
        /// <param name="description">the room type description value</param>
        /// <returns>boolean</returns>
        public bool AddNewRoomType(string description)
        {
            try
            {
                // Only a description is passed; of the room type methods, only UpdateRoomType
                // passes a property type id.
                return _dal.AddNewRoomType(description);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets the room type item based on room type Id
        /// </summary>
        /// <param name="id">room type id</param>
        /// <returns>room type item</returns>
        public ROOM_TYPE GetRoomTypeById(int id)
        {
            try
            {
                return _dal.GetRoomTypeById(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Updates the room type given the room type id , property type id and its description
        /// </summary>
        /// <param name="room_ty_id">the id of the room type to be updated</param>
        /// <param name="prop_ty_id">property type id of the property that the room type belongs to</param>
        /// <param name="desc">room type description</param>
        /// <returns>boolean</returns>
        public bool UpdateRoomType(int room_ty_id, int prop_ty_id, string desc)
        {
            try
            {
                // Changes the description and the owning property type in one call; prop_ty_id
                // links the room type to a PROPERTY_TYPE.
                return _dal.UpdateRoomType(room_ty_id, prop_ty_id, desc);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Deletes the room type given the id of the room type to be deleted
        /// </summary>
        /// <param name="id">the id of the room type to be deleted</param>
        /// <returns>boolean</returns>
        public bool DeleteRoomType(int id)
        {
            try
            {
                // Removes by id alone; advertisements referencing this room type are not checked
                // here.
                return _dal.DeleteRoomType(id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets all exiting room typed in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllRoomType()
        {
            try
            {
                // All room types across every property type, active or not.
                return _dal.GetAllRoomType();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets all  active room typed in the current PropertyExpress system
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllActiveRoomType()
        {
            try
            {
                // Active room types for every property type; GetAllActiveRoomTypeByProp narrows
                // this to one.
                return _dal.GetAllActiveRoomType();
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets all active room typed in the current PropertyExpress system by property type
        /// </summary>        
        /// <returns>datatable</returns>
        public DataTable GetAllActiveRoomTypeByProp(int prop_type_id)
        {
            try
            {
                // prop_type_id narrows the list to room types of one property type; the DAL
                // applies the filter.
                return _dal.GetAllActiveRoomTypeByProp(prop_type_id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        #endregion

        /// <summary>
        /// No try/catch: failures here are not logged, unlike the section methods above.
        /// </summary>
        public aspnet_Membership GetMembershipByUserId(Guid userId)
        {
            return _dal.GetMembershipByUserId(userId);
        }
        /// <summary>
        /// Returns the aspnet_Users row, while GetMembershipByUserId returns the aspnet_Membership
        /// row for the same Guid.
        /// </summary>
        public aspnet_Users GetUserAccountByUserId(Guid userId)
        {
            return _dal.GetUserAccountByUserId(userId);
        }
    }
}
