// Does the host's part: loads SalesforceDatasource and drives it through IDatasource, as the host
// program does, for GetInfo and one import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using BravaLor.Datasources.RUS2015.Interface;
using BravaLor.Datasources.RUS2015.Support;
using BravaLor.Datasources.Salesforce.RUS2015;

static class Program {
    static int Main(string[] args) {
        IDatasource datasource = new SalesforceDatasource();
        datasource.Log += (level, message) => Console.WriteLine("[" + level + "] " + message);
        datasource.ProgressInfo += text => Console.WriteLine("[Progress] " + text);
        datasource.EndpointProgressInfo += (current, total) => Console.WriteLine("[Endpoint] " + current + " of " + total);
        try {
            // args[0] is the path of a JSON settings file, and that text is passed to both GetInfo
            // and Initialize. args[1] is the portion size and defaults to 100. A missing path or a
            // non-number ends in the catch with exit code 1.
            var settings = File.ReadAllText(args[0]);
            var portion = args.Length > 1 ? int.Parse(args[1]) : 100;
            foreach (var name in (IEnumerable<string>)datasource.GetInfo(settings)) {
                Console.WriteLine("Object: " + name);
            }
            datasource.Initialize(settings, true);
            foreach (var field in datasource.AutoCreateFields()) {
                Console.WriteLine("Field: " + field.Identifier + " " + field.FieldType);
            }
            // Any further arguments name the fields to read, each used as both label and
            // identifier. Without them, the datasource keeps its own field list.
            if (args.Length > 2) {
                datasource.DatasourceFields = args.Skip(2).Select(id => new DatasourceField { FieldLabel = id, Identifier = id }).ToList();
            }
            datasource.PrepareForRead();
            Console.WriteLine("Total: " + datasource.GetTotalRecords());
            // Each pass prints one JSON array of at most the portion size. The loop depends on the
            // datasource setting FinishedReading; per the tests, a portion that exactly uses up
            // the records is followed by one empty portion.
            while (!datasource.FinishedReading) {
                Console.WriteLine(JsonConvert.SerializeObject(datasource.ReadNextData(portion)));
            }
            datasource.Close();
            return 0;
        } catch (Exception ex) {
            // Any failure is reported by exception type and message and gives exit code 1.
            Console.WriteLine(ex.GetType().Name + ": " + ex.Message);
            return 1;
        }
    }
}
