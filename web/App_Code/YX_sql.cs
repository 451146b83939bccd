/*
 * Wraps one SqlConnection per instance, built from the ConnectionString entry in Web.config. Open
 * only opens a closed connection, and Re_dr leaves the connection open for the reader it returns.
 * YX_ExecSql and YX_Execint close the connection again only if they were the ones that opened it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace ChangeHope
{
    /// <summary>
    /// 数据库连接与执行：连接串取自 Web.config 的 ConnectionString。
    /// </summary>
    public class YX_sql
    {
        public SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);

        public void Open()
        {
            // Calling Open on an open connection does nothing, so helpers can call it without
            // tracking state.
            if (con.State == ConnectionState.Closed)
                con.Open();
        }

        public void Close()
        {
            con.Close();
        }

        public void Dispose()
        {
            con.Dispose();
        }

        public SqlDataReader Re_dr(string sql)
        {
            Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            // The connection stays open; the caller closes the reader and then calls Close.
            return cmd.ExecuteReader();
        }

        public SqlDataReader Re_dr(int YX_ID, string table)
        {
            return Re_dr("select * from " + table + " where YX_ID=" + YX_ID);
        }

        public void YX_ExecSql(string sql)
        {
            // Records whether this call opened the connection, so a connection the caller already
            // opened stays open for later commands.
            bool opened = con.State == ConnectionState.Closed;
            Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.ExecuteNonQuery();
            if (opened)
                Close();
        }

        public int YX_Execint(string sql)
        {
            bool opened = con.State == ConnectionState.Closed;
            Open();
            SqlCommand cmd = new SqlCommand(sql, con);
            object ret = cmd.ExecuteScalar();
            if (opened)
                Close();
            // No row and a NULL value both come back as 0, as with max over an empty table.
            if (ret == null || ret == DBNull.Value)
                return 0;
            return Convert.ToInt32(ret);
        }
    }
}
