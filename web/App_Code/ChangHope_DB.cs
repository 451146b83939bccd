/*
 * Runs SQL through a fresh YX_sql connection for each call, returning either a filled DataSet or
 * the first cell as text.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace ChangeHope
{
    /// <summary>
    /// 数据集与单值查询。
    /// </summary>
    public class ChangHope_DB
    {
        public DataSet Db_ds(string sql, string table)
        {
            YX_sql db = new YX_sql();
            SqlDataAdapter da = new SqlDataAdapter(sql, db.con);
            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself when it is closed, so no Open call is
            // needed.
            da.Fill(ds, table);
            return ds;
        }

        /// <summary>
        /// 第一行第一列的值（文本）
        /// </summary>
        public static string Retint(string sql)
        {
            YX_sql db = new YX_sql();
            db.Open();
            object ret = new SqlCommand(sql, db.con).ExecuteScalar();
            db.Close();
            // No row gives null and a NULL cell gives DBNull; both end up as "".
            return ret == null ? "" : ret.ToString();
        }

        /// <summary>
        /// 网站名称
        /// </summary>
        public string System_Title()
        {
            return Retint("select YX_WebName from YX_WebInfo");
        }
    }
}
