namespace FcSql
{
    // The main database's connector: FcSqlDBMaster.Function's code against ConnectionString.
    public class Function : SCRAP_WEB.FcSqlDBMaster.Function
    {
        public Function()
        {
            connectionName = "ConnectionString";
        }
    }
}
