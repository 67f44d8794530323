using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace SCRAP_WEB
{
    public class FcSqlDBMaster
    {
        SqlConnection oleconn;
        private string v;

        public FcSqlDBMaster(string v,SqlConnection oleconn)
        {
            this.v = v;
            this.oleconn = oleconn;
        }

        public class Function : IDisposable
        {
            public static string url = System.Web.Hosting.HostingEnvironment.MapPath(System.Configuration.ConfigurationManager.AppSettings["SettingsFile"]) ?? "C://CCRMs/Web.config";
            protected string connectionName = "ConnectionStringMaster";
            SqlConnection oleconn;
            SqlCommand olecomm;
            SqlDataAdapter oleda;
            SqlDataReader oledr;
            DataSet ds;
            DataTable dt;
           
            void IDisposable.Dispose()
            {
            } 

            public void Dispose()
            {
            }

            public void closeconnection()
            {
                if (oleconn != null)
                {
                    oleconn.Close();
                }
            }
           
            //ให้  connect  ในเมธอดนี้ตัวเดียว
            public string EvolutionConnect()
            {
                string str;
                str = System.Configuration.ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
                oleconn = new SqlConnection(str);
                return str;
            }
            public void Connect()
            {
                string str;
                str = System.Configuration.ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
                oleconn = new SqlConnection(str);
            }
            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องใช้ command
            public string ExecSQLStatement(string sqlString)
            {
                string err = string.Empty;
                Connect();
                try
                {
                    oleconn.Open();
                    olecomm = new SqlCommand(sqlString.ToString(), oleconn);           
                    
                    olecomm.ExecuteNonQuery();

                }
                catch (SqlException SqlEx)
                {
                    err = SqlEx.Message;
                }
                oleconn.Close();
                if (olecomm != null)
                {
                    olecomm.Dispose();
                }
                return err;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องการให้คืนค่า datset
            public DataSet SQL_DataSet(string sqlString)
            {      
                Connect();

                try
                {
                    olecomm = new SqlCommand(sqlString.ToString(), oleconn);
                    oleda = new SqlDataAdapter(olecomm);
                    ds = new DataSet();

                    try
                    {
                        oleda.Fill(ds);                   
                    }
                    catch
                    {

                    }
                    
                }
                catch (SqlException SqlEx)
                {
                   
                }
                oleconn.Close();
                olecomm.Dispose();
                oleda.Dispose();
                return ds;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องการให้คืนค่า datatable
            public DataTable SQL_DataTable(string sqlString)
            {
                
                Connect();
                if (sqlString.Length>0)
                {
                    try
                    {
                        olecomm = new SqlCommand(sqlString.ToString(), oleconn);
                        oleda = new SqlDataAdapter(olecomm);
                        dt = new DataTable();
                        oleda.Fill(dt);
                       
                    }
                    catch (SqlException SqlEx)
                    {
                       
                    }
                    oleconn.Close();
                    olecomm.Dispose();
                    oleda.Dispose();
                }

                return dt;
            }

            //ใชดึง ค่า  return -- ใช้กับสั่ง insert  update  ที่ต้องการให้คืนค่า datareader
            public DataTable SQL_DataReader(string sqlString)
            {
                Connect();

                try
                {
                    dt = new DataTable();

                    if (oleconn.State.ToString().ToLower() == "closed")
                    {
                        oleconn.Open();
                    }
                    
                    olecomm = new SqlCommand(sqlString.ToString(), oleconn);           

                    oledr = olecomm.ExecuteReader();

                    if (oledr.HasRows)
                    {
                        dt.Load(oledr);                   
                      
                    }


                }
                catch (SqlException SqlEx)
                {
                   
                }
                oleconn.Close();
                return dt;
            }

            public byte[] SQL_ExecuteScalar(string sqlString)
            {
                byte[] result = default(byte[]);
                Connect();
                try
                {
                    dt = new DataTable();
                    oleconn.Open();
                    olecomm = new SqlCommand(sqlString.ToString(), oleconn);             

                     result = (byte[])olecomm.ExecuteScalar();  

                }
                catch (SqlException SqlEx)
                {

                }
                oleconn.Close();
                if (olecomm != null)
                {
                    olecomm.Dispose();
                }
                return result;
            }

          

            public string GetColumn(string databasename, string tableName)
            {
                string result = string.Empty; ;
                switch (GetXML("DatabaseType"))
                {
                    case "MySql":
                        result = string.Format("use {0}; select top 1 * from {1} ", databasename, tableName);
                        break;
                    case "SqlServer":
                        result = string.Format("use {0}; select top 1 * from {0}.dbo.{1} ", databasename, tableName);
                        break;                 
                }
                return result;
            }

            public string GetColumnStr(string tableName)
            {
                string result = string.Empty; ;
                
                result = string.Format("select COLUMN_NAME,DATA_TYPE,DATA_LENGTH from INFORMATION_SCHEMA.COLUMNS where [Table_Name] ='{0}' ", (tableName ?? string.Empty).Replace("'", "''"));
               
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
                        result = string.Format("use {0}; select [Table_Name] from information_schema.tables where [Table_Name] not like 'sys%' and  [Table_Name] not like 'dt%' and  [Table_Name] not like 'cdo%'  and  [Table_Name] not like '%view%' order by [Table_Name]", _database);
                        break;                   
                }
                return result;
            }

            public string GetColumnFilter(string strCommand)
            {
                string result = string.Empty; ;

                string str = strCommand.ToLower().Replace("select", "");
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
                    doc.XmlResolver = null;
                    doc.Load(url);               
                    return doc;
                }
                catch (System.IO.FileNotFoundException e)
                {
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
                for (int i = 0; i < elemList[0].ChildNodes.Count; i++)
                {

                    try
                    {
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
