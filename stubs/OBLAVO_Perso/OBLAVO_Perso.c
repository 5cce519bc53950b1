/* Plain stand-in for the card device library OBLAVO_Perso.dll: the two functions that SC2 imports.
   The card in the reader is the serial number in OBLAVO_CARD_SERIAL; unset or empty, there is no card. */
#include <stdio.h>
#include <stdlib.h>

#define SC2_OK 0x00000000
#define SC2_CARD_ERR 0x00000020

static const char *cardSerialNumber(void) {
    const char *serial = getenv("OBLAVO_CARD_SERIAL");
    return serial != NULL && *serial != '\0' ? serial : NULL;
}

unsigned int GetCardSerialNumber(const char *pcReaderName, char *pcCardSerialNumber) {
    const char *serial = cardSerialNumber();
    if (serial == NULL) {
        return SC2_CARD_ERR;
    }
    snprintf(pcCardSerialNumber, 17, "%s", serial);
    return SC2_OK;
}

unsigned int CreatePKCS15_Structure(const char *pcReaderName, const char *pucAdminPinVal, int iAdminPinLen,
        const char *pucSignAdminPinVal, int iSignAdminPinLen, const char *pucPinVal, int iPinLen,
        const char *pucSignPinVal, int iSignPinLen, int bNeedFormat) {
    const char *serial = cardSerialNumber();
    if (serial == NULL) {
        return SC2_CARD_ERR;
    }
    printf("OBLAVO_Perso: reader %s, card %s: admin PIN %.*s/%d, sign admin PIN %.*s/%d, PIN %.*s/%d, sign PIN %.*s/%d, format %d\n",
        pcReaderName, serial, iAdminPinLen, pucAdminPinVal, iAdminPinLen, iSignAdminPinLen, pucSignAdminPinVal, iSignAdminPinLen,
        iPinLen, pucPinVal, iPinLen, iSignPinLen, pucSignPinVal, iSignPinLen, bNeedFormat);
    fflush(stdout);
    return SC2_OK;
}
