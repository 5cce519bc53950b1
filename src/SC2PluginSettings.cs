/*
 * Holds plugin settings in static fields, loaded once from Plugins\SCPluginConfig.xml under the
 * application's base directory when the class is first used. The static constructor runs Init,
 * which reads five elements. If the file is absent, every setting keeps its default of null, 0 or
 * false. The setters let callers override values after loading.
 */
using System;
using System.Xml;
using System.IO;

namespace SC2
{
    internal class SC2PluginSettings
    {
        /// <summary>
        /// Maximum number of card serial reads in SC2Provider.Prepare; CardWaitInterval is the
        /// sleep in milliseconds between them.
        /// </summary>
        private static int cardIterationCount;
        private static int cardWaitInterval;
        private static string connectionString;
        private static bool debugMode;
        private static bool isInitialized;
        private static string readerName;

        static SC2PluginSettings() {
            Init();
        }

        public static int CardIterationCount {
            get { return SC2PluginSettings.cardIterationCount; }
            set { SC2PluginSettings.cardIterationCount = value; }
        }

        public static int CardWaitInterval {
            get { return SC2PluginSettings.cardWaitInterval; }
            set { SC2PluginSettings.cardWaitInterval = value; }
        }

        public static string ConnectionString {
            get { return SC2PluginSettings.connectionString; }
            set { SC2PluginSettings.connectionString = value; }
        }

        public static bool DebugMode {
            get { return SC2PluginSettings.debugMode; }
            set { SC2PluginSettings.debugMode = value; }
        }

        public static string ReaderName {
            get { return SC2PluginSettings.readerName; }
            set { SC2PluginSettings.readerName = value; }
        }

        private static void Init() {
            if (!isInitialized) {
                string path = AppDomain.CurrentDomain.BaseDirectory + @"Plugins\SCPluginConfig.xml";
                if (File.Exists(path)) {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);

                    // Each element is found with a // path, so the first match anywhere in the
                    // document is used. A missing element makes SelectSingleNode return null and
                    // InnerText throw, and a debug flag other than true/false makes Boolean.Parse
                    // throw. Thrown from the static constructor, these surface as
                    // TypeInitializationException.
                    connectionString = doc.SelectSingleNode("//CONNECTION_STRING").InnerText;
                    debugMode = Boolean.Parse(doc.SelectSingleNode("//IS_IN_DEBUG_MODE").InnerText);
                    cardIterationCount = Convert.ToInt32(doc.SelectSingleNode("//CARD_ITERATION_COUNT").InnerText);
                    cardWaitInterval = Convert.ToInt32(doc.SelectSingleNode("//CARD_WAIT_INTERVAL").InnerText);
                    readerName =  doc.SelectSingleNode("//READER_NAME").InnerText;
                   
                    doc = null;
                    isInitialized = true;
                }
            }
        }

    }
}
