/*
 * Stand-in for the device's RFID reader library RFIDAPI32.dll, built with gcc into
 * libRFIDAPI32.so. It keeps the reader's state in memory: the handles it handed out, the tags in
 * front of the reader with their MiFare blocks, the power state and the tag mask (both kept
 * across closing and opening), and the trigger callback. Every call on a handle that it did not
 * hand out fails and writes nothing. RFIDSTUB_SetField and RFIDSTUB_Trigger are the stand-in's
 * own exports, for tests and the example, not the device's: they play the tags and the trigger.
 */
#include <stdint.h>
#include <string.h>

/* Result codes, numbered as TORVOTEC.RFID.RFIDResults; 0 is success. */
#define RFID_OK 0
#define RFID_CMD_NOTAG 10
#define RFID_COMMAND_TIMEOUT 0x12
#define RFID_INVALID_HANDLE 0x15
#define RFID_PARAM_ERROR 0x18
#define RFID_PORT_OPEN_ERROR 0x1a

#define MAX_HANDLES 256
#define MAX_TAGS 16
#define UID_LENGTH 16
#define BLOCK_COUNT 64
#define BLOCK_LENGTH 16
#define KEY_LENGTH 6

/* The tag record that RFID_GetTagID fills, laid out as Actions.TYPE_TAG. */
typedef struct {
    uint8_t status, antennaNum, dataLength, tagID[UID_LENGTH];
    uint16_t lastSeen[8];
    uint8_t readCount;
    uint32_t dwType, dwFormat, dwOperationStatus;
    uint16_t wStatusDetail, wReserved1;
    uint32_t dwReserved4, dwReserved;
} TYPE_TAG;

/* The tag mask record, laid out as RFIDParams.TAG_MASK. */
typedef struct {
    uint8_t cBitLen, cBitStartOffset, cTagMask[16], dwReserved[20];
} TAG_MASK;

typedef struct {
    uint8_t uid[UID_LENGTH], uid_length;
    uint8_t blocks[BLOCK_COUNT][BLOCK_LENGTH];
} TAG;

typedef int (*trigger_callback)(int lParam);

/* Keys A and B of every tag. */
static const uint8_t tag_key[KEY_LENGTH] = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

static uint8_t handle_open[MAX_HANDLES];
static int handles_given;
static TAG field[MAX_TAGS];
static int field_count, next_tag;
static int authenticated_block = -1;
static int power_state;
static TAG_MASK tag_mask;
static trigger_callback trigger;
static int trigger_owner;

static int is_open(int hReader)
{
    return hReader > 0 && hReader < MAX_HANDLES && handle_open[hReader];
}

int RFID_Open(int *phReader)
{
    if (handles_given + 1 >= MAX_HANDLES)
        return RFID_PORT_OPEN_ERROR;
    *phReader = ++handles_given;
    handle_open[*phReader] = 1;
    return RFID_OK;
}

/* Opens the reader on port 1, keeping a handle that RFID_Open already handed out. */
int RFID_OpenReader(int *phReader, int port)
{
    if (port != 1)
        return RFID_PORT_OPEN_ERROR;
    return is_open(*phReader) ? RFID_OK : RFID_Open(phReader);
}

int RFID_Close(int *phReader)
{
    if (!is_open(*phReader))
        return RFID_INVALID_HANDLE;
    handle_open[*phReader] = 0;
    if (trigger_owner == *phReader)
        trigger = 0;
    return RFID_OK;
}

int RFID_CloseReader(int *phReader)
{
    return RFID_Close(phReader);
}

int RFID_EnableTriggerCallback(int *phTrigger, int hReader, int bFlag, trigger_callback callback, int dwTriggerMask)
{
    (void)dwTriggerMask;
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    trigger = bFlag ? callback : 0;
    trigger_owner = hReader;
    *phTrigger = hReader;
    return RFID_OK;
}

/* The next tag in the field, in turn; with an empty field dataLength is 0. */
int RFID_GetTagID(int hReader, TYPE_TAG *pTag)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    memset(pTag, 0, sizeof *pTag);
    if (field_count == 0)
        return RFID_CMD_NOTAG;
    TAG *tag = &field[next_tag];
    next_tag = (next_tag + 1) % field_count;
    memcpy(pTag->tagID, tag->uid, tag->uid_length);
    pTag->dataLength = tag->uid_length;
    pTag->status = 3; /* TagStatus.RFID_GETTAG_OK */
    pTag->readCount = 1;
    return RFID_OK;
}

/* Checks the key against the first tag in the field and hands back its UID (16 bytes). */
int RFID_MiFare_Authentication(int hReader, int authMode, const uint8_t *pKey, uint8_t *pUID, uint8_t blockAddress)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    authenticated_block = -1;
    if (field_count == 0)
        return RFID_CMD_NOTAG;
    if ((authMode != 0 && authMode != 1) || blockAddress >= BLOCK_COUNT)
        return RFID_PARAM_ERROR;
    if (memcmp(pKey, tag_key, KEY_LENGTH) != 0)
        return RFID_COMMAND_TIMEOUT;
    memset(pUID, 0, UID_LENGTH);
    memcpy(pUID, field[0].uid, field[0].uid_length);
    authenticated_block = blockAddress;
    return RFID_OK;
}

static int check_block(int hReader, uint8_t blockAddress, uint8_t byteCount)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    if (field_count == 0 || blockAddress != authenticated_block || byteCount > BLOCK_LENGTH)
        return RFID_PARAM_ERROR;
    return RFID_OK;
}

int RFID_MiFare_Read(int hReader, uint8_t blockAddress, uint8_t *pData, uint8_t byteCount)
{
    int result = check_block(hReader, blockAddress, byteCount);
    if (result == RFID_OK)
        memcpy(pData, field[0].blocks[blockAddress], byteCount);
    return result;
}

int RFID_MiFare_Write(int hReader, uint8_t blockAddress, const uint8_t *pData, uint8_t byteCount)
{
    int result = check_block(hReader, blockAddress, byteCount);
    if (result == RFID_OK)
        memcpy(field[0].blocks[blockAddress], pData, byteCount);
    return result;
}

int RFID_SetPowerState(int hReader, int bPowerState)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    power_state = bPowerState != 0;
    return RFID_OK;
}

/* The managed side passes a pointer to a one-byte bool. */
int RFID_GetPowerState(int hReader, uint8_t *pbPowerState)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    *pbPowerState = (uint8_t)power_state;
    return RFID_OK;
}

int RFID_SetTagMask(int hReader, const TAG_MASK *pTagMask)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    tag_mask = *pTagMask;
    return RFID_OK;
}

int RFID_GetTagMask(int hReader, TAG_MASK *pTagMask)
{
    if (!is_open(hReader))
        return RFID_INVALID_HANDLE;
    *pTagMask = tag_mask;
    return RFID_OK;
}

/* The stand-in's own export: puts count tags in front of the reader, their UIDs one after the
 * other in uids and their lengths (1 to 16) in lengths; each tag's blocks start at zero. */
int RFIDSTUB_SetField(const uint8_t *uids, const uint8_t *lengths, int count)
{
    int i;
    if (count < 0 || count > MAX_TAGS)
        return RFID_PARAM_ERROR;
    for (i = 0; i < count; i++)
        if (lengths[i] == 0 || lengths[i] > UID_LENGTH)
            return RFID_PARAM_ERROR;
    memset(field, 0, sizeof field);
    for (i = 0; i < count; i++) {
        memcpy(field[i].uid, uids, lengths[i]);
        field[i].uid_length = lengths[i];
        uids += lengths[i];
    }
    field_count = count;
    next_tag = 0;
    authenticated_block = -1;
    return RFID_OK;
}

/* The stand-in's own export: presses (1) or releases (0) the trigger by calling the callback that
 * RFID_EnableTriggerCallback keeps. */
int RFIDSTUB_Trigger(int pressed)
{
    if (!trigger)
        return RFID_INVALID_HANDLE;
    return trigger(pressed);
}
