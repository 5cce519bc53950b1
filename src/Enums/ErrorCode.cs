/*
 * Status codes returned by the native card library calls; zero means success and each failure kind
 * steps by 0x10.
 */
namespace SC2.Enums
{
    public enum ErrorCode
    {
        SC2_OK = 0x00000000,
        SC2_READER_ERR = 0x00000010,
        SC2_CARD_ERR = 0x00000020,
        SC2_PIN_SIZE_ERR = 0x00000030,
        SC2_PKCS_15_EXISTS_ERR = 0x00000040,
        SC2_SER_NUM_ERR = 0x00000050,
        SC2_FORMAT_ERR = 0x00000060,
        SC2_COMMUNICATION_ERR = 0x00000070,

    }
}
