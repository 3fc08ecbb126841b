/*
 * Parses a key=value configuration file, skipping blank lines and lines whose first non-space
 * character is '#' or ';'. GetValue and GetKeyValuePairs both use the same lazy parser, so the
 * file is read again on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement {
    public class ConfFileReader {
        public readonly string ConfFilePath;
        private readonly char[] _commentLinesStartWith = {'#', ';'};

        public ConfFileReader(string confFilePath) {
            ConfFilePath = confFilePath;
        }

        public IEnumerable<Tuple<string, string>> GetKeyValuePairs() {
            foreach (var tmp in GetKeyValueTuples()) {
                yield return new Tuple<string, string>(tmp.Item1, tmp.Item2);
            }
        }

        private IEnumerable<Tuple<string, string>> GetKeyValueTuples() {
            foreach (var confFileLine in File.ReadAllLines(ConfFilePath)) {
                if (string.IsNullOrEmpty(confFileLine)) {
                    continue;
                }
                var trimmedConfFileLine = confFileLine.Trim();
                if (_commentLinesStartWith.Select(c => c.ToString()).Any(trimmedConfFileLine.StartsWith)) {
                    continue;
                }
                // Only the first '=' splits, so "a=b=c" gives key "a" and value "b=c". A line
                // without '=' yields its trimmed text as the key with a null value, and a
                // whitespace-only line yields an empty key.
                var splitedConfFileLine = confFileLine.Split(new [] {'='}, 2);
                var key = splitedConfFileLine[0].Trim();
                string value = null;
                if (splitedConfFileLine.Length == 2) {
                    // The value is trimmed before the inline comment is cut off, so "port = 5432 #
                    // db" gives "5432 " with the trailing space kept.
                    value = splitedConfFileLine[1].Trim().Split(_commentLinesStartWith)[0];
                }
                yield return new Tuple<string, string>(key, value);
            }
        }

        // return null if key does not exists
        public string GetValue(string key, bool ignoreCase = true) {

            var result = GetKeyValueTuples().FirstOrDefault(i => i.Item1.Equals(key, ignoreCase ?  StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture));
            if (result != null) { return result.Item2; }
            return null;
        }
    }
}
