/*
 * Opens MySQL connections and runs SQL with positional parameters. List fills a DataTable and
 * Execute runs a statement, and both build their command through Command. The services take this
 * helper together with a connection that is already open.
 */
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    public class CDBUtil
    {
        // Logs in with the account that start.sh creates
        public MySqlConnection EstablishConnection(string server, string dbName)
        {
            MySqlConnection conn = new MySqlConnection("Server=" + server + ";Database=" + dbName + ";Uid=pos;Pwd=pos;");
            // The connection is returned open, so the caller owns it and must close it.
            conn.Open();
            return conn;
        }

        // Values are bound in order to @p0, @p1, ...
        public DataTable List(MySqlConnection conn, string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            new MySqlDataAdapter(Command(conn, sql, values)).Fill(dt);
            return dt;
        }

        public void Execute(MySqlConnection conn, string sql, params object[] values)
        {
            Command(conn, sql, values).ExecuteNonQuery();
        }

        MySqlCommand Command(MySqlConnection conn, string sql, object[] values)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // AddWithValue takes each value's MySQL type from its CLR type, so values {5, "A"}
                // give @p0 = 5 and @p1 = 'A'.
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }
    }
}
