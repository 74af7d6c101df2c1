/*
 * Stand-in for BarCode.dll, the barcode library that BarCodeCaller (BarCodeArithm.cs) calls:
 * scan, scanDPM, ScaleGray, GrayAligned2Gray and Gray2GrayAligned. Built with gcc into libBarCode.so
 * (linked with -lzbar -ldmtx). Decoding is handed on to Debian's zbar (1D codes, QR) and libdmtx
 * (Data Matrix, which DPM marks use).
 * Result text: the decoded texts, one per line. Format: null for any, else symbology names separated
 * by ',', ';', '|' or spaces, compared without case and punctuation (e.g. "Code128", "QR-Code",
 * "EAN13", "DataMatrix").
 */
#include <ctype.h>
#include <stdlib.h>
#include <string.h>
#include <zbar.h>
#include <dmtx.h>

/* GDI+ pads each 8-bit row to a multiple of 4 bytes. */
static int aligned_stride(int width)
{
    return (width + 3) & ~3;
}

void GrayAligned2Gray(const unsigned char *aligned, unsigned char *gray, int width, int height)
{
    int stride = aligned_stride(width);
    for (int y = 0; y < height; y++)
        memcpy(gray + (size_t)y * width, aligned + (size_t)y * stride, width);
}

void Gray2GrayAligned(const unsigned char *gray, unsigned char *aligned, int width, int height)
{
    int stride = aligned_stride(width);
    for (int y = 0; y < height; y++)
    {
        memcpy(aligned + (size_t)y * stride, gray + (size_t)y * width, width);
        memset(aligned + (size_t)y * stride + width, 0, stride - width);
    }
}

/* Bilinear resampling, pixel centres mapped onto each other. */
void ScaleGray(const unsigned char *src, int ws, int ss, int hs, unsigned char *dst, int wd, int sd, int hd)
{
    for (int y = 0; y < hd; y++)
    {
        float fy = (y + 0.5f) * hs / hd - 0.5f;
        if (fy < 0) fy = 0;
        int y0 = (int)fy, y1 = y0 + 1 < hs ? y0 + 1 : y0;
        float ay = fy - y0;
        for (int x = 0; x < wd; x++)
        {
            float fx = (x + 0.5f) * ws / wd - 0.5f;
            if (fx < 0) fx = 0;
            int x0 = (int)fx, x1 = x0 + 1 < ws ? x0 + 1 : x0;
            float ax = fx - x0;
            float top = src[y0 * ss + x0] * (1 - ax) + src[y0 * ss + x1] * ax;
            float btm = src[y1 * ss + x0] * (1 - ax) + src[y1 * ss + x1] * ax;
            dst[y * sd + x] = (unsigned char)(top * (1 - ay) + btm * ay + 0.5f);
        }
    }
}

/* Appends one result line to the caller's buffer, cut to fit; returns 1 when it was written. */
static int append_result(char *buff, int len, int *used, const char *text, int textLen)
{
    if (*used > 0 && *used < len - 1) buff[(*used)++] = '\n';
    int room = len - 1 - *used;
    if (room <= 0) return 0;
    if (textLen > room) textLen = room;
    memcpy(buff + *used, text, textLen);
    *used += textLen;
    buff[*used] = 0;
    return 1;
}

/* Upper-case letters and digits only, so "Code-128" and "CODE128" compare equal. */
static void normalise(const char *s, int n, char *out, int outLen)
{
    int k = 0;
    for (int i = 0; i < n && s[i] && k < outLen - 1; i++)
        if (isalnum((unsigned char)s[i])) out[k++] = (char)toupper((unsigned char)s[i]);
    out[k] = 0;
}

static int format_allows(const char *format, const char *name)
{
    if (format == NULL || *format == 0) return 1;
    char want[32], item[32];
    normalise(name, (int)strlen(name), want, sizeof want);
    const char *p = format;
    while (*p)
    {
        size_t n = strcspn(p, ",;| ");
        normalise(p, (int)n, item, sizeof item);
        if (item[0] && strcmp(item, want) == 0) return 1;
        p += n;
        if (*p) p++;
    }
    return 0;
}

/* Data Matrix search with libdmtx on a packed image; found codes are appended. */
static int scan_dmtx(unsigned char *gray, int width, int height, int single, long timeoutMs,
                     char *buff, int len, int *used)
{
    int found = 0;
    DmtxImage *img = dmtxImageCreate(gray, width, height, DmtxPack8bppK);
    if (img == NULL) return 0;
    DmtxDecode *dec = dmtxDecodeCreate(img, 1);
    if (dec != NULL)
    {
        DmtxTime timeout = dmtxTimeAdd(dmtxTimeNow(), timeoutMs);
        DmtxRegion *reg;
        while ((reg = dmtxRegionFindNext(dec, &timeout)) != NULL)
        {
            DmtxMessage *msg = dmtxDecodeMatrixRegion(dec, reg, DmtxUndefined);
            if (msg != NULL)
            {
                found += append_result(buff, len, used, (const char *)msg->output, msg->outputIdx);
                dmtxMessageDestroy(&msg);
            }
            dmtxRegionDestroy(&reg);
            if (single && found) break;
        }
        dmtxDecodeDestroy(&dec);
    }
    dmtxImageDestroy(&img);
    return found;
}

/* zbar pass over a packed image; codes whose symbology the format allows are appended. */
static int scan_zbar(unsigned char *packed, int width, int height, int multi, const char *format,
                     char *buff, int len, int *used)
{
    int found = 0;
    zbar_image_scanner_t *scanner = zbar_image_scanner_create();
    zbar_image_scanner_set_config(scanner, ZBAR_NONE, ZBAR_CFG_ENABLE, 1);
    zbar_image_t *img = zbar_image_create();
    zbar_image_set_format(img, zbar_fourcc('Y', '8', '0', '0'));
    zbar_image_set_size(img, width, height);
    zbar_image_set_data(img, packed, (unsigned long)width * height, NULL);
    if (zbar_scan_image(scanner, img) > 0)
    {
        for (const zbar_symbol_t *sym = zbar_image_first_symbol(img); sym; sym = zbar_symbol_next(sym))
        {
            if (!format_allows(format, zbar_get_symbol_name(zbar_symbol_get_type(sym)))) continue;
            found += append_result(buff, len, used, zbar_symbol_get_data(sym), (int)zbar_symbol_get_data_length(sym));
            if (!multi && found) break;
        }
    }
    zbar_image_destroy(img);
    zbar_image_scanner_destroy(scanner);
    return found;
}

/* Returns true when at least one code was decoded. */
_Bool scan(const unsigned char *gray, int width, int stride, int height, _Bool multiCode, _Bool tryHard,
           const char *format, char *buff, int len)
{
    int used = 0, found = 0;
    if (buff == NULL || len <= 0) return 0;
    buff[0] = 0;
    unsigned char *packed = malloc((size_t)width * height);
    if (packed == NULL) return 0;
    for (int y = 0; y < height; y++)
        memcpy(packed + (size_t)y * width, gray + (size_t)y * stride, width);
    found = scan_zbar(packed, width, height, multiCode, format, buff, len, &used);
    if (!found && tryHard)
    {
        /* Trying harder: light codes on a dark ground. */
        for (size_t i = 0; i < (size_t)width * height; i++) packed[i] = 255 - packed[i];
        found = scan_zbar(packed, width, height, multiCode, format, buff, len, &used);
        for (size_t i = 0; i < (size_t)width * height; i++) packed[i] = 255 - packed[i];
    }
    if ((multiCode || !found) && format_allows(format, "DataMatrix"))
        found += scan_dmtx(packed, width, height, !multiCode, tryHard ? 3000 : 500, buff, len, &used);
    free(packed);
    return found > 0;
}

/* Direct part marks: Data Matrix on a packed image; fast gives the search less time. */
void scanDPM(unsigned char *gray, int width, int height, _Bool fast, _Bool single, char *buff, int len)
{
    int used = 0;
    if (buff == NULL || len <= 0) return;
    buff[0] = 0;
    scan_dmtx(gray, width, height, single, fast ? 500 : 5000, buff, len, &used);
}
