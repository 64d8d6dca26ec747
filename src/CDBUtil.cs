using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        // Opens a connection to the database that Web.config's "POSDB" connection string names.
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection objCon = new MySqlConnection(ConfigurationManager.ConnectionStrings["POSDB"].ConnectionString);
            objCon.Open();
            return objCon;
        }

        // The rows that sql selects; none where the connection isn't open, so the page still renders its connection error.
        public DataTable List(string sql, MySqlConnection objCon)
        {
            DataTable dt = new DataTable();
            if (objCon.State != ConnectionState.Open)
                return dt;
            using (MySqlDataAdapter da = new MySqlDataAdapter(sql, objCon))
            {
                da.Fill(dt);
            }
            return dt;
        }
    }
}
