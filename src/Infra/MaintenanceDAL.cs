/*
 * Manages four lookup tables: property types, estates, purposes and room types. All four follow
 * the same pattern through DalHelper: add as active, change the description, deactivate instead of
 * deleting, find by id, and list either all rows or only the active ones. Room types also carry an
 * optional property type, set by UpdateRoomType and used to filter them. The last two methods look
 * up account rows by their Guid.
 */
using System;
using System.Data;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Maintenance Data Access Layer: property types, estates, purposes and room types.
    /// A deleted item is made inactive, since advertisements still point at it.
    /// </summary>
    public class MaintenanceDAL
    {
        #region Property Type Section

        public bool AddNewPropertyType(string description)
        {
            // The id is assigned by the database, and new items start active. Duplicate
            // descriptions are not checked.
            return DalHelper.Add(new PROPERTY_TYPE { DESCRIPTION = description, IS_ACTIVE = true });
        }

        public bool UpdatePropertyType(int id, string desc)
        {
            return DalHelper.Change<PROPERTY_TYPE>(id, m => m.DESCRIPTION = desc);
        }

        public bool DeletePropertyType(int id)
        {
            // Only clears IS_ACTIVE, so the row still appears in GetAllPropertyType and can still
            // be found by id.
            return DalHelper.Change<PROPERTY_TYPE>(id, m => m.IS_ACTIVE = false);
        }

        public PROPERTY_TYPE GetPropertyTypeById(int id)
        {
            return DalHelper.Find<PROPERTY_TYPE>(id);
        }

        public DataTable GetAllPropertyType()
        {
            return DalHelper.Select<PROPERTY_TYPE>(m => true);
        }

        public DataTable GetAllActivePropertyType()
        {
            // Deactivated rows are left out; this is the list that new listings choose from.
            return DalHelper.Select<PROPERTY_TYPE>(m => m.IS_ACTIVE);
        }

        #endregion

        #region Estate Section

        public bool AddNewEstate(string description)
        {
            return DalHelper.Add(new ESTATE { DESCRIPTION = description, IS_ACTIVE = true });
        }

        public bool UpdateEstate(int estate_id, string desc)
        {
            return DalHelper.Change<ESTATE>(estate_id, m => m.DESCRIPTION = desc);
        }

        public bool DeleteEstate(int id)
        {
            return DalHelper.Change<ESTATE>(id, m => m.IS_ACTIVE = false);
        }

        public ESTATE GetEstateById(int id)
        {
            return DalHelper.Find<ESTATE>(id);
        }

        public DataTable GetAllEstate()
        {
            return DalHelper.Select<ESTATE>(m => true);
        }

        public DataTable GetAllActiveEstate()
        {
            return DalHelper.Select<ESTATE>(m => m.IS_ACTIVE);
        }

        #endregion

        #region Purpose Section

        public bool AddNewPurpose(string description)
        {
            return DalHelper.Add(new PURPOSE { DESCRIPTION = description, IS_ACTIVE = true });
        }

        public bool UpdatePurpose(int purpose_id, string desc)
        {
            return DalHelper.Change<PURPOSE>(purpose_id, m => m.DESCRIPTION = desc);
        }

        public bool DeletePurpose(int id)
        {
            return DalHelper.Change<PURPOSE>(id, m => m.IS_ACTIVE = false);
        }

        public PURPOSE GetPurposeById(int id)
        {
            return DalHelper.Find<PURPOSE>(id);
        }

        public DataTable GetAllPurpose()
        {
            return DalHelper.Select<PURPOSE>(m => true);
        }

        public DataTable GetAllActivePurpose()
        {
            return DalHelper.Select<PURPOSE>(m => m.IS_ACTIVE);
        }

        #endregion

        #region Room Type Section

        public bool AddNewRoomType(string description)
        {
            // No property type is set here, so the new room type stays out of
            // GetAllActiveRoomTypeByProp until UpdateRoomType links it.
            return DalHelper.Add(new ROOM_TYPE { DESCRIPTION = description, IS_ACTIVE = true });
        }

        public ROOM_TYPE GetRoomTypeById(int id)
        {
            return DalHelper.Find<ROOM_TYPE>(id);
        }

        public bool UpdateRoomType(int room_ty_id, int prop_ty_id, string desc)
        {
            // Changes the description and the property type link together.
            return DalHelper.Change<ROOM_TYPE>(room_ty_id, m =>
            {
                m.PROPERTY_TYPE_ID = prop_ty_id;
                m.DESCRIPTION = desc;
            });
        }

        public bool DeleteRoomType(int id)
        {
            return DalHelper.Change<ROOM_TYPE>(id, m => m.IS_ACTIVE = false);
        }

        public DataTable GetAllRoomType()
        {
            return DalHelper.Select<ROOM_TYPE>(m => true);
        }

        public DataTable GetAllActiveRoomType()
        {
            return DalHelper.Select<ROOM_TYPE>(m => m.IS_ACTIVE);
        }

        public DataTable GetAllActiveRoomTypeByProp(int prop_type_id)
        {
            // A room type whose PROPERTY_TYPE_ID is null matches no prop_type_id.
            return DalHelper.Select<ROOM_TYPE>(m => m.IS_ACTIVE && m.PROPERTY_TYPE_ID == prop_type_id);
        }

        #endregion

        public aspnet_Membership GetMembershipByUserId(Guid userId)
        {
            // Both lookups are by the shared user Guid and return null when it is unknown.
            return DalHelper.Find<aspnet_Membership>(userId);
        }

        public aspnet_Users GetUserAccountByUserId(Guid userId)
        {
            return DalHelper.Find<aspnet_Users>(userId);
        }
    }
}
