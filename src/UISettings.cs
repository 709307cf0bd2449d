/*
 * Holds the wizard choices and the SQL Server credentials shared by the setup pages, and builds a
 * connection string from them.
 */
namespace TaltaVik
{
    public class UISettings
    {
        public bool PBS { get; set; }

        public bool PBSUpdate { get; set; }

        public bool SQLNewSetup { get; set; }

        public bool SQLExist { get; set; }

        public bool APS { get; set; }

        public string PBSFolder { get; set; }

        public string ServerName { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Errors { get; set; }

        public string GetConnectionString()
        {
            // Targets the master database with SQL authentication from ServerName, Username and
            // Password, and gives up connecting after 10 seconds; the builder quotes values
            // containing separators such as ';'.
            return new System.Data.SqlClient.SqlConnectionStringBuilder()
            {
                DataSource = ServerName,
                InitialCatalog = "master",
                UserID = Username,
                Password = Password,
                ConnectTimeout = 10
            }.ConnectionString;
        }
    }
}
