/*
 * Loads installer settings from a setup XML and copies them into AppConstants. If the XML is not
 * at its local path, it first downloads a copy into the temporary folder. It then reads the local
 * file, or the downloaded copy if there is no local file, and picks the data section named by the
 * first command-line argument. If that section is missing, the existing AppConstants values stay
 * as they are.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace TaltaVik.Infrastructure
{
    internal static class SetParamsFromXml
    {
        public static void ReadXml(string[] args)
        {
            try
            {
                // The download runs only when no local file exists, so a local XML always takes
                // priority.
                if (!File.Exists(AppConstants.SetupXml))
                {
                    using (WebClient client = new WebClient())
                    {
                        if (!Directory.Exists(AppConstants.TemporaryFolder)) Directory.CreateDirectory(AppConstants.TemporaryFolder);
                        client.DownloadFile(new Uri(AppConstants.XmlUrl), Path.Combine(AppConstants.TemporaryFolder, AppConstants.SetupXml));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed download only shows a warning, then the method goes on and may still
                // use an older downloaded copy.
                MessageBox.Show("Η λήψη της παραμετροποίησης απέτυχε. (" + ex.Message + ")", "Μήνυμα εγκατάστασης", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            string path = AppConstants.SetupXml;
            if (!File.Exists(path))
            {
                path = Path.Combine(AppConstants.TemporaryFolder, AppConstants.SetupXml);
                // With no XML in either place the method returns silently, leaving every setting
                // unchanged.
                if (!File.Exists(path)) return;
            }
            string taltaVik = "default";
            // The section name is the first argument with all slashes removed; for example, "/abc"
            // selects data/abc, and with no arguments it selects data/default.
            if (args.Any()) taltaVik = args[0].Replace("/", string.Empty);
            var doc = new XmlDocument();
            // With no resolver, the loader does not fetch external resources that the document
            // refers to.
            doc.XmlResolver = null;
            doc.Load(path);
            // A load or parse error is not caught here, so it reaches the caller.
            var nodValue = doc.SelectSingleNode("data/" + taltaVik);
            if (nodValue != null)
            {
                // Each child element read below must exist in the section, because InnerText is
                // read straight from SelectSingleNode's result.
                AppConstants.PBSVersion = nodValue.SelectSingleNode("version").InnerText;

                AppConstants.PBSInstallFile = nodValue.SelectSingleNode("file").InnerText;
                // Each download address is the trimmed base plus "/" plus the file name; for
                // example, base "x/y " and file "a.exe" give "x/y/a.exe".
                AppConstants.PBSUrlAddress = nodValue.SelectSingleNode("url").InnerText.Trim() + "/" + AppConstants.PBSInstallFile;

                AppConstants.DBScriptFileZip = nodValue.SelectSingleNode("script_file").InnerText;
                AppConstants.DBScriptUrlAddress = nodValue.SelectSingleNode("script_url").InnerText.Trim() + "/" + AppConstants.DBScriptFileZip;

                AppConstants.SqlInstallFile = nodValue.SelectSingleNode("sql_file").InnerText;
                AppConstants.SQLUrlAddress = nodValue.SelectSingleNode("sql_url").InnerText.Trim() + "/" + AppConstants.SqlInstallFile;

                AppConstants.APSInstallFile = nodValue.SelectSingleNode("aps_file").InnerText;
                AppConstants.APSUrlAddress = nodValue.SelectSingleNode("aps_url").InnerText.Trim() + "/" + AppConstants.APSInstallFile;
            }
            else
            {
                MessageBox.Show("Δεν βρέθηκε η παραμετροποίηση < /" + taltaVik + " >. " + Environment.NewLine + Environment.NewLine + "Η εγκατάσταση θα προχωρήσει με προεπιλεγμένες παραμέτρους.", "Μήνυμα εγκατάστασης", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
