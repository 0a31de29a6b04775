/*
 * Stand-in for the RFID reader's driver DLL (IIDDRV30_PRO.DLL), which is not on this machine.
 * It holds the functions RFIDClass calls and plays a reader and one tag:
 * - the reader answers with the id in the environment variable NFC_READER_ID; unset, no reader;
 * - the tag in the field is the file named by NFC_TAG_FILE, read at each call: its first byte is
 *   the tag type (D6/D8: ISO 15693, B0: ISO 14443 NFC Type 2, below B0: no NDEF), the rest is
 *   the tag's memory. No such file: no tag.
 * Status 0 is success, any other value a failure.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include <string.h>

#define STATUS_OK        0x00
#define STATUS_NO_ANSWER 0x01   /* no reader or no tag answers */
#define STATUS_ADDRESS   0x02   /* read or write past the tag's memory */
#define STATUS_PORT      0xFF   /* port not open */
#define MAX_MEMORY       2048
#define USER_PAGE_OFFSET 16     /* ISO 14443 NFC Type 2: page 4 is the first user page */

static int port_open = 0;
static int system_mask = 0xFF;
static int timeout_ms = 500;
static const unsigned char uid[8] = { 0xE0, 0x04, 0x01, 0x50, 0x12, 0x34, 0x56, 0x78 };

/* Reads the tag in the field: its type and memory. Returns the memory size, -1 without a tag. */
static int read_tag(int *type, unsigned char *memory)
{
    unsigned char file[MAX_MEMORY + 1];
    const char *path = getenv("NFC_TAG_FILE");
    FILE *f;
    size_t n;

    if (!port_open || path == NULL || (f = fopen(path, "rb")) == NULL)
        return -1;
    n = fread(file, 1, sizeof(file), f);
    fclose(f);
    if (n < 1)
        return -1;
    *type = file[0];
    memcpy(memory, file + 1, n - 1);
    return (int)n - 1;
}

/* Memory offset of byte address 0: user data start at page 4 on ISO 14443 tags. */
static int address_offset(int type)
{
    return (type == 0xD6 || type == 0xD8) ? 0 : USER_PAGE_OFFSET;
}

/* Copies count bytes from start (a byte address, or a memory offset) into Data behind a count byte. */
static unsigned char read_memory(int start, int is_address, int count, unsigned char *Data)
{
    unsigned char memory[MAX_MEMORY];
    int type, size = read_tag(&type, memory);

    if (size < 0)
        return STATUS_NO_ANSWER;
    if (is_address)
        start += address_offset(type);
    if (start < 0 || count < 0 || start + count > size)
        return STATUS_ADDRESS;
    Data[0] = (unsigned char)count;
    memcpy(Data + 1, memory + start, count);
    return STATUS_OK;
}

int c_get_system_mask(void) { return system_mask; }
unsigned char c_set_system_mask(int newmask) { system_mask = newmask; return STATUS_OK; }
int c_get_timeout(void) { return timeout_ms; }
unsigned char c_set_timeout(int newtimeout) { timeout_ms = newtimeout; return STATUS_OK; }
unsigned char c_set_interface_type(int frequency) { return STATUS_OK; }
unsigned char c_set_port_type(unsigned char PortType, const char *PortName) { return STATUS_OK; }
unsigned char c_set_protocol_type(int protocol) { return STATUS_OK; }

unsigned char c_get_driver_version(int *ver_main, int *ver_sub)
{
    *ver_main = 0x10;
    *ver_sub = 0x51;
    return STATUS_OK;
}

unsigned char c_initialize(void) { port_open = 1; return STATUS_OK; }
unsigned char c_terminate(void) { port_open = 0; return STATUS_OK; }
uintptr_t c_get_handle(void) { return port_open ? 1 : 0; }
uintptr_t c_get_port_state(uintptr_t ActualPort) { return c_get_handle(); }

unsigned char c_read_reader_id(int *reader_id, unsigned char *Data)
{
    const char *id = getenv("NFC_READER_ID");

    if (!port_open)
        return STATUS_PORT;
    if (id == NULL)
        return STATUS_NO_ANSWER;
    *reader_id = atoi(id);
    return STATUS_OK;
}

unsigned char c_identify(unsigned char *Data)
{
    unsigned char memory[MAX_MEMORY];
    int type;

    if (read_tag(&type, memory) < 0)
        return STATUS_NO_ANSWER;
    Data[0] = sizeof(uid);
    memcpy(Data + 1, uid, sizeof(uid));
    return STATUS_OK;
}

unsigned char c_get_transponder_parameters(int *tagtype, int *pmaxlength, int *tagsystem,
                                           int *pxtraparam, unsigned char *Data)
{
    unsigned char memory[MAX_MEMORY];
    int type, size = read_tag(&type, memory);

    if (size < 0)
        return STATUS_NO_ANSWER;
    *tagtype = type;
    *pmaxlength = size;
    *tagsystem = 0;
    *pxtraparam = 0;
    return STATUS_OK;
}

unsigned char c_readbytes(unsigned char *Identifier, int from, int length, unsigned char *Data)
{
    return read_memory(from, 1, length, Data);
}

unsigned char mifare_ul_c_read_block_16(uintptr_t handle, int BlockAddress, unsigned char param,
                                        unsigned char *ByteArray)
{
    if (handle == 0)
        return STATUS_PORT;
    return read_memory(BlockAddress * 4, 0, 16, ByteArray);
}

unsigned char c_writebytes(unsigned char *Identifier, int from, int length, unsigned char *Data,
                           int locked)
{
    unsigned char memory[MAX_MEMORY];
    int type, size = read_tag(&type, memory);
    FILE *f;

    if (size < 0)
        return STATUS_NO_ANSWER;
    from += address_offset(type);
    if (from < 0 || length < 0 || from + length > size)
        return STATUS_ADDRESS;
    if ((f = fopen(getenv("NFC_TAG_FILE"), "r+b")) == NULL)
        return STATUS_NO_ANSWER;
    fseek(f, 1 + from, SEEK_SET);
    fwrite(Data, 1, length, f);
    fclose(f);
    return STATUS_OK;
}
