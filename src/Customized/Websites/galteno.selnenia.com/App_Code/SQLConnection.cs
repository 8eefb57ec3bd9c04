/*
 * Opens and closes SqlConnection objects for the query helpers; close accepts null or already
 * closed connections and logs errors instead of throwing, so it can be called from finally blocks.
 */
using System;
using System.Data.SqlClient;

/// <summary>
/// Summary description for SQLConnection
/// </summary>
public static class SQLConnection
{
    public static SqlConnection open(String sqlConnectionString)
    {
        SqlConnection sqlcon = new SqlConnection(sqlConnectionString);
        sqlcon.Open();
        return sqlcon;
    }
    public static void close(SqlConnection sqlcon)
    {
        try
        {
            if (null != sqlcon && sqlcon.State != System.Data.ConnectionState.Closed)
            {
                sqlcon.Close();
                sqlcon.Dispose();
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
}
