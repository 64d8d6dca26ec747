/*
 * Looks up one integer program setting by program type, property type, property ID and key ID,
 * with 0 standing for every case where no usable value comes back.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace pRoMiSeProgramProperty
{
    public class ProgramPropertyFunction
    {
        // The value stored for a program property, or 0 (off) where none is stored or the connection isn't open.
        public static int GetProgramPropertyValueInDB(CDBUtil objDB, MySqlConnection objCon, int programTypeID, int propertyTypeID, int propertyID, int keyID)
        {
            if (objCon.State != ConnectionState.Open)
                return 0;
            MySqlCommand cmd = new MySqlCommand("SELECT PropertyValue FROM programpropertyvalue WHERE ProgramTypeID=@programTypeID AND PropertyTypeID=@propertyTypeID AND PropertyID=@propertyID AND KeyID=@keyID;", objCon);
            cmd.Parameters.AddWithValue("@programTypeID", programTypeID);
            cmd.Parameters.AddWithValue("@propertyTypeID", propertyTypeID);
            cmd.Parameters.AddWithValue("@propertyID", propertyID);
            cmd.Parameters.AddWithValue("@keyID", keyID);
            // ExecuteScalar gives null when no row matches and DBNull when the column is NULL, and
            // both map to 0. If several rows match, the first row's value is used.
            object value = cmd.ExecuteScalar();
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }
    }
}
