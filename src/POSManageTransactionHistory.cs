/*
 * Reads a member's member-code change rows and works out which code that member held at a given
 * moment. A caller loads the rows once with ListChangeMemberCodeHistoryForMember and then passes
 * that table to GetMemberCodeUseAtPaidTimeFromChangeMemberCodeHistory for each time it needs, so
 * the lookup itself runs no query.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

namespace POSDBSQLFront
{
    public class POSManageTransactionHistory
    {
        // The member's member-code changes: MemberID, OldMemberCode, NewMemberCode, ChangeDateTime.
        public static DataTable ListChangeMemberCodeHistoryForMember(CDBUtil objDB, MySqlConnection objCon, string memberID)
        {
            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand("SELECT MemberID, OldMemberCode, NewMemberCode, ChangeDateTime FROM changemembercodehistory WHERE MemberID=@memberID ORDER BY ChangeDateTime;", objCon);
            // The member ID is bound as a parameter rather than joined into the SQL text.
            cmd.Parameters.AddWithValue("@memberID", memberID);
            using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
            {
                da.Fill(dt);
            }
            return dt;
        }

        // The code the member held at historyDateTime: the old code of the first change made after it, else the current code.
        public static string GetMemberCodeUseAtPaidTimeFromChangeMemberCodeHistory(int memberID, string currentMemberCode, DataTable dtChange, DateTime historyDateTime)
        {
            string memberCode = currentMemberCode;
            // Starting at MaxValue lets the first matching row always win, and each later row
            // replaces it only if its change is closer, so row order doesn't matter.
            DateTime firstChangeAfter = DateTime.MaxValue;
            foreach (DataRow row in dtChange.Rows)
            {
                DateTime changeDateTime = Convert.ToDateTime(row["ChangeDateTime"]);
                // Example: one change at 2020-02-15 from OLD-204 to M204. A 2020-01-10 time finds
                // it later and returns OLD-204, while a 2020-03-10 time finds none and returns the
                // current code. A change at exactly historyDateTime counts as already made.
                if (Convert.ToInt32(row["MemberID"]) == memberID && changeDateTime > historyDateTime && changeDateTime < firstChangeAfter)
                {
                    firstChangeAfter = changeDateTime;
                    memberCode = row["OldMemberCode"].ToString();
                }
            }
            return memberCode;
        }
    }
}
