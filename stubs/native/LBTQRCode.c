/*
 * Stand-in for LBTQRCode.dll, the QR code library that ValvaLio (Caller.cs) calls: buildEnv and
 * scan. Built with gcc into libLBTQRCode.so (linked with -lzbar). Decoding is handed on to Debian's
 * zbar. scan writes, for each code found, "<Result><Text>text</Text><Position>x,y;x,y;...</Position>
 * </Result>" as UTF-8 into the caller's buffer, the position being the code's corners in pixels.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <zbar.h>

static zbar_image_scanner_t *qr_scanner;
static pthread_mutex_t qr_lock = PTHREAD_MUTEX_INITIALIZER;

static void build_env_locked(void)
{
    if (qr_scanner != NULL) zbar_image_scanner_destroy(qr_scanner);
    qr_scanner = zbar_image_scanner_create();
    zbar_image_scanner_set_config(qr_scanner, ZBAR_NONE, ZBAR_CFG_ENABLE, 0);
    zbar_image_scanner_set_config(qr_scanner, ZBAR_QRCODE, ZBAR_CFG_ENABLE, 1);
}

/* Sets up the QR decoder; scan sets it up itself when this was not called. */
void buildEnv(void)
{
    pthread_mutex_lock(&qr_lock);
    build_env_locked();
    pthread_mutex_unlock(&qr_lock);
}

/* Appends text to buff (len bytes, kept NUL-terminated); returns 0 when it did not fit. */
static int append(char *buff, int len, int *used, const char *text, size_t n)
{
    if (*used + (long)n >= len) return 0;
    memcpy(buff + *used, text, n);
    *used += (int)n;
    buff[*used] = 0;
    return 1;
}

/* Returns true when at least one QR code was decoded and its result fitted in the buffer. */
_Bool scan(const unsigned char *gray, int width, int stride, int height, char *buff, int len)
{
    int used = 0, found = 0;
    if (buff == NULL || len <= 0) return 0;
    memset(buff, 0, len);
    unsigned char *packed = malloc((size_t)width * height);
    if (packed == NULL) return 0;
    for (int y = 0; y < height; y++)
        memcpy(packed + (size_t)y * width, gray + (size_t)y * stride, width);

    pthread_mutex_lock(&qr_lock);
    if (qr_scanner == NULL) build_env_locked();
    zbar_image_t *img = zbar_image_create();
    zbar_image_set_format(img, zbar_fourcc('Y', '8', '0', '0'));
    zbar_image_set_size(img, width, height);
    zbar_image_set_data(img, packed, (unsigned long)width * height, NULL);
    if (zbar_scan_image(qr_scanner, img) > 0)
    {
        for (const zbar_symbol_t *sym = zbar_image_first_symbol(img); sym; sym = zbar_symbol_next(sym))
        {
            int start = used, ok;
            char point[32];
            ok = append(buff, len, &used, "<Result><Text>", 14)
                && append(buff, len, &used, zbar_symbol_get_data(sym), zbar_symbol_get_data_length(sym))
                && append(buff, len, &used, "</Text><Position>", 17);
            unsigned n = zbar_symbol_get_loc_size(sym);
            for (unsigned i = 0; ok && i < n; i++)
            {
                int k = snprintf(point, sizeof point, "%s%d,%d", i ? ";" : "",
                                 zbar_symbol_get_loc_x(sym, i), zbar_symbol_get_loc_y(sym, i));
                ok = append(buff, len, &used, point, k);
            }
            ok = ok && append(buff, len, &used, "</Position></Result>", 20);
            if (!ok)
            {
                /* A result that does not fit is left out whole. */
                memset(buff + start, 0, len - start);
                used = start;
                break;
            }
            found++;
        }
    }
    zbar_image_destroy(img);
    pthread_mutex_unlock(&qr_lock);
    free(packed);
    return found > 0;
}
