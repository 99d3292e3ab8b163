/*
 * Stand-in for FP430S_x86.dll, the Windows driver of the SZFP FP430S signature pad, which cannot
 * be had here: the three entry points ShenzhenTechnologyTabletProvider uses. There is no pad, so
 * it replays a signature record from the file named by the environment variable
 * FP430S_SIGNATURE_FILE, byte for byte as the pad delivers it into the caller's buffer (a 3-byte
 * big-endian length, 3 more header bytes, then the trajectory). Without that file there is no
 * device.
 */
#include <stdio.h>
#include <stdlib.h>

#define SIGNATURE_BUFFER_SIZE (1024 * 1024)

static FILE *open_record(void)
{
    const char *path = getenv("FP430S_SIGNATURE_FILE");
    return path ? fopen(path, "rb") : NULL;
}

/* 0 when the device is there, non-zero when it is not. */
int USB_Open(void)
{
    FILE *record = open_record();
    if (!record)
        return 1;
    fclose(record);
    return 0;
}

int USB_Close(void)
{
    return 0;
}

/* Fills signData (a buffer of 1 MiB, as the provider allocates) with the record; 0 on success. */
int Lib_GetSignature(int encryptType, unsigned char *signData, int timeout)
{
    FILE *record = open_record();
    size_t length;
    (void)encryptType;
    (void)timeout;
    if (!record)
        return 1;
    length = fread(signData, 1, SIGNATURE_BUFFER_SIZE, record);
    fclose(record);
    return length >= 6 ? 0 : 2;
}
