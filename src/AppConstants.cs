/*
 * Holds the installer's fixed file names, download addresses and the SQL Server setup command line
 * as shared static values for the rest of the program.
 */
using System.IO;

namespace TaltaVik
{
    public static class AppConstants
    {
        public const string SetupXml = "TaltaVik.xml";

        /// <summary>
        /// Command line for an unattended SQL Server install: quiet mode, database engine only, the
        /// named instance, SQL authentication mode, the local Administrators group as sysadmins and
        /// TCP enabled. The license-acceptance switch is required whenever /Q is used.
        /// </summary>
        public const string SqlInstallFileArgs = "/Q /ACTION=Install /FEATURES=SQLEngine /INSTANCENAME=Ixmerix " +
            "/SECURITYMODE=SQL /SAPWD=\"<SA_PASSWORD>\" " + "/SQLSVCACCOUNT=\"NT AUTHORITY\\NETWORK SERVICE\" " +
            "/SQLSYSADMINACCOUNTS=\"BUILTIN\\ADMINISTRATORS\" /TCPENABLED=1 /IACCEPTSQLSERVERLICENSETERMS";

        public const string SqlTempFolder = "SQLEXPR_x64_ENU";

        public const string DBScriptFileSql = "ixmerix_create_script.sql";



        public static string XmlUrl = "https://updates.example/download/updates/pbssetup_dev/TaltaVik.xml";

        public static string PBSApplicationFilename = "PBS.exe";

        public static string PBSVersion = "??.??";

        /// <summary>
        /// Resolved once, on first use of the class, from the current user's temp path plus a fixed
        /// subfolder.
        /// </summary>
        public static readonly string TemporaryFolder = Path.Combine(Path.GetTempPath(), "PBSONE");

        public static string PBSInstallFile = "pbssetup.zip";

        /// <summary>
        /// Interpolated once at type initialization, so reassigning the file-name field later
        /// leaves this address unchanged; the same holds for the other address fields.
        /// </summary>
        public static string PBSUrlAddress = $"https://updates.example/download/updates/pbssetup_dev/{PBSInstallFile}";

        public static string PBSInstallFileBeta = "beta_pbssetup.zip";

        /// <summary>
        /// Static fields initialize in textual order, so this becomes "SQLEXPR_x64_ENU.exe" before
        /// the address below reads it.
        /// </summary>
        public static string SqlInstallFile = $"{SqlTempFolder}.exe";

        public static string SQLUrlAddress = $"https://updates.example/download/updates/pbssetup_dev/{SqlInstallFile}";

        public static string APSInstallFile = "APS_1.19.2.1.zip";

        public static string APSUrlAddress = $"https://updates.example/download/updates/pbssetup_dev/{APSInstallFile}";

        public static string DBScriptFileZip = "ixmerix_create_script.zip";

        public static string DBScriptUrlAddress = $"https://updates.example/download/updates/pbssetup_dev/{DBScriptFileZip}";
    }
}
