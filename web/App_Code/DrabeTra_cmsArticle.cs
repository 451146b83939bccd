/*
 * Holds one YX_CmsArticle row as a map from column name to value: property setters fill it,
 * retNews loads every column of a row into it, and AddNews and updatenews turn whatever keys are
 * present into an insert or update. Command turns each entry into a parameter named after its
 * column, Execute runs the statement on a fresh connection, and Str and Int read entries back with
 * defaults when a column is absent. Only columns that were set or loaded take part in a statement,
 * so the same instance can insert a partial row or rewrite a loaded one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DrabeTra
{
    /// <summary>
    /// 文章：AddNews 添加，retNews 读出，updatenews 修改。
    /// </summary>
    public class DrabeTra_cmsArticle
    {
        /// <summary>
        /// Keys are column names and values are what will be sent or what was read; values read
        /// from the database can be DBNull.
        /// </summary>
        private Dictionary<string, object> fields = new Dictionary<string, object>();

        public string YXnestitle { get { return Str("YX_NewsTitle"); } set { fields["YX_NewsTitle"] = value; } }
        public int YXnewsclass { get { return Int("YX_NewsClass"); } set { fields["YX_NewsClass"] = value; } }
        public int YXNewsSH { get { return Int("YX_SH"); } set { fields["YX_SH"] = value; } }
        public string YXPicUrl { get { return Str("YX_PicUrl"); } set { fields["YX_PicUrl"] = value; } }
        public int YXShowPic { get { return Int("YX_ShowPic"); } set { fields["YX_ShowPic"] = value; } }
        public int YXStat1 { get { return Int("YX_Stat1"); } set { fields["YX_Stat1"] = value; } }
        public int YXStat2 { get { return Int("YX_Stat2"); } set { fields["YX_Stat2"] = value; } }
        public int YXStat3 { get { return Int("YX_Stat3"); } set { fields["YX_Stat3"] = value; } }
        public int YXViewNum { get { return Int("YX_ViewNum"); } set { fields["YX_ViewNum"] = value; } }
        public string YXContent1 { get { return Str("YX_Content"); } set { fields["YX_Content"] = value; } }
        /// <summary>
        /// Unlike the other getters this reads the entry directly, so YX_AddTime must have been set
        /// or loaded first.
        /// </summary>
        public DateTime YXAddtime { get { return Convert.ToDateTime(fields["YX_AddTime"]); } set { fields["YX_AddTime"] = value; } }
        public int YXChannelID { get { return Int("YX_ChannelID"); } set { fields["YX_ChannelID"] = value; } }

        public void AddNews()
        {
            SqlCommand cmd = Command();
            string names = "", values = "";
            // Names and placeholders are built in the same pass over the same keys, so the nth
            // column always lines up with the nth parameter; with YX_NewsTitle and YX_SH set, the
            // text becomes insert into YX_CmsArticle (YX_NewsTitle,YX_SH) values
            // (@YX_NewsTitle,@YX_SH).
            foreach (string key in fields.Keys)
            {
                names += (names == "" ? "" : ",") + key;
                values += (values == "" ? "" : ",") + "@" + key;
            }
            cmd.CommandText = "insert into YX_CmsArticle (" + names + ") values (" + values + ")";
            Execute(cmd);
        }

        public void retNews(int YX_ID)
        {
            YX_sql db = new YX_sql();
            SqlDataAdapter da = new SqlDataAdapter("select * from YX_CmsArticle where YX_ID=@id", db.con);
            da.SelectCommand.Parameters.AddWithValue("@id", YX_ID);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // With no matching row the map is left as it was; otherwise each column overwrites or
            // adds its entry, YX_ID included.
            if (dt.Rows.Count > 0)
                foreach (DataColumn dc in dt.Columns)
                    fields[dc.ColumnName] = dt.Rows[0][dc];
        }

        public void updatenews(int YX_ID)
        {
            SqlCommand cmd = Command();
            string set = "";
            foreach (string key in fields.Keys)
                set += (set == "" ? "" : ",") + key + "=@" + key;
            // The key parameter is @YX_ID_ because after retNews the map holds YX_ID and Command
            // has already added a @YX_ID parameter for it.
            cmd.CommandText = "update YX_CmsArticle set " + set + " where YX_ID=@YX_ID_";
            cmd.Parameters.AddWithValue("@YX_ID_", YX_ID);
            Execute(cmd);
        }

        private SqlCommand Command()
        {
            SqlCommand cmd = new SqlCommand();
            foreach (KeyValuePair<string, object> f in fields)
                cmd.Parameters.AddWithValue("@" + f.Key, f.Value ?? DBNull.Value);
            return cmd;
        }

        private void Execute(SqlCommand cmd)
        {
            // Each call opens its own connection and closes it after the statement.
            YX_sql db = new YX_sql();
            cmd.Connection = db.con;
            db.Open();
            cmd.ExecuteNonQuery();
            db.Close();
        }

        private string Str(string name) { return fields.ContainsKey(name) ? fields[name].ToString() : ""; }
        /// <summary>
        /// A missing entry or a database NULL both read as 0, just as Str gives an empty string for
        /// a missing entry.
        /// </summary>
        private int Int(string name) { return fields.ContainsKey(name) && fields[name] != DBNull.Value ? Convert.ToInt32(fields[name]) : 0; }
    }
}
