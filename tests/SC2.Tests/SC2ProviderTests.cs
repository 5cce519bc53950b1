/*
 * Drives SC2Provider through Prepare and Encode; in these tests the card's serial number comes
 * from the OBLAVO_CARD_SERIAL environment variable. The prepare helper sets that variable, and
 * Dispose clears it after each test. The Encode tests call prepare first. The encode check
 * captures what is printed by pointing file descriptor 1 at a temporary file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Plugins.Common;
using Xunit;

namespace SC2.Tests
{
    public class SC2ProviderTests : IDisposable
    {
        const string CARD = "04A1B2C3D4E5F6";

        class Host : IPluginHost
        {
        }

        /// <summary>
        /// dup and dup2 from libc work on the process's own file descriptor 1, so output is caught
        /// at that level.
        /// </summary>
        [DllImport("libc")]
        static extern int dup(int fd);

        [DllImport("libc")]
        static extern int dup2(int fd, int fd2);

        SC2Structure structure = new SC2Structure();
        SC2Provider provider = new SC2Provider(new Host());

        public void Dispose() {
            // Clearing the variable stops a serial number left by one test from letting another
            // test's Prepare find a card.
            Environment.SetEnvironmentVariable("OBLAVO_CARD_SERIAL", null);
        }

        void prepare(string card) {
            Environment.SetEnvironmentVariable("OBLAVO_CARD_SERIAL", card);
            structure.IdentificationNumber = "987654321";
            // The key names this same structure, so the values the provider sets can be checked on
            // it here.
            provider.Prepare(Common.Helpers.SerializeToString(structure));
        }

        [Fact]
        public void PrepareReadsTheCardSerialNumber() {
            prepare(CARD);
            Assert.Equal(CARD, structure.CardSerialNumber);
        }

        [Fact]
        public void PrepareWithNoCardPollsTheConfiguredCountOfTimesThenThrows() {
            // The settings are static and shared with other tests, so they are saved here and
            // restored in the finally block.
            int count = SC2PluginSettings.CardIterationCount, interval = SC2PluginSettings.CardWaitInterval;
            SC2PluginSettings.CardIterationCount = 3;
            SC2PluginSettings.CardWaitInterval = 200;
            Stopwatch watch = Stopwatch.StartNew();
            ApplicationException ex;
            try {
                ex = Assert.Throws<ApplicationException>(() => provider.Prepare(Common.Helpers.SerializeToString(structure)));
            }
            finally {
                SC2PluginSettings.CardIterationCount = count;
                SC2PluginSettings.CardWaitInterval = interval;
            }
            Assert.Equal("Card not detected", ex.Message);
            // Three polls of 200 ms take at least 600 ms, and a fourth wait would reach 800 ms, so
            // the bound of 799 shows no extra poll ran.
            Assert.InRange(watch.ElapsedMilliseconds, 600, 799);
        }

        [Fact]
        public void EncodePutsTheStructuresPinsOnTheCard() {
            prepare(CARD);
            string printed = Path.GetTempFileName();
            using (FileStream file = new FileStream(printed, FileMode.Create)) {
                // dup keeps a copy of the original stdout, so the finally block can restore it
                // even if Encode throws.
                int stdout = dup(1);
                dup2(file.SafeFileHandle.DangerousGetHandle().ToInt32(), 1);
                try {
                    provider.Encode(new PrintRowEventArgs());
                }
                finally {
                    dup2(stdout, 1);
                }
            }
            // UserPin 4321 and SignPin 9876 come from the number 987654321, and each PIN is
            // followed by its length.
            Assert.Contains($"card {CARD}: admin PIN {structure.UserPinAdmin}/8, sign admin PIN {structure.SignPinAdmin}/8, PIN 4321/4, sign PIN 9876/4, format 1", File.ReadAllText(printed));
            File.Delete(printed);
        }

        [Fact]
        public void EncodeWithNoCardThrows() {
            prepare(CARD);
            // Clearing the variable after prepare means Encode finds no card and should throw an
            // SC2Exception with SC2_CARD_ERR.
            Environment.SetEnvironmentVariable("OBLAVO_CARD_SERIAL", null);
            SC2Exception ex = Assert.Throws<SC2Exception>(() => provider.Encode(new PrintRowEventArgs()));
            Assert.Equal((int)Enums.ErrorCode.SC2_CARD_ERR, ex.ErrorId);
        }
    }
}
