/*
 * Card data for one row. Setting IdentificationNumber derives the user and signing PINs from the
 * nine-character ID and fills both admin PINs with random eight-character strings. SC2Provider
 * reads the PINs for encoding, and SC2DataSourceWrapper writes the admin PINs and the card serial
 * number to the table named by UpdateTableSource.
 */
using System;
using System.Text;
using Plugins.Common;
using System.Threading;
using System.Security.Cryptography;

namespace SC2
{
    public class SC2Structure : IPluginData
    {

        string cardSerialNumber = null;
        string identificationNumber = null;
        string signPin = null;
        string signPinAdmin = null;
        string userPin = null;
        string userPinAdmin = null;
        string updateTableSource = null;

        public string UpdateTableSource {
            get { return updateTableSource; }
            set { updateTableSource = value; }
        }

        //**********************************************
        //********************************** Properties
        //********************************************

        public string IdentificationNumber {
            get { return identificationNumber; }
            set {
                if (!isIdentificationNumber(value.Trim())) {
                    throw new ApplicationException("Identification number illegal");
                }

                identificationNumber = value.Trim();
                // For a trimmed ID of 123456789, UserPin is 6789 (from index 5) and SignPin is
                // 1234; the fifth character goes into neither.
                userPin = identificationNumber.Substring(5);
                signPin = identificationNumber.Substring(0,4);
                signPinAdmin = generatePin();
                Thread.Sleep(500);
                userPinAdmin = generatePin();
            }
        }

        internal string SignPin {
            get { return signPin; }
        }

        internal string SignPinAdmin {
            get { return signPinAdmin; }
        }

        internal string UserPin {
            get { return userPin; }
        }

        internal string UserPinAdmin {
            get { return userPinAdmin; }
        }

        private bool isIdentificationNumber(string id) {
            // Only the length is checked, so any nine characters pass, digits or not.
            if (id != null &&  id.Length != 9 )
            {
                return false;
            }


            return true;
        }

        internal string CardSerialNumber {
            get { return cardSerialNumber; }
            set { cardSerialNumber = value; }
        }

        /// <summary>
        /// Returns a value from minValue up to but excluding maxValue by taking four random bytes
        /// as a uint modulo the range width; for 1 and 4 that gives 1, 2 or 3. maxValue must exceed
        /// minValue, or the modulo divides by zero.
        /// </summary>
        private static int nextRandom(RandomNumberGenerator random, int minValue, int maxValue) {
            byte[] buffer = new byte[4];
            random.GetBytes(buffer);
            uint value = BitConverter.ToUInt32(buffer, 0);
            return minValue + (int)(value % (uint)(maxValue - minValue));
        }

        private string generatePin() {
            string pin = string.Empty ;
            RandomNumberGenerator random = RandomNumberGenerator.Create();

            // Each of the eight characters first picks a class (1 digit, 2 lowercase, 3 uppercase)
            // and then a character within it. The +1 makes the upper bound inclusive, since
            // nextRandom excludes it.
            for(int i = 0 ; i < 8; i++) {
                switch(nextRandom(random, 1 , 4)) {
                    case 1 :
                        pin+= Convert.ToChar(nextRandom(random, '0', '9' + 1)).ToString();
                        break;

                    case 2 :
                        pin += Convert.ToChar(nextRandom(random, 'a', 'z' + 1)).ToString();
                        break;

                    case 3 :
                        pin += Convert.ToChar(nextRandom(random, 'A', 'Z' + 1)).ToString();
                        break;


                }
            }

            random.Dispose();
            return pin;
        }

        //Create Default values for Load screen
        public void setDefaultValues() {
           // Runs the full setter, so the defaults also get derived PINs and fresh random admin
           // PINs.
           IdentificationNumber = "123456789";
        }
    }
}
