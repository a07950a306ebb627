/*
 * Connects to the Salesforce SOAP partner API, lists the objects that can be queried, maps an
 * object's fields to datasource fields and streams its records in portions as string dictionaries.
 * SalesforceDatasourceBase holds the session, the query cursor and a buffer of converted records,
 * and SalesforceDatasource maps the lifecycle overrides onto it. Calls must run in order: Login
 * (from DatasourceInitialize or DatasourceGetInfo), then InitializeSalesforceObject, then repeated
 * ReadNextDataFromSalesforceObject, then Logout, which drops the session and the cached query
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using Newtonsoft.Json;
using BravaLor.Datasources.RUS2015;
using BravaLor.Datasources.RUS2015.Exceptions;
using BravaLor.Datasources.RUS2015.Interface;
using BravaLor.Datasources.RUS2015.Support;
using BravaLor.Datasources.Salesforce.SalesforcePartnerReferenceV37;

namespace BravaLor.Datasources.Salesforce.RUS2015 {
    public abstract class SalesforceDatasourceBase : DatasourceBase {
        protected abstract override object DatasourceGetInfo(string JsonDatasourceGetInfoRequest);
        protected abstract override string DatasourceInitialize(string JsonDatasourceSettings, bool FullImport);
        protected abstract override IEnumerable<DatasourceField> DatasourceAutoCreateFields();
        protected abstract override int DatasourceGetTotalRecords();
        protected abstract override void DatasourcePrepareForRead();
        protected abstract override IEnumerable<object> DatasourceReadNextData(int Portion);
        protected abstract override void DatasourceFinalize();

        /// <summary>
        /// True only once the download has finished and a read has returned fewer records than
        /// asked, meaning the buffer is empty.
        /// </summary>
        protected bool FinishedReadingEndpoint { get { return _finishedReadingEndpoint; } }

        /// <summary>
        /// The password and security token are sent joined as one password. On a SOAP fault the
        /// service is cleared and an AuthenticationFailedException is thrown; on any other error
        /// the service is also cleared and the original exception is rethrown.
        /// </summary>
        protected void Login(string UserName, string Password, string Token, string SoapUrl = null) {
            try {
                if (UserName == null) { throw new ArgumentNullException("UserName"); }
                if (Password == null) { throw new ArgumentNullException("Password"); }
                if (Token == null) { throw new ArgumentNullException("Token"); }
                // ServicePointManager.SecurityProtocol is process-wide, so this setting applies to
                // every connection the process makes, not only to this service.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                _service = new SforceService();

                if (!string.IsNullOrEmpty(SoapUrl)) {
                    _service.Url = SoapUrl;
                }
                fireLog(DatasourceLogLevel.Notice, "Set SforceService url: " + _service.Url);
                fireProgressInfo("Sign in to Salesforce API");
                var loginResult = _service.login(UserName, Password + Token);
                //In SF1 environment login doesn't set the URL, so we have to do it manually
                _service.Url = loginResult.serverUrl;
                fireLog(DatasourceLogLevel.Debug, "Current Service.Url: " + _service.Url);
                // Later calls carry this session header; without it they would not be
                // authenticated against the new session.
                _service.SessionHeaderValue = new SessionHeader();
                _service.SessionHeaderValue.sessionId = loginResult.sessionId;
                fireLog(DatasourceLogLevel.Notice, "Salesforce session succesfully created.");
                fireLog(DatasourceLogLevel.Verbose, "SessionId received.");
            } catch (System.Web.Services.Protocols.SoapException soapEx) {
                _service = null;
                fireLog(DatasourceLogLevel.Error, "SoapException message:" + soapEx.Message);
                throw new AuthenticationFailedException(string.Format("Failed to login, SOAP message: \"{0}\"", soapEx.Message));
            } catch (Exception ex) {
                _service = null;
                fireLog(DatasourceLogLevel.Error, "Exception message:" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Calling this without a session only clears the cached field list, query result and
        /// buffer.
        /// </summary>
        protected void Logout() {
            if (_service != null) {
                fireProgressInfo("Sign off from Salesforce API");
                _service.logout();
                _service = null;
            }
            _sObjectFields = null;
            _queryResult = null;
            _jsonCompatibleData = null;
        }

        /// <summary>
        /// Returns null, not an empty list, when no session exists; otherwise it returns only
        /// objects flagged queryable.
        /// </summary>
        protected List<string> GetSalesforceObjects() {
            fireProgressInfo("Get Salesforce objects");
            var retval = new List<string>();
            if (_service != null) {
                var globals = _service.describeGlobal();
                retval.AddRange(globals.sobjects.Where(x => x.queryable)
                    .Select(n => n.name));
                return retval;
            }
            return null;
        }

        /// <summary>
        /// Every field gets its API name as both label and identifier and is typed Text, except
        /// phone fields, which become Telephone. Needs a prior Login because it uses the service
        /// directly.
        /// </summary>
        protected IEnumerable<DatasourceField> CreateDatasourceFieldsForSalesforceObject(string SObjectName) {
            var retval = new List<DatasourceField>();
            var sObject = _service.describeSObject(SObjectName);
            foreach (var field in sObject.fields) {
                var dsField = new DatasourceField {
                    FieldLabel = field.name,
                    Identifier = field.name,
                    FieldType = DatasourceFieldType.Text
                };
                if (field.type.Equals(fieldType.phone)){
                    dsField.FieldType = DatasourceFieldType.Telephone;
                }
                retval.Add(dsField);
            }
            return retval;
        }

        protected int CurrentSalesforceObjectCount() {
            // Gives -1 before any query has run. Otherwise it gives the total size the server
            // reports for the query, not the number of records fetched so far.
            return _queryResult != null ? _queryResult.size : -1;
        }
        protected int SalesforceObjectRecordCount(string SObjectName) {
            fireProgressInfo(string.Format("Get Salesforce {0} size", SObjectName));
            if (SObjectName == null) {
                throw new ArgumentNullException("SObjectName");
            }
            // Only letters, digits and underscores pass, so the name can be placed directly into
            // the query text.
            if (!System.Text.RegularExpressions.Regex.IsMatch(SObjectName, "^[A-Za-z0-9_]+$")) {
                throw new ArgumentException("Invalid SObject name.", "SObjectName");
            }
            // A COUNT() query returns no rows and reports the count in size.
            return _service.query(string.Format("select COUNT() from {0}", SObjectName)).size;
        }

        /// <summary>
        /// Resets the buffer, progress and flags, builds the select for the given fields (or for
        /// all described fields when none are given) and runs the first query. The caller stores
        /// the returned fields, because records are later keyed by them.
        /// </summary>
        protected IEnumerable<DatasourceField> InitializeSalesforceObject(string SObjectName, IEnumerable<DatasourceField> DatasourceFields = null) {
            fireProgressInfo(string.Format("Query Salesforce {0}", SObjectName));
            _jsonCompatibleData = new List<Dictionary<string, string>>();
            if (SObjectName != null) {
                _sObjectName = SObjectName;
            } else {
                throw new ArgumentNullException("SObjectName");
            }
            List<DatasourceField> usedDatasourceFields;
            if (DatasourceFields != null) {
                usedDatasourceFields = DatasourceFields.ToList();
            } else {
                usedDatasourceFields = CreateDatasourceFieldsForSalesforceObject(_sObjectName).ToList();
            }

            _progress = 0;
            _finishedReadingEndpoint = false;
            _finishedDownloading = false;
            _queryString = buildQueryForSObject(_sObjectName, usedDatasourceFields);
            _queryResult = _service.query(_queryString);
            return usedDatasourceFields;
        }

        /// <summary>
        /// Fills the buffer until it holds at least Portion records or the download ends, then
        /// hands out the first Portion. After adding a batch that is not done, it fetches the next
        /// batch right away but converts it only on a later pass. For example, with 2000-record
        /// batches and Portion 500, the first call converts batch one, fetches batch two and
        /// returns 500. The next three calls return 500 each with no network call, and the fifth
        /// converts batch two.
        /// </summary>
        protected IEnumerable<Dictionary<string, string>> ReadNextDataFromSalesforceObject(int Portion, IEnumerable<DatasourceField> DatasourceFields) {
            while (_jsonCompatibleData.Count < Portion && !_finishedDownloading) {
                if (_queryResult != null) {
                    if (_queryResult.records != null) {
                        _progress += _queryResult.records.Count();
                        _jsonCompatibleData.AddRange(createJsonCompatibleList(_queryResult.records, DatasourceFields));
                        fireDatasourceEndpointProgressInfo(_progress, _queryResult.size);
                    } else {
                        fireLog(DatasourceLogLevel.Debug, "Query result doesn't contain records, finished reading.");
                        // This sets the base class flag directly; downloading still continues
                        // unless the result is done.
                        FinishedReading = true;
                    }

                    // done means the server has no further batches, so no queryMore is issued.
                    if (_queryResult.done) {
                        fireLog(DatasourceLogLevel.Debug, "Query result is done, finished reading.");
                        _finishedDownloading = true;
                        break;
                    }
                    fireLog(DatasourceLogLevel.Debug, "More from query result.");
                    // retrieve the next ones
                    _queryResult = _service.queryMore(_queryResult.queryLocator);
                } else {
                    fireLog(DatasourceLogLevel.Warning, "Query result returned null, finished downloading.");
                    _finishedDownloading = true;
                    break;
                }
            }
            var actualCount = _jsonCompatibleData.Count();
            var take = Portion;
            // Example: 120 records buffered, Portion 500 and download finished, so 120 are
            // returned and the endpoint is marked finished.
            if (actualCount < Portion) {
                take = actualCount;
                if (_finishedDownloading) {
                    _finishedReadingEndpoint = true;
                }
            }
            // GetRange copies the front of the buffer and RemoveRange drops it, so each record is
            // returned once.
            var returnObjects = _jsonCompatibleData.GetRange(0, take);
            _jsonCompatibleData.RemoveRange(0, take);
            return returnObjects;
        }

        /// <summary>
        /// Checks that the object exists in describeGlobal, then selects only described fields
        /// whose names match a datasource identifier. Any failure is rethrown as a
        /// DatasourceException.
        /// </summary>
        private string buildQueryForSObject(string SObjectName, IEnumerable<DatasourceField> DatasourceFields) {
            try {
                var globals = _service.describeGlobal();
                var obj = globals.sobjects.Where(x => x.name == SObjectName)
                    .FirstOrDefault();
                if (obj == null) {
                    throw new DatasourceException(string.Format("SObject: \"{0}\" not found.", SObjectName));
                }
                var describe = _service.describeSObject(SObjectName);
                // Identifiers with no matching field are left out of the query. Column order
                // follows the describe result, not the order of DatasourceFields, and this list is
                // the map from name to column position.
                _sObjectFields = describe.fields.Where(f => DatasourceFields.Any(r => r.Identifier == f.name)).ToList();
                var fields = _sObjectFields.Select(x => x.name).ToArray();
                return "select " + string.Join(",", fields) + " from " + describe.name;
            } catch (System.Web.Services.Protocols.SoapException ex) {
                fireLog(DatasourceLogLevel.Warning, string.Format("SoapException occurred in buildQueryForSObject(): {0}", ex.Message));
                throw new DatasourceException(string.Format("Failed to build query for SObject: \"{0}\"", SObjectName));
            } catch (Exception ex) {
                fireLog(DatasourceLogLevel.Warning, string.Format("Exception occurred in buildQueryForSObject(): {0}", ex.Message));
                throw new DatasourceException(string.Format("Exception while building query for SObject: \"{0}\"", SObjectName));
            }
        }


        private IEnumerable<Dictionary<string, string>> createJsonCompatibleList(sObject[] Records, IEnumerable<DatasourceField> DatasourceFields) {
            var retval = new List<Dictionary<string, string>>();
            foreach (var item in Records) {
                retval.Add(createJsonCompatibleObject(item, DatasourceFields));
            }
            return retval;
        }

        /// <summary>
        /// Looks up each identifier's position in _sObjectFields, which matches the select column
        /// order, and reads that XML element. A repeated identifier makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> createJsonCompatibleObject(sObject Record, IEnumerable<DatasourceField> DatasourceFields) {
            var retval = new Dictionary<string, string>();
            foreach (DatasourceField field in DatasourceFields) {
                //we can't assume that we are getting every single field in the same order as it was sent as it seems that it can change in certain situation
                retval.Add(field.Identifier, getInnerHtmlFromSObject(Record, _sObjectFields.FindIndex(f => f.name.Equals(field.Identifier))));
            }
            return retval;
        }

        /// <summary>
        /// We used to map data through index itself, but at some point the service started to mix xml properties (old index take everything, new one takes properties independently).
        /// So we have one method and we are passing required xml property index.
        /// </summary>
        /// <param name="sObject">Record to be converted</param>
        /// <param name="index">Index for xml prop</param>
        /// <returns></returns>
        private string getInnerHtmlFromSObject(sObject sObject, int index) {
            string retval = "";
            try {
                // An identifier not found in _sObjectFields gives index -1, which passes this
                // check. Reading Any[-1] then throws, and the catch below turns it into an empty
                // string.
                if (sObject != null && sObject.Any != null && index < sObject.Any.Length) {
                    retval = sObject.Any[index].InnerText;
                } else {
                    fireLog(DatasourceLogLevel.Debug, "Unable to read xml property index: " + index);
                }
            } catch (Exception ex) {
                fireLog(DatasourceLogLevel.Debug, "Exception getInnerHtmlFromObject, message=" + ex.Message);
                retval = "";
            }
            return retval;
        }

        /// <summary>
        /// Null whenever no session is active; Login and Logout set it.
        /// </summary>
        private SforceService _service;
        public string _sObjectName;
        /// <summary>
        /// Fields in the same order as the select columns; each record's XML elements are read by
        /// position in this list.
        /// </summary>
        List<Field> _sObjectFields;
        private string _queryString;
        private QueryResult _queryResult;
        /// <summary>
        /// Converted records waiting to be returned by ReadNextDataFromSalesforceObject.
        /// </summary>
        private List<Dictionary<string, string>> _jsonCompatibleData;

        /// <summary>
        /// Running count of records converted, reported with the server's total size as progress.
        /// </summary>
        private int _progress;

        /// <summary>
        /// Set when the server reports done or a query result is null; no further queryMore calls
        /// follow.
        /// </summary>
        private bool _finishedDownloading;
        private bool _finishedReadingEndpoint;
    }

    /// <summary>
    /// Credentials passed to Login; the token is appended to the password there.
    /// </summary>
    public class SalesforceCredentials {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
    }

    public class SalesforceSoapLogin : SalesforceCredentials {
        public string SoapUrl { get; set; }
    }

    public class SalesforceGetInfoRequest : SalesforceSoapLogin {
    }

    public class SalesforceDatasource : SalesforceDatasourceBase, IDatasource {

        SalesforceSettings _settings;

        /// <summary>
        /// Logs in and returns the queryable object names; the session stays open afterwards.
        /// </summary>
        protected override object DatasourceGetInfo(string JsonDatasourceGetInfoRequest) {
            SalesforceGetInfoRequest request = JsonConvert.DeserializeObject<SalesforceGetInfoRequest>(JsonDatasourceGetInfoRequest);
            Login(request.UserName, request.Password, request.Token, request.SoapUrl);
            return GetSalesforceObjects();
        }

        /// <summary>
        /// Logs in with the deserialized settings and returns them serialized again, so JSON
        /// properties that the settings class does not declare are dropped.
        /// </summary>
        protected override string DatasourceInitialize(string JsonDatasourceSettings, bool FullImport) {
            _settings = JsonConvert.DeserializeObject<SalesforceSettings>(JsonDatasourceSettings);
            Login(_settings.UserName, _settings.Password, _settings.Token, _settings.SoapUrl);
            return JsonConvert.SerializeObject(_settings);
        }

        protected override IEnumerable<DatasourceField> DatasourceAutoCreateFields() {
            // Needs DatasourceInitialize first, since _settings and the session come from it.
            return CreateDatasourceFieldsForSalesforceObject(_settings.SObjectName);
        }

        protected override void DatasourcePrepareForPreview(int PreviewSize) {
            throw new NotSupportedException("Preview is not supported.");
        }

        protected override void DatasourcePrepareForRead() {
            // Replaces DatasourceFields with the fields actually used, so later reads key records
            // the same way.
            DatasourceFields = InitializeSalesforceObject(_settings.SObjectName, DatasourceFields);
        }

        protected override int DatasourceGetTotalRecords() {
            // Returns -1 until DatasourcePrepareForRead has run the query.
            return CurrentSalesforceObjectCount();
        }

        protected override IEnumerable<object> DatasourceReadNextData(int Portion) {
            var records = ReadNextDataFromSalesforceObject(Portion, DatasourceFields);
            // Passes the endpoint's end-of-data state on to the base class, which signals that
            // reading is finished.
            if (FinishedReadingEndpoint) { FinishedReading = true; }
            return records;
        }

        protected override void DatasourceFinalize() {
            Logout();
        }

        List<Dictionary<string, string>> _salesforceData = new List<Dictionary<string, string>>();
    }

    /// <summary>
    /// Adds the name of the object to read to the login settings.
    /// </summary>
    public class SalesforceSettings : SalesforceSoapLogin {
        public string SObjectName { get; set; }
    }
}
