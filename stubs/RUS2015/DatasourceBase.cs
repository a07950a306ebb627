// Stands in for the host's RUS2015 datasource SDK, which can't be had here: only what the
// Salesforce plug-in uses and what the host calls, handing each call on and raising the events.
using System;
using System.Collections.Generic;
using BravaLor.Datasources.RUS2015.Support;

namespace BravaLor.Datasources.RUS2015 {
    public abstract class DatasourceBase {
        public IEnumerable<DatasourceField> DatasourceFields { get; set; }
        public bool FinishedReading { get; protected set; }

        public event Action<DatasourceLogLevel, string> Log;
        public event Action<string> ProgressInfo;
        public event Action<int, int> EndpointProgressInfo;

        public object GetInfo(string JsonDatasourceGetInfoRequest) { return DatasourceGetInfo(JsonDatasourceGetInfoRequest); }
        public string Initialize(string JsonDatasourceSettings, bool FullImport) { return DatasourceInitialize(JsonDatasourceSettings, FullImport); }
        public IEnumerable<DatasourceField> AutoCreateFields() { return DatasourceAutoCreateFields(); }
        public int GetTotalRecords() { return DatasourceGetTotalRecords(); }
        public void PrepareForPreview(int PreviewSize) { DatasourcePrepareForPreview(PreviewSize); }
        public void PrepareForRead() { DatasourcePrepareForRead(); }
        public IEnumerable<object> ReadNextData(int Portion) { return DatasourceReadNextData(Portion); }
        public void Close() { DatasourceFinalize(); }

        protected abstract object DatasourceGetInfo(string JsonDatasourceGetInfoRequest);
        protected abstract string DatasourceInitialize(string JsonDatasourceSettings, bool FullImport);
        protected abstract IEnumerable<DatasourceField> DatasourceAutoCreateFields();
        protected abstract int DatasourceGetTotalRecords();
        protected abstract void DatasourcePrepareForPreview(int PreviewSize);
        protected abstract void DatasourcePrepareForRead();
        protected abstract IEnumerable<object> DatasourceReadNextData(int Portion);
        protected abstract void DatasourceFinalize();

        protected void fireLog(DatasourceLogLevel Level, string Message) { Log?.Invoke(Level, Message); }
        protected void fireProgressInfo(string Text) { ProgressInfo?.Invoke(Text); }
        protected void fireDatasourceEndpointProgressInfo(int Current, int Total) { EndpointProgressInfo?.Invoke(Current, Total); }
    }
}

namespace BravaLor.Datasources.RUS2015.Interface {
    public interface IDatasource {
        IEnumerable<DatasourceField> DatasourceFields { get; set; }
        bool FinishedReading { get; }
        event Action<DatasourceLogLevel, string> Log;
        event Action<string> ProgressInfo;
        event Action<int, int> EndpointProgressInfo;
        object GetInfo(string JsonDatasourceGetInfoRequest);
        string Initialize(string JsonDatasourceSettings, bool FullImport);
        IEnumerable<DatasourceField> AutoCreateFields();
        int GetTotalRecords();
        void PrepareForPreview(int PreviewSize);
        void PrepareForRead();
        IEnumerable<object> ReadNextData(int Portion);
        void Close();
    }
}

namespace BravaLor.Datasources.RUS2015.Exceptions {
    public class DatasourceException : Exception {
        public DatasourceException(string message) : base(message) { }
    }

    public class AuthenticationFailedException : Exception {
        public AuthenticationFailedException(string message) : base(message) { }
    }
}

namespace BravaLor.Datasources.RUS2015.Support {
    public class DatasourceField {
        public string FieldLabel { get; set; }
        public string Identifier { get; set; }
        public DatasourceFieldType FieldType { get; set; }
    }

    public enum DatasourceFieldType { Text, Telephone }

    public enum DatasourceLogLevel { Debug, Verbose, Notice, Warning, Error }
}
