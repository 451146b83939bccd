/*
 * Adds an article class to a tree stored in YX_Article_CMSClass and keeps its bookkeeping columns
 * consistent. Each row records its parent path as a comma list starting at 0, its depth, its root
 * class, and a table-wide order number that places every class right after its ancestors. Each row
 * also links to its previous and next sibling in the same channel. Add_ArticleClass runs every
 * read and write on one connection through the Command and Scalar helpers: it works out the new
 * row's values before the insert, then updates the root, sibling and parent rows.
 */
using System;
using System.Data.SqlClient;

namespace DrabeTra
{
    /// <summary>
    /// 文章分类树：添加分类时维护父分类的子分类数、深度、同级的前后链接、整表排序号和根ID。
    /// </summary>
    public class SolsaLio_List
    {
        public void Add_ArticleClass(int parentID, string className, string keyWords, string content, int channel, int pageType)
        {
            YX_sql db = new YX_sql();
            db.Open();
            int depth = 0, rootID = 0, orderID;
            string parentPath = "0";
            if (parentID != 0)
            {
                // parentID must name an existing class, since the fields of the first row are read
                // without checking; the reader is closed before the connection is reused for the
                // next commands.
                SqlDataReader dr = Command(db, "select * from YX_Article_CMSClass where YX_ID=@p", "@p", parentID).ExecuteReader();
                dr.Read();
                depth = Convert.ToInt32(dr["YX_DePath"]) + 1;
                rootID = Convert.ToInt32(dr["YX_RootID"]);
                // Example: parent 7 with path "0,3" and depth 1 gives the new class path "0,3,7"
                // and depth 2.
                parentPath = dr["YX_ParentPath"] + "," + parentID;
                dr.Close();
                // 排在父分类最后一个子孙之后，后面的分类排序号依次加一
                orderID = Scalar(Command(db, "select max(YX_OrderID) from YX_Article_CMSClass where YX_ID=@p or YX_ParentPath=@path or YX_ParentPath like @path+',%'", "@p", parentID, "@path", parentPath)) + 1;
                // If parent 7 and its descendants end at order 12, the new class takes 13 and
                // every class at 13 or above moves up one, so the order numbers stay free of gaps
                // and duplicates.
                Command(db, "update YX_Article_CMSClass set YX_OrderID=YX_OrderID+1 where YX_OrderID>=@o", "@o", orderID).ExecuteNonQuery();
            }
            else
            {
                // Top-level classes go after everything else; on an empty table Scalar gives 0, so
                // the first class gets order 1.
                orderID = Scalar(Command(db, "select max(YX_OrderID) from YX_Article_CMSClass")) + 1;
            }
            // Runs before the insert, so it finds the current last sibling in this channel, not
            // the new row; 0 means there is no sibling.
            int prevID = Scalar(Command(db, "select YX_ID from YX_Article_CMSClass where YX_ParentID=@p and YX_ChannelClass=@c and YX_NextID=0", "@p", parentID, "@c", channel));
            Command(db, "insert into YX_Article_CMSClass (YX_ClassName,YX_KeyWords,YX_Content,YX_ParentID,YX_ParentPath,YX_DePath,YX_RootID,YX_OrderID,YX_Child,YX_PrevID,YX_NextID,YX_ChannelClass,YX_ArticleType)"
                + " values (@name,@keys,@content,@p,@path,@depth,@root,@o,0,@prev,0,@c,@type)",
                "@name", className, "@keys", keyWords, "@content", content, "@p", parentID, "@path", parentPath, "@depth", depth,
                "@root", rootID, "@o", orderID, "@prev", prevID, "@c", channel, "@type", pageType).ExecuteNonQuery();
            // The highest id is taken as the new row's id because the row was just inserted.
            int newID = Scalar(Command(db, "select max(YX_ID) from YX_Article_CMSClass"));
            if (parentID == 0)
                Command(db, "update YX_Article_CMSClass set YX_RootID=@id where YX_ID=@id", "@id", newID).ExecuteNonQuery();
            if (prevID != 0)
                Command(db, "update YX_Article_CMSClass set YX_NextID=@id where YX_ID=@prev", "@id", newID, "@prev", prevID).ExecuteNonQuery();
            if (parentID != 0)
                Command(db, "update YX_Article_CMSClass set YX_Child=YX_Child+1 where YX_ID=@p", "@p", parentID).ExecuteNonQuery();
            db.Close();
        }

        /// <summary>
        /// 参数按 名称, 值, 名称, 值… 给出
        /// </summary>
        private SqlCommand Command(YX_sql db, string sql, params object[] pairs)
        {
            SqlCommand cmd = new SqlCommand(sql, db.con);
            // Pairs must come in even count, name then value; a null value is sent as DBNull.
            for (int i = 0; i < pairs.Length; i += 2)
                cmd.Parameters.AddWithValue((string)pairs[i], pairs[i + 1] ?? DBNull.Value);
            return cmd;
        }

        private int Scalar(SqlCommand cmd)
        {
            object ret = cmd.ExecuteScalar();
            // No row and a NULL result, such as max over no rows, both give 0.
            return ret == null || ret == DBNull.Value ? 0 : Convert.ToInt32(ret);
        }
    }
}
