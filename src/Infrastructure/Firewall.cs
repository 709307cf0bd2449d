/*
 * Creates or replaces inbound allow rules in Windows Firewall through the HNetCfg COM objects,
 * with one public entry point for the SQL Server instance and one for the application server. Each
 * public method calls the private rule helpers in sequence inside one try block, then reports
 * success or the exception message through the notifier. Each helper first removes any rule with
 * the same name, so a rerun replaces a rule instead of adding a second one. The SQL path also
 * reads the instance's TCP port from the registry and adds a rule for it when it is not 1433.
 */
using Microsoft.Win32;
using System;

namespace TaltaVik.Infrastructure
{
    internal static class Firewall
    {
        /// <summary>
        /// Used in the rule names and in the MSSQL16 folder of both the program path and the
        /// registry key.
        /// </summary>
        private static string instanceName = "Ixmerix";
        /// <summary>
        /// Static initializers run in textual order, so this must stay below instanceName, or the
        /// interpolation would see null and build a path containing "MSSQL16.\MSSQL".
        /// </summary>
        private static string sqlServrPath = $@"C:\Program Files\Microsoft SQL Server\MSSQL16.{instanceName}\MSSQL\Binn\sqlservr.exe";

        public static void AddRulesSQL(IMessageNotifier messageNotifier)
        {
            // If any step throws, the remaining rules are skipped, rules already added stay in
            // place, and only the exception message is reported.
            try
            {
                AddInboundProgramRule(
                    ruleName: $"SQL Server ({instanceName}) - sqlservr.exe",
                    programPath: sqlServrPath,
                    description: "Allows inbound connections to the SQL Server Database Engine.");

                // Protocol 6 is TCP and 17 is UDP, the IANA protocol numbers the firewall API
                // takes.
                AddInboundPortRule(
                    ruleName: $"SQL Server ({instanceName}) - TCP 1433",
                    port: 1433,
                    protocol: 6,
                    description: "Allows inbound TCP 1433 to SQL Server when using the default static port.");

                AddInboundPortRule(
                    ruleName: "SQL Server Browser - UDP 1434",
                    port: 1434,
                    protocol: 17,
                    description: "Allows inbound UDP 1434 to SQL Browser for instance discovery.");

                int? fixedTcpPort = TryGetSqlTcpPortFromRegistry(instanceName);
                // A rule is added only for a positive port other than 1433, which the earlier rule
                // already covers. For example, a TcpPort of 1500 adds "TCP 1500", while 1433 or no
                // value adds nothing.
                if (fixedTcpPort.HasValue && fixedTcpPort.Value > 0 && fixedTcpPort.Value != 1433)
                {
                    AddInboundPortRule(
                        ruleName: $"SQL Server ({instanceName}) - TCP {fixedTcpPort.Value}",
                        port: fixedTcpPort.Value,
                        protocol: 6,
                        description: "Allows inbound TCP to SQL Server fixed instance port.");
                }

                messageNotifier.Notify("SQL Server", "Firewall rules created/updated");
            }
            catch (Exception ex)
            {
                messageNotifier.Notify("SQL Server", ex.Message);
            }
        }

        public static void AddRulesAPS(IMessageNotifier messageNotifier)
        {
            try
            {
                AddInboundPortRule(
                    ruleName: $"obtavelAPS.Server-Discovery-IXMERIX",
                    port: 59900,
                    protocol: 17,
                    description: "Ixmerix Application Server.");

                // This overload takes a range string, so this single rule opens TCP 9900 through
                // 9902.
                AddInboundPortRule(
                    ruleName: $"obtavelAPS.Server-IXMERIX",
                    ports: "9900-9902",
                    protocol: 6,
                    description: "Ixmerix Application Server.");

                messageNotifier.Notify("Application Server", "Firewall rules created/updated");
            }
            catch (Exception ex)
            {
                messageNotifier.Notify("Application Server", ex.Message);
            }
        }

        private static void AddInboundProgramRule(string ruleName, string programPath, string description)
        {
            // A fresh policy object is created on every call, so the helpers share no state and
            // can run in any order.
            dynamic firewallPolicy = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            dynamic rules = firewallPolicy.Rules;
            dynamic rule = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

            TryRemoveRuleIfExists(rules, ruleName);

            rule.Name = ruleName;
            rule.Description = description;
            rule.ApplicationName = programPath;
            // In the firewall API, Direction 1 is inbound and Action 1 is allow. Protocol 256
            // means any protocol, so the rule is bounded only by the executable path.
            rule.Direction = 1;
            rule.Enabled = true;
            rule.Action = 1;
            rule.InterfaceTypes = "All";
            rule.Protocol = 256;

            rules.Add(rule);
        }

        private static void AddInboundPortRule(string ruleName, int port, int protocol, string description)
        {
            dynamic firewallPolicy = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            dynamic rules = firewallPolicy.Rules;
            dynamic rule = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

            TryRemoveRuleIfExists(rules, ruleName);

            rule.Name = ruleName;
            rule.Description = description;
            rule.Direction = 1;
            rule.Enabled = true;
            rule.Action = 1;
            rule.InterfaceTypes = "All";
            rule.Protocol = protocol;
            // LocalPorts is a string property, so the number is converted to text.
            rule.LocalPorts = port.ToString();

            rules.Add(rule);
        }

        private static void AddInboundPortRule(string ruleName, string ports, int protocol, string description)
        {
            dynamic firewallPolicy = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            dynamic rules = firewallPolicy.Rules;
            dynamic rule = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));

            TryRemoveRuleIfExists(rules, ruleName);

            rule.Name = ruleName;
            rule.Description = description;
            rule.Direction = 1;
            rule.Enabled = true;
            rule.Action = 1;
            rule.InterfaceTypes = "All";
            rule.Protocol = protocol;
            rule.LocalPorts = ports;

            rules.Add(rule);
        }

        private static void TryRemoveRuleIfExists(dynamic rules, string ruleName)
        {
            try
            {
                // Only COMException is swallowed here. Any other error propagates to the public
                // method's catch.
                rules.Remove(ruleName);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Rule does not exist.
            }
        }

        private static int? TryGetSqlTcpPortFromRegistry(string instanceName)
        {
            string subKey = $@"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL16.{instanceName}\MSSQLServer\SuperSocketNetLib\Tcp\IPAll";
            // OpenSubKey returns null when the key is missing, for example when no MSSQL16
            // instance of this name exists.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
            {
                if (key == null) return null;

                string tcpPort = (key.GetValue("TcpPort") as string) ?? string.Empty;
                string tcpDynamic = (key.GetValue("TcpDynamicPorts") as string) ?? string.Empty;

                // TcpPort must parse as one positive integer. A list such as "1433,1500", or an
                // empty value, fails to parse and yields null.
                if (int.TryParse(tcpPort, out int tcp) && tcp > 0)
                    return tcp;

                // For dynamic ports, no static firewall rule can safely track them.
                return null;
            }
        }
    }
}
