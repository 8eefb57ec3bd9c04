/*
 * Runs SQL text against the database whose connection string vstplsqlserver builds from
 * configuration. dataTable and ExecuteScalar each open their own connection per call and run one
 * parameterized command. Each then closes the connection through SQLConnection.close in its
 * finally block. BeginCommit instead runs a list of statements on a caller-supplied connection
 * string inside one transaction. Exceptions reach the caller in every method.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.Expressions;
using System.Data.SqlClient;
using System.Collections.Generic;

/// <summary>
/// Summary description for QueryExecuteObject
/// </summary>
public static class QueryExecuteObject
{
    public static DataTable dataTable(String query, params SqlParameter[] parameters)
    {
        // A new vstplsqlserver is created per call, so the settings are read and the credentials
        // decrypted each time.
        string sqlConnstring = (new vstplsqlserver()).connection;
        DataTable dt = new DataTable();
        SqlConnection con = null;
        SqlCommand cmd = null;
        try
        {
            con = new SqlConnection(sqlConnstring);
            con.Open();
            cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandText = query;
            // CommandTimeout is in seconds, so 120000 lets the query run for about 33 hours;
            // ExecuteScalar keeps the default.
            cmd.CommandTimeout = 120000;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddRange(parameters);
            dt.Load(cmd.ExecuteReader());
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (null != cmd)
                cmd.Dispose();
            SQLConnection.close(con);
        }

        return dt;
    }

    public static object ExecuteScalar(String query, params SqlParameter[] parameters)
    {
        string sqlConnstring = (new vstplsqlserver()).connection;
        object returnValue = null;
        SqlConnection con = null;
        SqlCommand cmd = null;
        try
        {                        
            con = new SqlConnection(sqlConnstring);
            con.Open();
            cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandText = query;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddRange(parameters);
            // ExecuteScalar returns the first column of the first row, null when there are no rows
            // and DBNull.Value when that cell is NULL.
            returnValue = cmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            throw ex;
        }
        finally
        {
            if (null != cmd)
                cmd.Dispose();
            SQLConnection.close(con);
        }

        return returnValue;
    }    

    /// <summary>
    /// Statements run in list order inside one transaction, so either all commit or, on the first
    /// failure, all are rolled back; an empty list just commits an empty transaction.
    /// </summary>
    public static void BeginCommit(List<string> query, string sqlConnection)
    {
        string currQuery = "";
        SqlConnection con = null;
        SqlTransaction trans = null;
        try
        {
            con = SQLConnection.open(sqlConnection);
            trans = con.BeginTransaction();
            for (int i = 0; i < query.Count; i++)
            {
                currQuery = query[i];
                SqlCommand cmd = new SqlCommand(currQuery, con, trans);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
                cmd.Dispose();

            }
            trans.Commit();
        }
        catch (Exception ex)
        {
            if (null != trans)
                trans.Rollback();
            // The new exception carries the original message plus the failing statement text still
            // held in currQuery; if opening the connection fails, currQuery is still empty.
            throw new Exception(ex.Message + Environment.NewLine + "Query ::" + currQuery);
        }
        finally
        {
            if (null != trans)
                trans.Dispose();
            SQLConnection.close(con);
        }
    }
}
