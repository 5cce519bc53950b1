/*
 * Smart card plugin that detects a card and writes a PKCS#15 structure to it. Prepare must run
 * first: it deserializes the SC2Structure, polls the configured reader for the card serial number
 * and stores it on the structure. Encode then sends the structure's four PINs to the native
 * library with formatting requested. The print and report hooks do nothing.
 */
using System;
using System.Text;
using Plugins.Common;
using System.Threading;

namespace SC2
{
    public class SC2Provider : Plugin, ISmartCardPlugin
    {
        public SC2Provider(IPluginHost host) : base(host)
        {
        }

        SC2Structure structure = null;
        /// <summary>
        /// Last native result, shared by Prepare and Encode.
        /// </summary>
        SC2.Enums.ErrorCode ret;
        public override void Prepare(string structure) 
        {         
            base.Prepare(structure);
             this.structure = (SC2Structure)Common.Helpers.DeserializeFromString(structure);

             int iterationCount = 0;
             StringBuilder sn = new StringBuilder();
             // Retries until the native call reports SC2_OK. With CardIterationCount 3, each of
             // three failed reads sleeps CardWaitInterval ms, and the third raises the counter to
             // 3 and throws "Card not detected". A count of 0 or 1 throws after the first failure.
             while ((ret = SC2Helper.GetCardSerialNumber(SC2PluginSettings.ReaderName,sn)) != Enums.ErrorCode.SC2_OK)
             {
                 Thread.Sleep(SC2PluginSettings.CardWaitInterval);

                 if (SC2PluginSettings.CardIterationCount <= ++iterationCount)
                 {
                     iterationCount = 0;
                     throw new ApplicationException("Card not detected");
                 }
             }

             this.structure.CardSerialNumber = sn.ToString();
             sn = null;
        }

        public void Encode(PrintRowEventArgs args) {
            // Uses the structure set by Prepare, so calling Encode first fails on a null
            // structure. Each PIN's length is taken from its string, and a non-OK code is thrown
            // as SC2Exception carrying that code.
            if ((ret = SC2Helper.CreatePKCS15_Structure(SC2PluginSettings.ReaderName,
                            new StringBuilder(structure.UserPinAdmin),
                            structure.UserPinAdmin.Length,
                            new StringBuilder(structure.SignPinAdmin),
                            structure.SignPinAdmin.Length,

                            new StringBuilder(structure.UserPin),
                            structure.UserPin.Length,
                            new StringBuilder(structure.SignPin), 
                            structure.SignPin.Length,                     
                      
                            true)) != Enums.ErrorCode.SC2_OK){

                throw new SC2Exception((int)ret,"create pksc15 structure faild");
            }

        }

        public void OnPrintRowBegin(PrintRowEventArgs args) {
        }

        public void OnPrintRowComplete(PrintRowEventArgs args) {
        }

        public void OnPrintRowCancel(PrintRowEventArgs args) {
        }

        public void OnPrintRowFail(PrintRowEventArgs args) {
        }

        public void OnPrintRowEnd(PrintRowEventArgs args) {
        }

        public void OnImageCapture(System.Data.DataRow row) {
        }

        public void SetReport(IPrintReport report) {
        }

        public void OnPrintBegin() {
        }

        public void OnPrintEnd() {
        }
    }
}
