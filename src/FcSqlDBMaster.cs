/*
 * Wraps ADO.NET access for one connection string named in the application configuration, and reads
 * or writes an XML settings file whose path is held in the static url. The nested Function class
 * creates a fresh SqlConnection for each query through Connect, builds commands whose values go in
 * as numbered parameters, runs them and closes the connection before returning. Filter turns a
 * restricted " and Column op value" text into parameter placeholders plus a list of values that
 * callers pass back into the query methods. GetXML and WriteSetting work on add entries under
 * connectionStrings in the settings file, and GetColumn and GetTableName pick their SQL dialect
 * from that file's DatabaseType entry.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace SCRAP_WEB
{
    public class FcSqlDBMaster
    {
        SqlConnection sqlconn;
        private string v;

        public FcSqlDBMaster(string v,SqlConnection sqlconn)
        {
            this.v = v;
            this.sqlconn = sqlconn;
        }

        public class Function : IDisposable
        {
            /// <summary>
            /// Resolved once, when the class is first used: the SettingsFile app setting is mapped
            /// to a physical path, and the fixed path is used when MapPath yields null, as it does
            /// outside a hosted web application.
            /// </summary>
            public static string url = System.Web.Hosting.HostingEnvironment.MapPath(System.Configuration.ConfigurationManager.AppSettings["SettingsFile"]) ?? "C://CCRMs/Web.config";
            /// <summary>
            /// Key into the application's own connectionStrings section, read by Connect and
            /// EvolutionConnect; it is not looked up in the file at url.
            /// </summary>
            protected string connectionName = "ConnectionStringMaster";
            /// <summary>
            /// Per-instance state reused by every query method; each call replaces these objects,
            /// so after a call they hold that call's connection, command and result.
            /// </summary>
            SqlConnection sqlconn;
            SqlCommand sqlcomm;
            SqlDataAdapter sqlda;
            SqlDataReader sqldr;
            DataSet ds;
            DataTable dt;
           
            /// <summary>
            /// Both Dispose bodies are empty, so a using block around Function releases nothing;
            /// each query method closes its own connection instead.
            /// </summary>
            void IDisposable.Dispose()
            {
            } 

            public void Dispose()
            {
            }

            /// <summary>
            /// Does nothing before the first Connect, because sqlconn is still null then.
            /// </summary>
            public void closeconnection()
            {
                if (sqlconn != null)
                {
                    sqlconn.Close();
                }
            }
           
            //ให้  connect  ในเมธอดนี้ตัวเดียว
            public string EvolutionConnect()
            {
                string str;
                // Same as Connect but also hands back the connection string; the new connection is
                // left unopened.
                str = System.Configuration.ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
                sqlconn = new SqlConnection(str);
                return str;
            }
            public void Connect()
            {
                string str;
                // Builds a new, unopened connection each time and replaces the earlier one in
                // sqlconn without closing it; callers either open it themselves or let
                // SqlDataAdapter.Fill open and close it.
                str = System.Configuration.ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
                sqlconn = new SqlConnection(str);
            }
            // A command whose values go in as parameters @0, @1, ... in the order given.
            SqlCommand Command(string sqlString, object[] values)
            {
                SqlCommand command = new SqlCommand(sqlString, sqlconn);
                for (int i = 0; i < values.Length; i++)
                {
                    // A null value becomes DBNull.Value, because a parameter whose value is null
                    // is not sent. Names follow positions, e.g. values {"A", 5} give @0 = "A" and
                    // @1 = 5.
                    command.Parameters.AddWithValue("@" + i, values[i] ?? DBNull.Value);
                }
                return command;
            }

            // A list's filter, " and Column op 'value'" (op =, <>, <, <=, >, >=, like) or
            // " and Column between 'a' and 'b'" repeated, with each value moved into values as a parameter.
            public static string Filter(string filter, List<object> values)
            {
                string result = string.Empty;
                int end = 0;
                // A value is either a single-quoted string in which '' stands for one quote, or an
                // unquoted run of digits and dots with an optional leading minus.
                const string value = @"('(?:[^']|'')*'|-?[0-9.]+)";
                // \G anchors each match where the previous one ended, so clauses must follow one
                // another with only whitespace between them. Group 1 is the column, group 2 the
                // operator, group 3 its value, and groups 4 and 5 the between bounds.
                foreach (Match m in Regex.Matches(filter ?? string.Empty, @"\G\s*and\s+([A-Za-z_][\w.]*)\s*(?:(=|<>|<=|>=|<|>|like\b)\s*" + value + @"|between\s*" + value + @"\s*and\s*" + value + ")", RegexOptions.IgnoreCase))
                {
                    // The operator keeps the case it was written in; when group 2 did not match,
                    // the clause is the between form.
                    result += " and " + m.Groups[1].Value + (m.Groups[2].Success ? " " + m.Groups[2].Value + " " : " between ");
                    for (int g = 3; g <= 5; g++)
                    {
                        if (m.Groups[g].Success)
                        {
                            string v = m.Groups[g].Value;
                            // The placeholder index is values.Count before the add, so numbering
                            // continues after anything already in the list. For example, " and
                            // Shop = 'A''s' and DocNo between 1 and 9" with an empty list gives "
                            // and Shop = @0 and DocNo between @1 and @2" and values {"A's", "1",
                            // "9"}, with the numbers kept as strings.
                            result += (g == 5 ? " and @" : "@") + values.Count;
                            values.Add(v.StartsWith("'") ? v.Substring(1, v.Length - 2).Replace("''", "'") : v);
                        }
                    }
                    // Records where matching stopped, so the leftover text can be checked
                    // afterwards.
                    end = m.Index + m.Length;
                }
                // Any non-blank text after the last match, or the whole filter when nothing
                // matched, causes a throw. Values added before the throw stay in the list. A null
                // or blank filter returns an empty string and adds no values.
                if ((filter ?? string.Empty).Substring(end).Trim().Length > 0)
                {
                    throw new ArgumentException("Filter not understood: " + filter);
                }
                return result;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องใช้ command
            public string ExecSQLStatement(string sqlString, params object[] values)
            {
                // Returns an empty string on success or the SqlException message on failure; the
                // affected-row count is not returned.
                string err = string.Empty;
                Connect();
                try
                {
                    sqlconn.Open();
                    sqlcomm = Command(sqlString, values);
                    
                    sqlcomm.ExecuteNonQuery();

                }
                catch (SqlException SqlEx)
                {
                    err = SqlEx.Message;
                }
                sqlconn.Close();
                // The null check covers a failure in Open before any command has been built on
                // this instance.
                if (sqlcomm != null)
                {
                    sqlcomm.Dispose();
                }
                return err;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องการให้คืนค่า datset
            public DataSet SQL_DataSet(string sqlString, params object[] values)
            {      
                // The connection is still closed here, so Fill opens and closes it itself; a
                // SqlException from Fill reaches the caller.
                Connect();

                sqlcomm = Command(sqlString, values);
                sqlda = new SqlDataAdapter(sqlcomm);
                ds = new DataSet();
                sqlda.Fill(ds);
                sqlconn.Close();
                sqlcomm.Dispose();
                sqlda.Dispose();
                return ds;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องการให้คืนค่า datatable
            public DataTable SQL_DataTable(string sqlString, params object[] values)
            {
                
                Connect();
                // An empty sqlString skips the query and returns whatever dt held from an earlier
                // call on this instance, or null on a fresh instance.
                if (sqlString.Length>0)
                {
                    sqlcomm = Command(sqlString, values);
                    sqlda = new SqlDataAdapter(sqlcomm);
                    dt = new DataTable();
                    sqlda.Fill(dt);
                    sqlconn.Close();
                    sqlcomm.Dispose();
                    sqlda.Dispose();
                }

                return dt;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องการให้คืนค่า datareader
            public DataTable SQL_DataReader(string sqlString)
            {
                // Runs sqlString as given, with no parameters, and returns a DataTable. A result
                // with no rows leaves an empty table that has no columns, because Load is skipped.
                Connect();

                try
                {
                    dt = new DataTable();

                    // Connect has just made a new connection, so it is always closed at this
                    // point.
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    
                    sqlcomm = new SqlCommand(sqlString, sqlconn);           

                    sqldr = sqlcomm.ExecuteReader();

                    if (sqldr.HasRows)
                    {
                        dt.Load(sqldr);                   
                      
                    }


                }
                catch (SqlException SqlEx)
                {
                    // Closes the connection, then rethrows the same exception to the caller.
                    sqlconn.Close();
                    throw;
                }
                sqlconn.Close();
                return dt;
            }

            /// <summary>
            /// Returns the first column of the first row only when it is a byte array; the result
            /// is null for another type, DBNull, no rows, or a SqlException, which the empty catch
            /// swallows.
            /// </summary>
            public byte[] SQL_ExecuteScalar(string sqlString)
            {
                byte[] result = default(byte[]);
                Connect();
                try
                {
                    dt = new DataTable();
                    sqlconn.Open();
                    sqlcomm = new SqlCommand(sqlString, sqlconn);             

                     result = sqlcomm.ExecuteScalar() as byte[];  

                }
                catch (SqlException SqlEx)
                {

                }
                sqlconn.Close();
                if (sqlcomm != null)
                {
                    sqlcomm.Dispose();
                }
                return result;
            }

          

            /// <summary>
            /// Builds a one-row query without running it; the caller runs it to read the table's
            /// columns. A DatabaseType other than MySql or SqlServer returns an empty string.
            /// </summary>
            public string GetColumn(string databasename, string tableName)
            {
                string result = string.Empty; ;
                switch (GetXML("DatabaseType"))
                {
                    case "MySql":
                        result = string.Format("use {0}; select * from {1} limit 1 ", databasename, tableName);
                        break;
                    case "SqlServer":
                        // databasename is used both in the use statement and as the first part of
                        // the three-part table name.
                        result = string.Format("use {0}; select top 1 * from {0}.dbo.{1} ", databasename, tableName);
                        break;                 
                }
                return result;
            }

            public string GetColumnStr(string tableName)
            {
                string result = string.Empty; ;
                
                // Quotes in tableName are doubled so the name stays one string literal, and a null
                // name becomes an empty one. CHARACTER_MAXIMUM_LENGTH is null for non-character
                // types.
                result = string.Format("select COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH as DATA_LENGTH from INFORMATION_SCHEMA.COLUMNS where [Table_Name] ='{0}' ", (tableName ?? string.Empty).Replace("'", "''"));
               
                return result;
            }

            public string GetTableName(string _database)
            {
                string result = string.Empty; ;
                switch (GetXML("DatabaseType"))
                {
                    case "MySql":
                        result = string.Format("SELECT TABLE_NAME FROM information_schema.tables WHERE table_schema =  '{0}'", (_database ?? string.Empty).Replace("'", "''"));
                        break;
                    case "SqlServer":
                        // Leaves out tables whose names start with sys, dt or cdo, and any name
                        // containing view; the MySql branch filters by schema instead.
                        result = string.Format("use {0}; select [Table_Name] from information_schema.tables where [Table_Name] not like 'sys%' and  [Table_Name] not like 'dt%' and  [Table_Name] not like 'cdo%'  and  [Table_Name] not like '%view%' order by [Table_Name]", _database);
                        break;                   
                }
                return result;
            }

            public string GetColumnFilter(string strCommand)
            {
                string result = string.Empty; ;

                // Strips only a leading select keyword, ignoring case, e.g. " SELECT a from t"
                // becomes "select top 1  a from t". Text without a leading select is prefixed as
                // it is.
                string str = Regex.Replace(strCommand, @"^\s*select", "", RegexOptions.IgnoreCase);
                result = "select top 1 " + str;

                return result;
            }

            public void WriteSetting(string key, string value)
            {
               
                XmlDocument doc = loadConfigDocument();

                XmlNode node = doc.SelectSingleNode("//connectionStrings");       

                    if (node == null)
                        throw new InvalidOperationException("appSettings section not found in config file.");

                    try
                    {
                        
                        // The path begins with //, so it searches the whole document, not only
                        // below node. The first add element with a matching key has its value
                        // replaced; otherwise a new element is appended under connectionStrings,
                        // and the file at url is then overwritten.
                        XmlElement elem = (XmlElement)node.SelectSingleNode(string.Format("//add[@key='{0}']", key));
                        
                        if (elem != null)
                        {
                            elem.SetAttribute("value", value);
                        }
                        else
                        {
                            elem = doc.CreateElement("add");
                            elem.SetAttribute("key", key);
                            elem.SetAttribute("value", value);
                            node.AppendChild(elem);
                        }

                        doc.Save(url);
                    }
                    catch
                    {
                        throw;
                    }
                
            }

            /// <summary>
            /// Load Config Document
            /// </summary>
            public XmlDocument loadConfigDocument()
            {
                XmlDocument doc = null;

                try
                {
                    doc = new XmlDocument();
                    // With no resolver, external entities and DTD references in the file are not
                    // fetched.
                    doc.XmlResolver = null;
                    doc.Load(url);               
                    return doc;
                }
                catch (System.IO.FileNotFoundException e)
                {
                    // Only a missing file is wrapped in a new exception; other load errors, such
                    // as malformed XML, propagate unchanged.
                    throw new Exception("No configuration file found.", e);
                }
            }

            /// <summary>
            /// Search config.XML
            /// </summary>
            public string GetXML(string key)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(url);
                // Get elements
                string result = string.Empty;

                XmlNodeList elemList = doc.GetElementsByTagName("connectionStrings");
                // Walks the first connectionStrings element only; a file without one throws on
                // elemList[0].
                for (int i = 0; i < elemList[0].ChildNodes.Count; i++)
                {

                    try
                    {
                        // Treats each child's first attribute as its key and its second attribute
                        // as its value, so attribute order in the file matters. Children without
                        // those attributes, such as comments, throw and are skipped by the empty
                        // catch. When several entries match, the last one wins, and no match
                        // returns an empty string.
                        if (elemList[0].ChildNodes[i].Attributes[0].Value == key)
                        {
                            result = elemList[0].ChildNodes[i].Attributes[1].Value;

                        }
                    }
                    catch
                    {

                    }
                }
                return result;
            }
        }

       
    }
}
