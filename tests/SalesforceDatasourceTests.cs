using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Xunit;
using BravaLor.Datasources.RUS2015.Exceptions;
using BravaLor.Datasources.RUS2015.Interface;
using BravaLor.Datasources.RUS2015.Support;
using BravaLor.Datasources.Salesforce.RUS2015;

public class ServerFixture : IDisposable {
    public readonly string SoapUrl;
    public readonly SalesforceServer.Org Org = JsonConvert.DeserializeObject<SalesforceServer.Org>(File.ReadAllText("org.json"));
    readonly SalesforceServer.SalesforceServer _server;

    public ServerFixture() {
        // Port 0 makes the system choose a free port. The probe is stopped so that HttpListener
        // can bind that port instead.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        _server = new SalesforceServer.SalesforceServer(prefix, "org.json");
        _server.Start();
        SoapUrl = prefix + "services/Soap/u/37.0";
    }

    public void Dispose() { _server.Dispose(); }
}

public class SalesforceDatasourceTests : IClassFixture<ServerFixture> {
    readonly ServerFixture _server;

    public SalesforceDatasourceTests(ServerFixture server) { _server = server; }

    string Settings(string token = "TOKEN1", string sObjectName = "Account") {
        return JsonConvert.SerializeObject(new SalesforceSettings {
            UserName = "user@example.com", Password = "secret", Token = token, SoapUrl = _server.SoapUrl, SObjectName = sObjectName
        });
    }

    /// <summary>
    /// Passing a datasource in lets a subclass such as CountingDatasource be initialized through
    /// the interface. FullImport is always true here.
    /// </summary>
    IDatasource Initialized(SalesforceDatasource datasource = null, string sObjectName = "Account") {
        IDatasource host = datasource ?? new SalesforceDatasource();
        host.Initialize(Settings(sObjectName: sObjectName), true);
        return host;
    }

    static List<Dictionary<string, string>> Read(IDatasource host, int portion) {
        // The cast throws if a portion holds anything but string dictionaries, so every read also
        // checks the record shape.
        return host.ReadNextData(portion).Cast<Dictionary<string, string>>().ToList();
    }

    [Fact]
    public void GetInfoListsTheQueryableObjectsOnly() {
        // GetInfo needs no Initialize first; it signs in with the settings it is given.
        var names = (IEnumerable<string>)((IDatasource)new SalesforceDatasource()).GetInfo(Settings());
        Assert.Equal(new[] { "Account", "Contact" }, names);
    }

    [Fact]
    public void SignInErrors() {
        var wrongToken = Assert.Throws<AuthenticationFailedException>(() => ((IDatasource)new SalesforceDatasource()).GetInfo(Settings("WRONG")));
        Assert.Contains("INVALID_LOGIN: Invalid username, password, security token; or user locked out.", wrongToken.Message);
        var noToken = Assert.Throws<ArgumentNullException>(() => ((IDatasource)new SalesforceDatasource()).Initialize(Settings(null), true));
        Assert.Equal("Token", noToken.ParamName);
    }

    [Fact]
    public void AutoCreateFieldsMakesPhoneFieldsTelephone() {
        var fields = Initialized().AutoCreateFields().ToList();
        // Fields come back in the order the server describes them, and only Phone is typed
        // Telephone.
        Assert.Equal(new[] { "Id", "Name", "Phone", "Industry" }, fields.Select(f => f.Identifier));
        Assert.Equal(new[] { DatasourceFieldType.Text, DatasourceFieldType.Text, DatasourceFieldType.Telephone, DatasourceFieldType.Text },
            fields.Select(f => f.FieldType).ToArray());
    }

    [Fact]
    public void ImportReadsEveryRecordInPortions() {
        var host = Initialized();
        // The total is -1 before PrepareForRead and again after Close. PrepareForRead is what
        // fetches the count of 5.
        Assert.Equal(-1, host.GetTotalRecords());
        host.PrepareForRead();
        Assert.Equal(5, host.GetTotalRecords());
        var records = new List<Dictionary<string, string>>();
        // Asking for 2 at a time over 5 records gives portions of 2, 2 and 1. FinishedReading
        // stays false until the short last portion is read.
        foreach (var size in new[] { 2, 2, 1 }) {
            Assert.False(host.FinishedReading);
            var portion = Read(host, 2);
            Assert.Equal(size, portion.Count);
            records.AddRange(portion);
        }
        Assert.True(host.FinishedReading);
        var expected = _server.Org.Objects.Single(o => o.Name == "Account").Records;
        for (var i = 0; i < expected.Count; i++) {
            foreach (var field in new[] { "Id", "Name", "Phone", "Industry" }) {
                // A field missing from a record in org.json reads back as an empty string, not as
                // a missing key.
                Assert.Equal(expected[i].TryGetValue(field, out var value) ? value : "", records[i][field]);
            }
        }
        host.Close();
        Assert.Equal(-1, host.GetTotalRecords());
    }

    [Fact]
    public void AnExactFitEndsWithAnEmptyPortion() {
        var host = Initialized();
        host.PrepareForRead();
        // A portion that exactly uses up the records leaves FinishedReading false. The next call
        // returns an empty portion and sets it.
        Assert.Equal(5, Read(host, 5).Count);
        Assert.False(host.FinishedReading);
        Assert.Empty(Read(host, 5));
        Assert.True(host.FinishedReading);
    }

    [Fact]
    public void ConfiguredFieldsAreReadAndAnUnknownOneIsEmpty() {
        var host = Initialized();
        host.DatasourceFields = new[] { "Name", "Phone", "NoSuchField" }.Select(id => new DatasourceField { FieldLabel = id, Identifier = id }).ToList();
        host.PrepareForRead();
        var first = Read(host, 5)[0];
        // Keys follow the order of DatasourceFields, and a field the object lacks yields an empty
        // string rather than an exception.
        Assert.Equal(new[] { "Name", "Phone", "NoSuchField" }, first.Keys);
        Assert.Equal(new[] { "Acme", "+1 555 0101", "" }, first.Values);
    }

    [Fact]
    public void AnUnknownObjectCannotBeRead() {
        // Initialize succeeds for an unknown object; the failure only surfaces at PrepareForRead,
        // as a DatasourceException.
        var host = Initialized(sObjectName: "NoSuchObject");
        host.DatasourceFields = new[] { new DatasourceField { FieldLabel = "Name", Identifier = "Name" } };
        Assert.Throws<DatasourceException>(() => host.PrepareForRead());
    }

    [Fact]
    public void PreviewIsNotSupported() {
        Assert.Throws<NotSupportedException>(() => Initialized().PrepareForPreview(10));
    }

    /// <summary>
    /// Exposes the protected SalesforceObjectRecordCount so the test can call it.
    /// </summary>
    class CountingDatasource : SalesforceDatasource {
        public int Count(string SObjectName) { return SalesforceObjectRecordCount(SObjectName); }
    }

    [Fact]
    public void CountsAnObjectsRecords() {
        var datasource = new CountingDatasource();
        Initialized(datasource);
        Assert.Equal(5, datasource.Count("Account"));
        // An object name carrying extra query text is refused with ArgumentException, and a null
        // name with ArgumentNullException.
        Assert.Throws<ArgumentException>(() => datasource.Count("Account where Name = 'x'"));
        Assert.Throws<ArgumentNullException>(() => datasource.Count(null));
    }
}
