// Plain stand-in for the card personalisation host's plug-in SDK (Plugins.Common and Common.Helpers):
// only the members that SC2 calls, so that the plug-in builds and runs without the host program.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Plugins.Common
{
    public interface IPluginHost
    {
    }

    public interface IPrintReport
    {
    }

    public class PrintRowEventArgs : EventArgs
    {
    }

    public interface IPluginData
    {
        void setDefaultValues();
    }

    public abstract class Plugin
    {
        protected Plugin(IPluginHost host) {
        }

        public virtual void Prepare(string structure) {
        }
    }

    public interface ISmartCardPlugin
    {
        void Encode(PrintRowEventArgs args);
        void OnPrintRowBegin(PrintRowEventArgs args);
        void OnPrintRowComplete(PrintRowEventArgs args);
        void OnPrintRowCancel(PrintRowEventArgs args);
        void OnPrintRowFail(PrintRowEventArgs args);
        void OnPrintRowEnd(PrintRowEventArgs args);
        void OnImageCapture(DataRow row);
        void SetReport(IPrintReport report);
        void OnPrintBegin();
        void OnPrintEnd();
    }

    public interface IDataSourceWrapper : IDisposable
    {
        bool UpdateSource(DataGridViewRow row, DefinitionCommon.CardState state, DefinitionCommon.CardOperationStatus status, IPluginData smartCardDataStructure, string message, Exception ex);
        bool CheckData(DataGridViewRow row);
    }

    public class DefinitionCommon
    {
        public enum CardState { INIT, FORMAT, LOAD_IMAGES, WRITE_RAW_DATA, PERSO, END }

        public enum CardOperationStatus { SUCCESS }
    }
}

namespace Common
{
    // The host hands each record's plug-in data on as a string; this host runs the plug-in in its own
    // process, so the string is a key to the object itself.
    public static class Helpers
    {
        static readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        public static string SerializeToString(object value) {
            lock (objects) {
                string key = objects.Count.ToString();
                objects.Add(key, value);
                return key;
            }
        }

        public static object DeserializeFromString(string key) {
            lock (objects) {
                return objects[key];
            }
        }
    }
}
