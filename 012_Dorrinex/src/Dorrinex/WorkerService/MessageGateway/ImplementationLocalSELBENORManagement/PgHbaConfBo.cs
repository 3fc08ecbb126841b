/*
 * Checks for, adds or comments out pg_hba.conf entries for the IPv6 localhost address ::1/128.
 * Every method reads the whole file again, and both editing methods rewrite the file in full.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement {
    internal class PgHbaConfBo {
        // https://www.postgresql.org/docs/current/static/auth-pg-hba-conf.html
        private static readonly string IpV6LocalhostDevice = "::1/128";
        public string PgHbaConfPath { get; private set; }

        public PgHbaConfBo(string pgHbaConfPath) {
            PgHbaConfPath = pgHbaConfPath;
        }

        public bool ContainsIpv6LocalhostDevice() {
            // A line counts when any space- or tab-separated token equals "::1/128" exactly;
            // "::1/64" does not match, but the address written after an inline '#' does.
            return File.ReadAllLines(PgHbaConfPath).Where(l => !string.IsNullOrEmpty(l)).Where(l => !l.Trim().StartsWith("#")).Any(l => l.Split(new[] {' ', '\t'}).Select(i => i.Trim()).Contains(IpV6LocalhostDevice));
        }
        
        public void EnableIpv6LocalhostDeviceInPgHbaConf() {
            if (ContainsIpv6LocalhostDevice()) {
                return;
            }
            var configFileContent = File.ReadAllText(PgHbaConfPath);
            // Appends "host \t all \t all \t ::1/128 \t md5" on a new line; the check above means
            // repeated calls add it only once.
            configFileContent += System.Environment.NewLine + string.Format("host {1} all {1} all {1} {0} {1} md5", IpV6LocalhostDevice, '\t');
            File.WriteAllText(PgHbaConfPath, configFileContent);
        }
        
        public void DisableIpv6LocalhostDeviceInPgHbaConf() {
            var newConfigFileLines = new List<string>();

            var configFileLines = File.ReadAllLines(PgHbaConfPath);
            foreach (var confFileLine in configFileLines) {
                if (string.IsNullOrEmpty(confFileLine) || confFileLine.Trim().StartsWith("#")) {
                    newConfigFileLines.Add(confFileLine);
                    continue;
                }
                if (confFileLine.Split(new[] {' ', '\t'}).Select(i => i.Trim()).Contains(IpV6LocalhostDevice)) {
                    // Matching lines are kept but prefixed with '#', so
                    // ContainsIpv6LocalhostDevice returns false afterwards and enabling again
                    // appends a fresh line rather than uncommenting this one.
                    newConfigFileLines.Add(string.Format("#{0}", confFileLine));
                    continue;
                }
                newConfigFileLines.Add(confFileLine);
            }
            
            File.WriteAllLines(PgHbaConfPath, newConfigFileLines);
        }
    }
}
