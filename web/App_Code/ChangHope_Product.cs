/*
 * Holds one YX_Product row as a dictionary from column name to value. SelectPro loads every column
 * of the row, the typed properties read and write entries in it, and Edit_Pro turns every entry
 * into an UPDATE. The usual order is Open, SelectPro, set properties, Edit_Pro, Close. Edit_Pro
 * also opens the connection itself and leaves it open for Close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace ChangeHope
{
    /// <summary>
    /// 商品：SelectPro 读出一条商品，Edit_Pro 把设置过的属性写回。
    /// </summary>
    public class ChangHope_Product
    {
        private YX_sql db = new YX_sql();
        /// <summary>
        /// Keys are column names. An entry exists only after SelectPro loads it or a setter assigns
        /// it, and only keys that are present are written back.
        /// </summary>
        private Dictionary<string, object> fields = new Dictionary<string, object>();

        public void Open() { db.Open(); }
        public void Close() { db.Close(); }

        public void SelectPro(int YX_ID)
        {
            SqlDataAdapter da = new SqlDataAdapter("select * from YX_Product where YX_ID=@id", db.con);
            da.SelectCommand.Parameters.AddWithValue("@id", YX_ID);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // When no row matches, nothing is loaded, so the getters return "" or 0.
            if (dt.Rows.Count > 0)
                foreach (DataColumn dc in dt.Columns)
                    fields[dc.ColumnName] = dt.Rows[0][dc];
        }

        public void Edit_Pro(int YX_ID)
        {
            SqlCommand cmd = new SqlCommand("", db.con);
            string set = "";
            foreach (KeyValuePair<string, object> f in fields)
            {
                set += (set == "" ? "" : ",") + f.Key + "=@" + f.Key;
                // Null values are sent as DBNull, so the column is set to NULL.
                cmd.Parameters.AddWithValue("@" + f.Key, f.Value ?? DBNull.Value);
            }
            cmd.CommandText = "update YX_Product set " + set + " where YX_ID=@YX_ID_";
            // The trailing underscore keeps this key from clashing with @YX_ID when the loaded
            // YX_ID column is among the fields.
            cmd.Parameters.AddWithValue("@YX_ID_", YX_ID);
            db.Open();
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// A missing key reads as ""; a DBNull value also prints as "".
        /// </summary>
        private string Str(string name) { return fields.ContainsKey(name) ? fields[name].ToString() : ""; }
        /// <summary>
        /// For Int and Dbl, a missing key or a DBNull value reads as 0.
        /// </summary>
        private int Int(string name) { return fields.ContainsKey(name) && fields[name] != DBNull.Value ? Convert.ToInt32(fields[name]) : 0; }
        private double Dbl(string name) { return fields.ContainsKey(name) && fields[name] != DBNull.Value ? Convert.ToDouble(fields[name]) : 0; }

        public string YXProductName { get { return Str("YX_ProductName"); } set { fields["YX_ProductName"] = value; } }
        public string YBMa { get { return Str("YX_BMa"); } set { fields["YX_BMa"] = value; } }
        public string YXKeysWords { get { return Str("YX_KeysWords"); } set { fields["YX_KeysWords"] = value; } }
        public int YXClass { get { return Int("YX_Class"); } set { fields["YX_Class"] = value; } }
        public string YXPinPai { get { return Str("YX_PinPai"); } set { fields["YX_PinPai"] = value; } }
        public string YXSpic { get { return Str("YX_Spic"); } set { fields["YX_Spic"] = value; } }
        public string YXBpic { get { return Str("YX_Bpic"); } set { fields["YX_Bpic"] = value; } }
        public string YXProCon { get { return Str("YX_ProCon"); } set { fields["YX_ProCon"] = value; } }
        public string YXProXXCon { get { return Str("YX_ProXXCon"); } set { fields["YX_ProXXCon"] = value; } }
        public int YXProWeight { get { return Int("YX_ProWeight"); } set { fields["YX_ProWeight"] = value; } }
        public string YXProDw { get { return Str("YX_ProDw"); } set { fields["YX_ProDw"] = value; } }
        public int YXYnNum { get { return Int("YX_YnNum"); } set { fields["YX_YnNum"] = value; } }
        public int YXKcNum { get { return Int("YX_KcNum"); } set { fields["YX_KcNum"] = value; } }
        public double YXProPrice { get { return Dbl("YX_ProPrice"); } set { fields["YX_ProPrice"] = value; } }
        public string YXProDZ { get { return Str("YX_ProDZ"); } set { fields["YX_ProDZ"] = value; } }
        public int YXStarNum { get { return Int("YX_StarNum"); } set { fields["YX_StarNum"] = value; } }
        public double YXJF { get { return Dbl("YX_JF"); } set { fields["YX_JF"] = value; } }
        public int YXYnDs { get { return Int("YX_YnDs"); } set { fields["YX_YnDs"] = value; } }
        public int YXTPrice { get { return Int("YX_TPrice"); } set { fields["YX_TPrice"] = value; } }
        public int YXTj { get { return Int("YX_Tj"); } set { fields["YX_Tj"] = value; } }
        public int YXSm { get { return Int("YX_Sm"); } set { fields["YX_Sm"] = value; } }
        public int YXDisplay { get { return Int("YX_Display"); } set { fields["YX_Display"] = value; } }
        /// <summary>
        /// Read-only here, but Edit_Pro still writes it back if SelectPro loaded it.
        /// </summary>
        public int YXViewNums { get { return Int("YX_ViewNum"); } }

        /// <summary>
        /// zdname1 to zdname10 and zdvalue1 to zdvalue10 map to columns of the same names and are
        /// handled as text.
        /// </summary>
        public string zdname1 { get { return Str("zdname1"); } set { fields["zdname1"] = value; } }
        public string zdname2 { get { return Str("zdname2"); } set { fields["zdname2"] = value; } }
        public string zdname3 { get { return Str("zdname3"); } set { fields["zdname3"] = value; } }
        public string zdname4 { get { return Str("zdname4"); } set { fields["zdname4"] = value; } }
        public string zdname5 { get { return Str("zdname5"); } set { fields["zdname5"] = value; } }
        public string zdname6 { get { return Str("zdname6"); } set { fields["zdname6"] = value; } }
        public string zdname7 { get { return Str("zdname7"); } set { fields["zdname7"] = value; } }
        public string zdname8 { get { return Str("zdname8"); } set { fields["zdname8"] = value; } }
        public string zdname9 { get { return Str("zdname9"); } set { fields["zdname9"] = value; } }
        public string zdname10 { get { return Str("zdname10"); } set { fields["zdname10"] = value; } }
        public string zdvalue1 { get { return Str("zdvalue1"); } set { fields["zdvalue1"] = value; } }
        public string zdvalue2 { get { return Str("zdvalue2"); } set { fields["zdvalue2"] = value; } }
        public string zdvalue3 { get { return Str("zdvalue3"); } set { fields["zdvalue3"] = value; } }
        public string zdvalue4 { get { return Str("zdvalue4"); } set { fields["zdvalue4"] = value; } }
        public string zdvalue5 { get { return Str("zdvalue5"); } set { fields["zdvalue5"] = value; } }
        public string zdvalue6 { get { return Str("zdvalue6"); } set { fields["zdvalue6"] = value; } }
        public string zdvalue7 { get { return Str("zdvalue7"); } set { fields["zdvalue7"] = value; } }
        public string zdvalue8 { get { return Str("zdvalue8"); } set { fields["zdvalue8"] = value; } }
        public string zdvalue9 { get { return Str("zdvalue9"); } set { fields["zdvalue9"] = value; } }
        public string zdvalue10 { get { return Str("zdvalue10"); } set { fields["zdvalue10"] = value; } }
    }
}
