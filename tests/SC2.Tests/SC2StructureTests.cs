/*
 * Checks how SC2Structure derives its PINs from the identification number, that it rejects other
 * lengths, and what its default number is. A further test checks that SC2PluginSettings reads the
 * shipped settings file. The private generatePin is called by reflection to check which characters
 * it can produce.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace SC2.Tests
{
    public class SC2StructureTests
    {
        [Fact]
        public void NineCharacterNumberGivesThePins() {
            SC2Structure structure = new SC2Structure();
            // The surrounding spaces are trimmed; UserPin is the last four characters and SignPin
            // the first four, so 987654321 gives 4321 and 9876.
            structure.IdentificationNumber = " 987654321 ";
            Assert.Equal("987654321", structure.IdentificationNumber);
            Assert.Equal("4321", structure.UserPin);
            Assert.Equal("9876", structure.SignPin);
            Assert.Matches("^[0-9a-zA-Z]{8}$", structure.UserPinAdmin);
            Assert.Matches("^[0-9a-zA-Z]{8}$", structure.SignPinAdmin);

            MethodInfo generatePin = typeof(SC2Structure).GetMethod("generatePin", BindingFlags.NonPublic | BindingFlags.Instance);
            // Across 2000 draws, 62 distinct characters means all ten digits and all 52 letters
            // turned up.
            string pins = string.Concat(Enumerable.Range(0, 2000).Select(i => generatePin.Invoke(structure, null)));
            Assert.Equal(62, pins.Distinct().Count());
        }

        [Fact]
        public void OtherLengthIsIllegal() {
            // A five-character number is rejected with an ApplicationException.
            ApplicationException ex = Assert.Throws<ApplicationException>(() => new SC2Structure().IdentificationNumber = "12345");
            Assert.Equal("Identification number illegal", ex.Message);
        }

        [Fact]
        public void DefaultValuesForTheLoadScreen() {
            SC2Structure structure = new SC2Structure();
            structure.setDefaultValues();
            Assert.Equal("123456789", structure.IdentificationNumber);
        }

        // The host's program folder ends in a separator; xunit's own domain base does not under Mono.
        [Fact]
        public void SettingsAreReadFromTheShippedFile() {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            // A separate domain with that base loads the settings afresh, as the host would.
            AppDomain host = AppDomain.CreateDomain("host", null, setup);
            // readReaderName runs inside the new domain and passes its result back as domain data.
            host.DoCallBack(readReaderName);
            Assert.Equal("Reader 0", host.GetData("ReaderName"));
            AppDomain.Unload(host);
        }

        static void readReaderName() {
            AppDomain.CurrentDomain.SetData("ReaderName", SC2PluginSettings.ReaderName);
        }
    }
}
