/*
 * Stand-in for StitchArithm.dll, the vendor's stitching library (calibration from a target image,
 * pixel/physical mapping, mosaic paste, flips, crops, brightness grid) that StitchCaller's
 * StitchArithm.cs and PreprocessForStitchPerfect.cs call. Built with gcc into libStitchArithm.so.
 *
 * Calibration string (this stand-in's own plain text):
 *     CALIB 1
 *     size <width> <height>
 *     pix2phy <a> <b> <c> <d> <e> <f>
 * maps frame pixel (x, y) to physical (X, Y) = (a x + b y + c, d x + e y + f); physical Y points up.
 * getCalibrationString fits it to a target of dark dots on a light background spaced IntevalMM apart
 * (1 unit when 0), with the dot nearest the image centre as the physical origin.
 * A global canvas pixel (gx, gy) has its centre at X = StartX + (gx + 0.5) * PhyPerPix and
 * Y = StartY - (gy + 0.5) * PhyPerPix (LeftTopBase: start is the top-left corner) or
 * Y = StartY + (height - gy - 0.5) * PhyPerPix (start is the bottom-left corner).
 */
#include <math.h>
#include <pthread.h>
#include <stdbool.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned char u8;
typedef unsigned short u16;
typedef struct { int w, h; double a, b, c, d, e, f; } Calib;

static __thread char g_err[256];
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
/* stitch state: coverage weight of each pixel of the canvas being stitched, for the fade blend */
static float *g_weight;
static const void *g_canvas;
static int g_cw, g_ch;

static bool fail(const char *msg)
{
    snprintf(g_err, sizeof g_err, "%s", msg);
    return false;
}

const char *getLastError(void)
{
    return g_err;
}

static bool parse(const char *str, Calib *k)
{
    if (!str || sscanf(str, " CALIB 1 size %d %d pix2phy %lf %lf %lf %lf %lf %lf", &k->w, &k->h,
                       &k->a, &k->b, &k->c, &k->d, &k->e, &k->f) != 8)
        return fail("标定字符串格式错误");
    if (fabs(k->a * k->e - k->b * k->d) < 1e-15)
        return fail("标定字符串不可逆");
    return true;
}

static void toPhy(const Calib *k, double *x, double *y)
{
    double X = k->a * *x + k->b * *y + k->c, Y = k->d * *x + k->e * *y + k->f;
    *x = X;
    *y = Y;
}

static void toPix(const Calib *k, double *x, double *y)
{
    double det = k->a * k->e - k->b * k->d, X = *x - k->c, Y = *y - k->f;
    *x = (k->e * X - k->b * Y) / det;
    *y = (-k->d * X + k->a * Y) / det;
}

static double rd(const void *g, int s, int x, int y, int bits)
{
    const u8 *row = (const u8 *)g + (size_t)y * s;
    return bits == 16 ? ((const u16 *)row)[x] : row[x];
}

static void wr(void *g, int s, int x, int y, int bits, double v)
{
    u8 *row = (u8 *)g + (size_t)y * s;
    double max = bits == 16 ? 65535 : 255;
    v = v < 0 ? 0 : v > max ? max : v + 0.5;
    if (bits == 16) ((u16 *)row)[x] = (u16)v; else row[x] = (u8)v;
}

/* bilinear sample; -1 outside the image */
static double sample(const void *g, int w, int s, int h, double x, double y, int bits)
{
    if (x < -0.5 || y < -0.5 || x > w - 0.5 || y > h - 0.5)
        return -1;
    x = x < 0 ? 0 : (x > w - 1 ? w - 1 : x);
    y = y < 0 ? 0 : (y > h - 1 ? h - 1 : y);
    int x0 = (int)x, y0 = (int)y, x1 = x0 + 1 < w ? x0 + 1 : x0, y1 = y0 + 1 < h ? y0 + 1 : y0;
    double fx = x - x0, fy = y - y0;
    return (rd(g, s, x0, y0, bits) * (1 - fx) + rd(g, s, x1, y0, bits) * fx) * (1 - fy)
         + (rd(g, s, x0, y1, bits) * (1 - fx) + rd(g, s, x1, y1, bits) * fx) * fy;
}

/* ---- calibration ---- */

bool getCalibrationString(const u8 *g, int w, int s, int h, char *buf, int len, int intervalMM)
{
    int hist[256] = { 0 }, thr = 127, nd = 0;
    double all = 0, sumB = 0, wB = 0, best = -1, total = (double)w * h;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            hist[g[(size_t)y * s + x]]++;
    for (int i = 0; i < 256; i++)
        all += (double)i * hist[i];
    for (int i = 0; i < 256 && wB < total; i++)
    {
        wB += hist[i];
        sumB += (double)i * hist[i];
        if (wB == 0 || wB == total) continue;
        double d = sumB / wB - (all - sumB) / (total - wB), v = wB * (total - wB) * d * d;
        if (v > best) { best = v; thr = i; }
    }
    /* dots: dark 8-connected regions of 4+ pixels not touching the image edge; their centroids */
    int *lab = calloc((size_t)w * h, sizeof(int)), *q = malloc(sizeof(int) * w * h);
    double *dots = malloc(sizeof(double) * 2 * (w * h / 4 + 1));
    for (int i = 0; i < w * h; i++)
    {
        if (lab[i] || g[(size_t)(i / w) * s + i % w] > thr)
            continue;
        int head = 0, tail = 0, edge = 0;
        double sx = 0, sy = 0;
        q[tail++] = i;
        lab[i] = 1;
        while (head < tail)
        {
            int p = q[head++], x = p % w, y = p / w;
            sx += x; sy += y;
            edge |= x == 0 || y == 0 || x == w - 1 || y == h - 1;
            for (int dy = -1; dy <= 1; dy++)
                for (int dx = -1; dx <= 1; dx++)
                {
                    int X = x + dx, Y = y + dy, k = Y * w + X;
                    if (X >= 0 && Y >= 0 && X < w && Y < h && !lab[k] && g[(size_t)Y * s + X] <= thr)
                    {
                        lab[k] = 1;
                        q[tail++] = k;
                    }
                }
        }
        if (!edge && tail >= 4)
        {
            dots[nd * 2] = sx / tail;
            dots[nd * 2 + 1] = sy / tail;
            nd++;
        }
    }
    free(lab);
    free(q);
    bool ok = false;
    if (nd < 4)
    {
        fail("未找到足够的标定点");
        goto done;
    }
    /* pitch: median nearest-neighbour distance; lattice vectors from the dot nearest the centre */
    double *nn = malloc(sizeof(double) * nd), p, ux = 0, uy = 0, vx = 0, vy = 0, bu = -1, bv = -1;
    int c0 = 0;
    for (int i = 0; i < nd; i++)
    {
        nn[i] = 1e300;
        for (int j = 0; j < nd; j++)
            if (j != i && hypot(dots[j * 2] - dots[i * 2], dots[j * 2 + 1] - dots[i * 2 + 1]) < nn[i])
                nn[i] = hypot(dots[j * 2] - dots[i * 2], dots[j * 2 + 1] - dots[i * 2 + 1]);
        if (hypot(dots[i * 2] - w / 2.0, dots[i * 2 + 1] - h / 2.0) < hypot(dots[c0 * 2] - w / 2.0, dots[c0 * 2 + 1] - h / 2.0))
            c0 = i;
    }
    for (int i = 1; i < nd; i++)
        for (int j = i; j > 0 && nn[j - 1] > nn[j]; j--) { double t = nn[j]; nn[j] = nn[j - 1]; nn[j - 1] = t; }
    p = nn[nd / 2];
    free(nn);
    for (int j = 0; j < nd; j++)
    {
        double dx = dots[j * 2] - dots[c0 * 2], dy = dots[j * 2 + 1] - dots[c0 * 2 + 1], r = hypot(dx, dy);
        if (r < 0.5 * p || r > 1.5 * p)
            continue;
        if (fabs(dx) / r > bu) { bu = fabs(dx) / r; ux = dx < 0 ? -dx : dx; uy = dx < 0 ? -dy : dy; }
        if (fabs(dy) / r > bv) { bv = fabs(dy) / r; vx = dy < 0 ? -dx : dx; vy = dy < 0 ? -dy : dy; }
    }
    double det = ux * vy - uy * vx, I = intervalMM > 0 ? intervalMM : 1;
    if (bu < 0 || bv < 0 || fabs(det) < 0.5 * p * p)
    {
        fail("标定点不成网格");
        goto done;
    }
    /* least squares over the dots that sit on lattice nodes: (x, y, 1) -> (i I, -j I) */
    double M[3][3] = { { 0 } }, RX[3] = { 0 }, RY[3] = { 0 };
    int used = 0;
    for (int k = 0; k < nd; k++)
    {
        double x = dots[k * 2], y = dots[k * 2 + 1], dx = x - dots[c0 * 2], dy = y - dots[c0 * 2 + 1];
        double fi = (dx * vy - dy * vx) / det, fj = (ux * dy - uy * dx) / det, i = round(fi), j = round(fj);
        if (hypot(dx - i * ux - j * vx, dy - i * uy - j * vy) > 0.3 * p)
            continue;
        double r[3] = { x, y, 1 };
        for (int a = 0; a < 3; a++)
        {
            for (int b = 0; b < 3; b++)
                M[a][b] += r[a] * r[b];
            RX[a] += r[a] * i * I;
            RY[a] += r[a] * -j * I;
        }
        used++;
    }
    double D = M[0][0] * (M[1][1] * M[2][2] - M[1][2] * M[2][1]) - M[0][1] * (M[1][0] * M[2][2] - M[1][2] * M[2][0])
             + M[0][2] * (M[1][0] * M[2][1] - M[1][1] * M[2][0]);
    if (used < 4 || fabs(D) < 1e-9)
    {
        fail("标定点不成网格");
        goto done;
    }
    double cx[3], cy[3];
    for (int col = 0; col < 3; col++)
    {
        double A[3][3];
        memcpy(A, M, sizeof A);
        for (int r = 0; r < 3; r++) A[r][col] = RX[r];
        cx[col] = (A[0][0] * (A[1][1] * A[2][2] - A[1][2] * A[2][1]) - A[0][1] * (A[1][0] * A[2][2] - A[1][2] * A[2][0])
                 + A[0][2] * (A[1][0] * A[2][1] - A[1][1] * A[2][0])) / D;
        for (int r = 0; r < 3; r++) A[r][col] = RY[r];
        cy[col] = (A[0][0] * (A[1][1] * A[2][2] - A[1][2] * A[2][1]) - A[0][1] * (A[1][0] * A[2][2] - A[1][2] * A[2][0])
                 + A[0][2] * (A[1][0] * A[2][1] - A[1][1] * A[2][0])) / D;
    }
    if (snprintf(buf, len, "CALIB 1\nsize %d %d\npix2phy %.12g %.12g %.12g %.12g %.12g %.12g\n",
                 w, h, cx[0], cx[1], cx[2], cy[0], cy[1], cy[2]) >= len)
        fail("缓冲区太小");
    else
        ok = true;
done:
    free(dots);
    return ok;
}

bool Pix2Physical(const char *cs, double *x, double *y)
{
    Calib k;
    if (!parse(cs, &k)) return false;
    toPhy(&k, x, y);
    return true;
}

bool Physical2Pix(const char *cs, double *x, double *y)
{
    Calib k;
    if (!parse(cs, &k)) return false;
    toPix(&k, x, y);
    return true;
}

/* frame pixel -> pixel of a canvas whose top-left corner is the physical origin */
bool Pix2GlobalPixSpace(const char *cs, double phyPerPix, double *x, double *y)
{
    Calib k;
    if (!parse(cs, &k)) return false;
    if (phyPerPix <= 0) return fail("分辨率必须大于0");
    toPhy(&k, x, y);
    *x = *x / phyPerPix - 0.5;
    *y = -*y / phyPerPix - 0.5;
    return true;
}

double getResolution(const char *cs)
{
    Calib k;
    return parse(cs, &k) ? sqrt(fabs(k.a * k.e - k.b * k.d)) : -1;
}

/* physical bounds of the frame's outer pixel edges */
bool getPhysicalViewRange(const char *cs, double *top, double *btm, double *left, double *right)
{
    Calib k;
    if (!parse(cs, &k)) return false;
    *top = *right = -1e300;
    *btm = *left = 1e300;
    for (int i = 0; i < 4; i++)
    {
        double x = (i & 1) ? k.w - 0.5 : -0.5, y = (i & 2) ? k.h - 0.5 : -0.5;
        toPhy(&k, &x, &y);
        if (y > *top) *top = y;
        if (y < *btm) *btm = y;
        if (x < *left) *left = x;
        if (x > *right) *right = x;
    }
    return true;
}

/* ---- mosaic ---- */

void clearStitchBuffer(void)
{
    pthread_mutex_lock(&g_lock);
    free(g_weight);
    g_weight = NULL;
    g_canvas = NULL;
    g_cw = g_ch = 0;
    pthread_mutex_unlock(&g_lock);
}

void resetGray8(u8 *g, int w, int s, int h)
{
    for (int y = 0; y < h; y++)
        memset(g + (size_t)y * s, 0, w);
    pthread_mutex_lock(&g_lock);
    if (g == g_canvas && g_weight)
        memset(g_weight, 0, sizeof(float) * g_cw * g_ch);
    pthread_mutex_unlock(&g_lock);
}

/* Every canvas pixel the frame covers takes the frame's value; with a fade width, frame pixels
 * closer than that to the frame edge blend in by their distance, weighted against what the canvas
 * already holds from earlier frames. */
static bool stitch(void *G, int wg, int sg, int hg, double sx, double sy, double ppp, bool leftTop,
                   const void *F, int w, int s, int h, const char *cs, int fade, int bits)
{
    Calib k;
    if (!parse(cs, &k)) return false;
    if (ppp <= 0) return fail("分辨率必须大于0");
    double gx0 = 1e300, gx1 = -1e300, gy0 = 1e300, gy1 = -1e300;
    for (int i = 0; i < 4; i++)
    {
        double x = (i & 1) ? w - 0.5 : -0.5, y = (i & 2) ? h - 0.5 : -0.5;
        toPhy(&k, &x, &y);
        double gx = (x - sx) / ppp - 0.5, gy = leftTop ? (sy - y) / ppp - 0.5 : hg - 0.5 - (y - sy) / ppp;
        if (gx < gx0) gx0 = gx;
        if (gx > gx1) gx1 = gx;
        if (gy < gy0) gy0 = gy;
        if (gy > gy1) gy1 = gy;
    }
    int xa = gx0 < 0 ? 0 : (int)floor(gx0), xb = gx1 > wg - 1 ? wg - 1 : (int)ceil(gx1);
    int ya = gy0 < 0 ? 0 : (int)floor(gy0), yb = gy1 > hg - 1 ? hg - 1 : (int)ceil(gy1);
    pthread_mutex_lock(&g_lock);
    if (G != g_canvas || wg != g_cw || hg != g_ch)
    {
        free(g_weight);
        g_weight = calloc((size_t)wg * hg, sizeof(float));
        g_canvas = G; g_cw = wg; g_ch = hg;
    }
    for (int gy = ya; gy <= yb; gy++)
        for (int gx = xa; gx <= xb; gx++)
        {
            double x = sx + (gx + 0.5) * ppp, y = leftTop ? sy - (gy + 0.5) * ppp : sy + (hg - gy - 0.5) * ppp;
            toPix(&k, &x, &y);
            double v = sample(F, w, s, h, x, y, bits);
            if (v < 0)
                continue;
            float *W = &g_weight[(size_t)gy * wg + gx];
            if (fade > 0)
            {
                double d = fmin(fmin(x + 0.5, w - 0.5 - x), fmin(y + 0.5, h - 0.5 - y)) / fade;
                d = d < 1e-3 ? 1e-3 : d > 1 ? 1 : d;
                v = (rd(G, sg, gx, gy, bits) * *W + v * d) / (*W + d);
                *W += (float)d;
            }
            else
                *W = 1;
            wr(G, sg, gx, gy, bits, v);
        }
    pthread_mutex_unlock(&g_lock);
    return true;
}

bool stitchGray2GlobalGray(u8 *G, int wg, int sg, int hg, double sx, double sy, double ppp, bool leftTop,
                           const u8 *F, int w, int s, int h, const char *cs, int fade)
{
    return stitch(G, wg, sg, hg, sx, sy, ppp, leftTop, F, w, s, h, cs, fade, 8);
}

bool stitchGray2GlobalGray16(u16 *G, int wg, int sg, int hg, double sx, double sy, double ppp, bool leftTop,
                             const u16 *F, int w, int s, int h, const char *cs, int fade)
{
    return stitch(G, wg, sg, hg, sx, sy, ppp, leftTop, F, w, s, h, cs, fade, 16);
}

/* Remaps the image in place from its own calibration into the base calibration's pixels. */
bool mapPicture2Base(const char *csBase, const char *cs, u8 *g, int w, int s, int h)
{
    Calib kb, k;
    if (!parse(csBase, &kb) || !parse(cs, &k)) return 0;
    u8 *c = malloc((size_t)s * h);
    memcpy(c, g, (size_t)s * h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            double X = x, Y = y;
            toPhy(&kb, &X, &Y);
            toPix(&k, &X, &Y);
            double v = sample(c, w, s, h, X, Y, 8);
            g[(size_t)y * s + x] = v < 0 ? 0 : (u8)(v + 0.5);
        }
    free(c);
    return 1;
}

/* ---- single images ---- */

void flipGray8(u8 *g, int w, int s, int h, bool flipHer)
{
    for (int y = 0; y < (flipHer ? h : h / 2); y++)
        for (int x = 0; x < (flipHer ? w / 2 : w); x++)
        {
            u8 *a = g + (size_t)y * s + x, *b = flipHer ? g + (size_t)y * s + w - 1 - x : g + (size_t)(h - 1 - y) * s + x, t = *a;
            *a = *b;
            *b = t;
        }
}

/* quarter turn: positive is counter-clockwise as seen on screen */
void rotGray8(const u8 *src, int ws, int ss, int hs, u8 *dst, int wd, int sd, int hd, bool positive)
{
    for (int y = 0; y < hd && y < ws; y++)
        for (int x = 0; x < wd && x < hs; x++)
            dst[(size_t)y * sd + x] = positive ? src[(size_t)x * ss + ws - 1 - y] : src[(size_t)(hs - 1 - x) * ss + y];
}

void getSubGrayExt(const u8 *g, int w, int s, int h, u8 *d, int dw, int ds, int dh, int sx, int sy, int scaleDeg, bool avg)
{
    int sc = 1 << scaleDeg;
    for (int v = 0; v < dh; v++)
        for (int u = 0; u < dw; u++)
        {
            int x0 = sx + u * sc, y0 = sy + v * sc, sum = 0, n = 0;
            for (int y = y0; y < y0 + (avg ? sc : 1); y++)
                for (int x = x0; x < x0 + (avg ? sc : 1); x++)
                    if (x >= 0 && y >= 0 && x < w && y < h) { sum += g[(size_t)y * s + x]; n++; }
            d[(size_t)v * ds + u] = n ? (u8)((sum + n / 2) / n) : 0;
        }
}

void getSubGray(const u8 *g, int w, int s, int h, u8 *d, int dw, int ds, int dh, int sx, int sy)
{
    getSubGrayExt(g, w, s, h, d, dw, ds, dh, sx, sy, 0, false);
}

/* pre-stitch cleanup: 3x3 median against speckle noise */
void clearGray(u8 *g, int w, int s, int h)
{
    u8 *c = malloc((size_t)s * h);
    memcpy(c, g, (size_t)s * h);
    for (int y = 1; y < h - 1; y++)
        for (int x = 1; x < w - 1; x++)
        {
            u8 v[9];
            int n = 0;
            for (int dy = -1; dy <= 1; dy++)
                for (int dx = -1; dx <= 1; dx++)
                {
                    u8 t = c[(size_t)(y + dy) * s + x + dx];
                    int j = n++;
                    for (; j > 0 && v[j - 1] > t; j--) v[j] = v[j - 1];
                    v[j] = t;
                }
            g[(size_t)y * s + x] = v[4];
        }
    free(c);
}

/* in place: turned by angle (degrees, x towards y) about (cx, cy), then shifted; uncovered pixels 0 */
void rotateAndMove(u8 *g, int w, int s, int h, float cx, float cy, float angle, float dx, float dy)
{
    double c = cos(angle * 3.14159265358979 / 180), sn = sin(angle * 3.14159265358979 / 180);
    u8 *src = malloc((size_t)s * h);
    memcpy(src, g, (size_t)s * h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            double qx = x - dx - cx, qy = y - dy - cy;
            double v = sample(src, w, s, h, cx + qx * c + qy * sn, cy - qx * sn + qy * c, 8);
            g[(size_t)y * s + x] = v < 0 ? 0 : (u8)(v + 0.5);
        }
    free(src);
}

void move(u8 *g, int w, int s, int h, float dx, float dy)
{
    rotateAndMove(g, w, s, h, 0, 0, 0, dx, dy);
}

/* Adds to each pixel the offset interpolated (bilinear) from a cols x rows grid spread evenly from
 * the first to the last pixel, row-major. */
static void correct(void *g, int w, int s, int h, const int *off, int cols, int rows, int bits)
{
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            double gx = w > 1 ? (double)x * (cols - 1) / (w - 1) : 0, gy = h > 1 ? (double)y * (rows - 1) / (h - 1) : 0;
            int i = (int)gx < cols - 1 ? (int)gx : cols - 1, j = (int)gy < rows - 1 ? (int)gy : rows - 1;
            int i1 = i + 1 < cols ? i + 1 : i, j1 = j + 1 < rows ? j + 1 : j;
            double fx = gx - i, fy = gy - j;
            double o = (off[j * cols + i] * (1 - fx) + off[j * cols + i1] * fx) * (1 - fy)
                     + (off[j1 * cols + i] * (1 - fx) + off[j1 * cols + i1] * fx) * fy;
            wr(g, s, x, y, bits, rd(g, s, x, y, bits) + o);
        }
}

void correctBrightnessGrid(u8 *g, int w, int s, int h, const int *off, int cols, int rows)
{
    correct(g, w, s, h, off, cols, rows, 8);
}

void correctBrightnessGrid16(u16 *g, int w, int s, int h, const int *off, int cols, int rows)
{
    correct(g, w, s, h, off, cols, rows, 16);
}

static int average(const void *g, int w, int s, int h, int rx, int ry, int rw, int rh, int bits)
{
    double sum = 0, n = 0;
    for (int y = ry < 0 ? 0 : ry; y < ry + rh && y < h; y++)
        for (int x = rx < 0 ? 0 : rx; x < rx + rw && x < w; x++)
        {
            sum += rd(g, s, x, y, bits);
            n++;
        }
    return n > 0 ? (int)(sum / n + 0.5) : 0;
}

int getAverageBrightnessInROI(const u8 *g, int w, int s, int h, int rx, int ry, int rw, int rh)
{
    return average(g, w, s, h, rx, ry, rw, rh, 8);
}

int getAverageBrightnessInROI16(const u16 *g, int w, int s, int h, int rx, int ry, int rw, int rh)
{
    return average(g, w, s, h, rx, ry, rw, rh, 16);
}
