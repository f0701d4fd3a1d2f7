/*
 * Stand-in for the device's barcode scanner libraries, scnapi32.dll and scnapi32_extend.dll.
 * Built twice with gcc: as libscnapi32.so (open, decoder parameters) and, with -DSCNAPI32_EXTEND,
 * as libscnapi32_extend.so (OCR setup), which links to libscnapi32.so to check its handles.
 * The scanner's state is kept in memory: per decoder the lengths and the eight slots last set,
 * and the OCR setup last given. A handle that SCAN_Open did not hand out is refused.
 */
#include <stdint.h>

#define SCAN_SUCCESS 0
#define SCAN_ERR_HANDLE 1
#define SCAN_ERR_DECODER 2

int SCAN_StubIsOpen(int hScanner);

#ifndef SCNAPI32_EXTEND

/* The members of TORVOTEC.Barcode.DecoderTypes, numbered from 0. */
#define DECODER_COUNT 26

/* One decoder's parameters: the lengths, then the eight decoder-specific slots. */
typedef struct {
    int32_t dwMaxLength;
    int32_t dwMinLength;
    uint32_t dwUntyped[8];
} DECODER_PARAMS;

static int handles_given;
static DECODER_PARAMS decoders[DECODER_COUNT];

/* Shared with libscnapi32_extend.so: whether SCAN_Open handed out hScanner. */
int SCAN_StubIsOpen(int hScanner)
{
    return hScanner >= 1 && hScanner <= handles_given;
}

int SCAN_Open(int *phScanner)
{
    *phScanner = ++handles_given;
    return SCAN_SUCCESS;
}

static int check_call(int hScanner, int decoder)
{
    if (!SCAN_StubIsOpen(hScanner))
        return SCAN_ERR_HANDLE;
    if (decoder < 0 || decoder >= DECODER_COUNT)
        return SCAN_ERR_DECODER;
    return SCAN_SUCCESS;
}

int SCAN_GetDecoderParams(int hScanner, int decoder, DECODER_PARAMS *pParams)
{
    int result = check_call(hScanner, decoder);
    if (result == SCAN_SUCCESS)
        *pParams = decoders[decoder];
    return result;
}

int SCAN_SetDecoderParams(int hScanner, int decoder, const DECODER_PARAMS *pParams)
{
    int result = check_call(hScanner, decoder);
    if (result == SCAN_SUCCESS)
        decoders[decoder] = *pParams;
    return result;
}

#else

/* The OCR texts are UTF-16 strings ending in 0; longer ones are cut to fit. */
#define OCR_TEXT_LENGTH 64

static int ocr_font, ocr_direction;
static uint16_t ocr_template[OCR_TEXT_LENGTH], ocr_group_g[OCR_TEXT_LENGTH];
static uint16_t ocr_group_h[OCR_TEXT_LENGTH], ocr_check_char[OCR_TEXT_LENGTH];

static void copy_text(uint16_t *to, const uint16_t *from)
{
    int i;
    for (i = 0; i < OCR_TEXT_LENGTH - 1 && from[i] != 0; i++)
        to[i] = from[i];
    to[i] = 0;
}

int SCAN_SetupOCR(int hScanner, int nFont, const uint16_t *tcTemplate, const uint16_t *tcGroupG,
                  const uint16_t *tcGroupH, const uint16_t *tcCheckChar, int nDirection)
{
    if (!SCAN_StubIsOpen(hScanner))
        return SCAN_ERR_HANDLE;
    ocr_font = nFont;
    ocr_direction = nDirection;
    copy_text(ocr_template, tcTemplate);
    copy_text(ocr_group_g, tcGroupG);
    copy_text(ocr_group_h, tcGroupH);
    copy_text(ocr_check_char, tcCheckChar);
    return SCAN_SUCCESS;
}

int SCAN_GetSetupOCR(int hScanner, int *pnFont, uint16_t *ptcTemplate, uint16_t *ptcGroupG,
                     uint16_t *ptcGroupH, uint16_t *ptcCheckChar, int *pnDirection)
{
    if (!SCAN_StubIsOpen(hScanner))
        return SCAN_ERR_HANDLE;
    *pnFont = ocr_font;
    *pnDirection = ocr_direction;
    copy_text(ptcTemplate, ocr_template);
    copy_text(ptcGroupG, ocr_group_g);
    copy_text(ptcGroupH, ocr_group_h);
    copy_text(ptcCheckChar, ocr_check_char);
    return SCAN_SUCCESS;
}

#endif
