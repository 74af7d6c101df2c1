/*
 * Stand-in for AnalyseArea.dll, the vendor's image-analysis library (area finding on a back-lit
 * white background, template search, crops, masks, region growing) that AnalyseArea's
 * Environment.cs calls. Built with gcc into libAnalyseArea.so. Plain loops over 8-bit gray buffers
 * given as (pointer, width, stride, height). Coordinates are image pixels (y down, pixel i has its
 * centre at i); angles are in degrees, measured from the x axis towards y. Area records are 5 floats:
 * centre x, centre y, width, height, angle.
 */
#include <math.h>
#include <stdbool.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned char u8;
#define PX(p, s, x, y) ((p)[(size_t)(y) * (s) + (x)])
#define DEG (3.14159265358979 / 180.0)

typedef struct { int n, x0, y0, x1, y1; } Blob;
typedef struct { double x, y; } Pt;

/* ---- helpers ---- */

static double sample(const u8 *g, int w, int s, int h, double x, double y, int back)
{
    if (x < -0.5 || y < -0.5 || x > w - 0.5 || y > h - 0.5)
        return back;
    x = x < 0 ? 0 : (x > w - 1 ? w - 1 : x);
    y = y < 0 ? 0 : (y > h - 1 ? h - 1 : y);
    int x0 = (int)x, y0 = (int)y, x1 = x0 + 1 < w ? x0 + 1 : x0, y1 = y0 + 1 < h ? y0 + 1 : y0;
    double fx = x - x0, fy = y - y0;
    return (PX(g, s, x0, y0) * (1 - fx) + PX(g, s, x1, y0) * fx) * (1 - fy)
         + (PX(g, s, x0, y1) * (1 - fx) + PX(g, s, x1, y1) * fx) * fy;
}

/* Rotated crop: the centre of the output lies at (cx, cy) and its x axis runs along angle. */
static void rotCrop(const u8 *g, int w, int s, int h, u8 *d, int dw, int ds, int dh,
                    double cx, double cy, double angle, int back)
{
    double c = cos(angle * DEG), sn = sin(angle * DEG);
    for (int v = 0; v < dh; v++)
        for (int u = 0; u < dw; u++)
        {
            double du = u - (dw - 1) / 2.0, dv = v - (dh - 1) / 2.0;
            PX(d, ds, u, v) = (u8)(sample(g, w, s, h, cx + du * c - dv * sn, cy + du * sn + dv * c, back) + 0.5);
        }
}

/* Normalised correlation of the template (pixels where the mask is non-zero) with the image at
 * top-left (x0, y0); 0 when either side is flat. */
static double ncc(const u8 *g, int s, const u8 *t, const u8 *m, int tw, int ts, int th, int x0, int y0)
{
    double n = 0, si = 0, st = 0, sii = 0, stt = 0, sit = 0;
    for (int y = 0; y < th; y++)
        for (int x = 0; x < tw; x++)
        {
            if (m && !PX(m, ts, x, y))
                continue;
            double a = PX(g, s, x0 + x, y0 + y), b = PX(t, ts, x, y);
            n++; si += a; st += b; sii += a * a; stt += b * b; sit += a * b;
        }
    if (n < 2)
        return 0;
    double vi = sii - si * si / n, vt = stt - st * st / n;
    return vi <= 1e-9 || vt <= 1e-9 ? 0 : (sit - si * st / n) / sqrt(vi * vt);
}

/* Box mean of radius r, packed (stride w): a coarse search on blurred copies cannot step over a
 * thin mark. */
static u8 *blur(const u8 *g, int w, int s, int h, int r)
{
    int W = w + 1;
    double *I = calloc((size_t)W * (h + 1), sizeof(double));
    u8 *b = malloc((size_t)w * h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            I[(y + 1) * W + x + 1] = PX(g, s, x, y) + I[y * W + x + 1] + I[(y + 1) * W + x] - I[y * W + x];
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            int x0 = x - r < 0 ? 0 : x - r, y0 = y - r < 0 ? 0 : y - r, x1 = x + r + 1 > w ? w : x + r + 1, y1 = y + r + 1 > h ? h : y + r + 1;
            b[y * w + x] = (u8)((I[y1 * W + x1] - I[y0 * W + x1] - I[y1 * W + x0] + I[y0 * W + x0]) / ((x1 - x0) * (y1 - y0)) + 0.5);
        }
    free(I);
    return b;
}

/* Best top-left position in [x0,x1] x [y0,y1] (clipped to the image): coarse at step on blurred
 * copies, then refined on the originals. */
static double bestMatch(const u8 *g, int w, int s, int h, const u8 *t, const u8 *m, int tw, int ts, int th,
                        int x0, int y0, int x1, int y1, int step, int *bx, int *by)
{
    if (x0 < 0) x0 = 0;
    if (y0 < 0) y0 = 0;
    if (x1 > w - tw) x1 = w - tw;
    if (y1 > h - th) y1 = h - th;
    double best = -2;
    u8 *bg = step > 1 ? blur(g, w, s, h, step / 2) : NULL, *bt = step > 1 ? blur(t, tw, ts, th, step / 2) : NULL;
    for (int y = y0; y <= y1; y += step)
        for (int x = x0; x <= x1; x += step)
        {
            double c = bg ? ncc(bg, w, bt, m, tw, tw, th, x, y) : ncc(g, s, t, m, tw, ts, th, x, y);
            if (c > best) { best = c; *bx = x; *by = y; }
        }
    free(bg);
    free(bt);
    if (step > 1 && best > -2)
    {
        int cx = *bx, cy = *by;
        return bestMatch(g, w, s, h, t, m, tw, ts, th, cx - step + 1, cy - step + 1, cx + step - 1, cy + step - 1, 1, bx, by);
    }
    return best;
}

static int otsu(const int *hist, double total)
{
    double all = 0, sumB = 0, wB = 0, best = -1;
    int thr = 127;
    for (int i = 0; i < 256; i++)
        all += (double)i * hist[i];
    for (int i = 0; i < 256; i++)
    {
        wB += hist[i];
        if (wB == 0) continue;
        double wF = total - wB;
        if (wF == 0) break;
        sumB += (double)i * hist[i];
        double d = sumB / wB - (all - sumB) / wF, v = wB * wF * d * d;
        if (v > best) { best = v; thr = i; }
    }
    return thr;
}

/* 8-connected components of the non-zero pixels of a packed w*h buffer; lab gets ids from 1. */
static int label(const u8 *fg, int w, int h, int *lab, Blob **out)
{
    int *q = malloc(sizeof(int) * w * h), cnt = 0, cap = 16;
    Blob *b = malloc(sizeof(Blob) * cap);
    memset(lab, 0, sizeof(int) * w * h);
    for (int i = 0; i < w * h; i++)
    {
        if (!fg[i] || lab[i])
            continue;
        if (cnt == cap)
            b = realloc(b, sizeof(Blob) * (cap *= 2));
        Blob *c = &b[cnt++];
        c->n = 0; c->x0 = c->x1 = i % w; c->y0 = c->y1 = i / w;
        int head = 0, tail = 0;
        q[tail++] = i;
        lab[i] = cnt;
        while (head < tail)
        {
            int p = q[head++], x = p % w, y = p / w;
            c->n++;
            if (x < c->x0) c->x0 = x;
            if (x > c->x1) c->x1 = x;
            if (y < c->y0) c->y0 = y;
            if (y > c->y1) c->y1 = y;
            for (int dy = -1; dy <= 1; dy++)
                for (int dx = -1; dx <= 1; dx++)
                {
                    int X = x + dx, Y = y + dy, k = Y * w + X;
                    if (X >= 0 && Y >= 0 && X < w && Y < h && fg[k] && !lab[k])
                    {
                        lab[k] = cnt;
                        q[tail++] = k;
                    }
                }
        }
    }
    free(q);
    *out = b;
    return cnt;
}

static int cmpPt(const void *a, const void *b)
{
    const Pt *p = a, *q = b;
    return p->x != q->x ? (p->x < q->x ? -1 : 1) : (p->y < q->y ? -1 : p->y > q->y);
}

static double cross(Pt o, Pt a, Pt b)
{
    return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
}

/* Minimum-area rectangle around the pixel squares of blob id (convex hull + rotating calipers).
 * The angle is put into (-45, 45], width along it. */
static void minRect(const int *lab, int w, const Blob *b, int id, float *r)
{
    int n = 0, k = 0;
    Pt *p = malloc(sizeof(Pt) * (b->y1 - b->y0 + 1) * 4), *hl = malloc(sizeof(Pt) * (b->y1 - b->y0 + 1) * 8 + sizeof(Pt));
    for (int y = b->y0; y <= b->y1; y++)
    {
        int l = -1, rr = -1;
        for (int x = b->x0; x <= b->x1; x++)
            if (lab[y * w + x] == id) { if (l < 0) l = x; rr = x; }
        if (l < 0)
            continue;
        p[n++] = (Pt){ l, y }; p[n++] = (Pt){ l, y + 1 }; p[n++] = (Pt){ rr + 1, y }; p[n++] = (Pt){ rr + 1, y + 1 };
    }
    qsort(p, n, sizeof(Pt), cmpPt);
    for (int i = 0; i < n; i++)
    {
        while (k >= 2 && cross(hl[k - 2], hl[k - 1], p[i]) <= 0) k--;
        hl[k++] = p[i];
    }
    for (int i = n - 2, t = k + 1; i >= 0; i--)
    {
        while (k >= t && cross(hl[k - 2], hl[k - 1], p[i]) <= 0) k--;
        hl[k++] = p[i];
    }
    k--;
    double best = 1e300;
    for (int i = 0; i < k; i++)
    {
        double ex = hl[(i + 1) % k].x - hl[i].x, ey = hl[(i + 1) % k].y - hl[i].y, len = sqrt(ex * ex + ey * ey);
        if (len < 1e-9)
            continue;
        ex /= len; ey /= len;
        double u0 = 1e300, u1 = -1e300, v0 = 1e300, v1 = -1e300;
        for (int j = 0; j < k; j++)
        {
            double u = hl[j].x * ex + hl[j].y * ey, v = -hl[j].x * ey + hl[j].y * ex;
            if (u < u0) u0 = u;
            if (u > u1) u1 = u;
            if (v < v0) v0 = v;
            if (v > v1) v1 = v;
        }
        if ((u1 - u0) * (v1 - v0) < best - 1e-9)
        {
            double um = (u0 + u1) / 2, vm = (v0 + v1) / 2;
            best = (u1 - u0) * (v1 - v0);
            r[0] = (float)(um * ex - vm * ey - 0.5); r[1] = (float)(um * ey + vm * ex - 0.5);
            r[2] = (float)(u1 - u0); r[3] = (float)(v1 - v0); r[4] = (float)(atan2(ey, ex) / DEG);
        }
    }
    while (r[4] > 45) { float t = r[2]; r[2] = r[3]; r[3] = t; r[4] -= 90; }
    while (r[4] <= -45) { float t = r[2]; r[2] = r[3]; r[3] = t; r[4] += 90; }
    free(p);
    free(hl);
}

/* In-place 3x3 gray erosion (min) or dilation (max). */
static void morph(u8 *g, int w, int s, int h, int dilate)
{
    u8 *c = malloc((size_t)w * h);
    for (int y = 0; y < h; y++)
        memcpy(c + (size_t)y * w, g + (size_t)y * s, w);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            int v = PX(c, w, x, y);
            for (int dy = -1; dy <= 1; dy++)
                for (int dx = -1; dx <= 1; dx++)
                {
                    int X = x + dx, Y = y + dy;
                    if (X < 0 || Y < 0 || X >= w || Y >= h) continue;
                    int q = PX(c, w, X, Y);
                    if (dilate ? q > v : q < v) v = q;
                }
            PX(g, s, x, y) = (u8)v;
        }
    free(c);
}

/* Largest dark (below thr) 8-connected region; returns its pixel count, 0 if none. */
static int largestDark(const u8 *g, int w, int s, int h, int thr, Blob *out)
{
    u8 *fg = malloc((size_t)w * h);
    int *lab = malloc(sizeof(int) * w * h), best = -1;
    Blob *b;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            fg[y * w + x] = PX(g, s, x, y) < thr;
    int nb = label(fg, w, h, lab, &b);
    for (int i = 0; i < nb; i++)
        if (best < 0 || b[i].n > b[best].n) best = i;
    int n = best < 0 ? 0 : b[best].n;
    if (best >= 0) *out = b[best];
    free(fg); free(lab); free(b);
    return n;
}

/* ---- exports ---- */

int analyseAreaWithWhiteBack(const u8 *g, int w, int s, int h, int brightErr, int minArea, int *maxMin,
                             float minRatio, int minAreaAtBorder, int marginHer, int marginVer,
                             const u8 *t, int tw, int ts, int th, float sameAngle, float *buf, int len)
{
    int hist[256] = { 0 }, maxv = 0, cnt = 0;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            hist[PX(g, s, x, y)]++;
    /* background level: mean of the bright class that Otsu's threshold splits off */
    int thr = otsu(hist, (double)w * h);
    double sum = 0, num = 0;
    for (int i = 0; i < 256; i++)
    {
        if (hist[i]) maxv = i;
        if (i > thr) { sum += (double)i * hist[i]; num += hist[i]; }
    }
    double back = num > 0 ? sum / num : maxv;
    u8 *fg = malloc((size_t)w * h);
    int *lab = malloc(sizeof(int) * w * h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            fg[y * w + x] = PX(g, s, x, y) < back - brightErr;
    Blob *b;
    int nb = label(fg, w, h, lab, &b);
    float *rec = malloc(sizeof(float) * 5 * (nb + 1));
    int *area = malloc(sizeof(int) * (nb + 1));
    for (int i = 0; i < nb; i++)
    {
        if (b[i].n < minArea)
            continue;
        bool border = b[i].x0 <= marginHer || b[i].x1 >= w - 1 - marginHer || b[i].y0 <= marginVer || b[i].y1 >= h - 1 - marginVer;
        if (border && b[i].n < minAreaAtBorder)
            continue;
        float *r = rec + cnt * 5;
        minRect(lab, w, &b[i], i + 1, r);
        if (r[2] * r[3] > 0 && b[i].n / (r[2] * r[3]) < minRatio)
            continue;
        area[cnt++] = b[i].n;
    }
    /* areas turned away from the median direction by more than sameAngle are dropped */
    if (sameAngle > 0 && cnt > 0)
    {
        float *a = malloc(sizeof(float) * cnt), med;
        for (int i = 0; i < cnt; i++) a[i] = rec[i * 5 + 4];
        for (int i = 1; i < cnt; i++)
            for (int j = i; j > 0 && a[j - 1] > a[j]; j--) { float x = a[j]; a[j] = a[j - 1]; a[j - 1] = x; }
        med = a[cnt / 2];
        free(a);
        int k = 0;
        for (int i = 0; i < cnt; i++)
            if (fabsf(rec[i * 5 + 4] - med) <= sameAngle)
            {
                memmove(rec + k * 5, rec + i * 5, sizeof(float) * 5);
                area[k++] = area[i];
            }
        cnt = k;
    }
    /* with a template, each area takes the quarter turn whose crop correlates best with it */
    if (t && tw > 0 && th > 0)
    {
        u8 *crop = malloc((size_t)tw * th);
        for (int i = 0; i < cnt; i++)
        {
            float *r = rec + i * 5, a0 = r[4];
            double best = -2;
            int bk = 0;
            for (int k = 0; k < 4; k++)
            {
                rotCrop(g, w, s, h, crop, tw, tw, th, r[0], r[1], a0 + 90 * k, (int)back);
                double c = ncc(crop, tw, t, NULL, tw, ts, th, 0, 0);
                if (c > best) { best = c; bk = k; }
            }
            r[4] = a0 + 90 * bk > 180 ? a0 + 90 * bk - 360 : a0 + 90 * bk;
            if (bk & 1) { float x = r[2]; r[2] = r[3]; r[3] = x; }
        }
        free(crop);
    }
    maxMin[0] = maxMin[1] = 0;
    for (int i = 0; i < cnt; i++)
    {
        if (area[i] > maxMin[0]) maxMin[0] = area[i];
        if (i == 0 || area[i] < maxMin[1]) maxMin[1] = area[i];
    }
    if (cnt > len / 5)
        cnt = len / 5;
    memcpy(buf, rec, sizeof(float) * 5 * cnt);
    free(fg); free(lab); free(b); free(rec); free(area);
    return cnt;
}

int analyseAreaWithFindMark(const u8 *g, int w, int s, int h, const u8 *t, const u8 *m, int tw, int ts, int th,
                            int acc, float minCoef, bool rot180, int minDis, int rx, int ry, int rw, int rh,
                            float *buf, int len)
{
    if (rw <= 0 || rh <= 0) { rx = 0; ry = 0; rw = w; rh = h; }
    if (rx < 0) { rw += rx; rx = 0; }
    if (ry < 0) { rh += ry; ry = 0; }
    if (rx + rw > w) rw = w - rx;
    if (ry + rh > h) rh = h - ry;
    int step = acc > 1 ? acc : 1, cnt = 0, cap = 64;
    double *cand = malloc(sizeof(double) * 4 * cap);
    /* packed copies (stride tw) of the template and mask, upright and turned by 180 degrees */
    u8 *t1 = malloc((size_t)tw * th * 2), *t2 = t1 + tw * th, *m1 = m ? malloc((size_t)tw * th * 2) : NULL, *m2 = m ? m1 + tw * th : NULL;
    for (int y = 0; y < th; y++)
        for (int x = 0; x < tw; x++)
        {
            t1[y * tw + x] = PX(t, ts, x, y);
            t2[y * tw + x] = PX(t, ts, tw - 1 - x, th - 1 - y);
            if (m) m1[y * tw + x] = PX(m, ts, x, y), m2[y * tw + x] = PX(m, ts, tw - 1 - x, th - 1 - y);
        }
    for (int pass = 0; pass < (rot180 ? 2 : 1); pass++)
    {
        const u8 *T = pass ? t2 : t1, *M = pass ? m2 : m1;
        int TS = tw, nx = rw >= tw ? (rw - tw) / step + 1 : 0, ny = rh >= th ? (rh - th) / step + 1 : 0;
        if (nx <= 0 || ny <= 0)
            continue;
        double *sc = malloc(sizeof(double) * nx * ny);
        u8 *bg = blur(g, w, s, h, step / 2), *bt = blur(T, tw, TS, th, step / 2);
        for (int j = 0; j < ny; j++)
            for (int i = 0; i < nx; i++)
                sc[j * nx + i] = ncc(bg, w, bt, M, tw, TS, th, rx + i * step, ry + j * step);
        free(bg);
        free(bt);
        for (int j = 0; j < ny; j++)
            for (int i = 0; i < nx; i++)
            {
                double c = sc[j * nx + i];
                bool peak = step > 1 ? c > 0 : c >= minCoef;
                for (int dj = -1; dj <= 1 && peak; dj++)
                    for (int di = -1; di <= 1; di++)
                        if (i + di >= 0 && j + dj >= 0 && i + di < nx && j + dj < ny && sc[(j + dj) * nx + i + di] > c)
                            peak = false;
                if (!peak)
                    continue;
                int x = rx + i * step, y = ry + j * step, bx = x, by = y;
                int xa = x - step + 1 < rx ? rx : x - step + 1, ya = y - step + 1 < ry ? ry : y - step + 1;
                int xb = x + step - 1 > rx + rw - tw ? rx + rw - tw : x + step - 1, yb = y + step - 1 > ry + rh - th ? ry + rh - th : y + step - 1;
                c = bestMatch(g, w, s, h, T, M, tw, TS, th, xa, ya, xb, yb, 1, &bx, &by);
                if (c < minCoef)
                    continue;
                if (cnt == cap)
                    cand = realloc(cand, sizeof(double) * 4 * (cap *= 2));
                double *d = cand + cnt++ * 4;
                d[0] = bx + (tw - 1) / 2.0; d[1] = by + (th - 1) / 2.0; d[2] = c; d[3] = pass ? 180 : 0;
            }
        free(sc);
    }
    /* strongest first; a mark closer than minDis to a stronger one is dropped */
    int out = 0;
    double md = minDis > 1 ? minDis : 1;
    while (out < len / 5)
    {
        int bi = -1;
        for (int i = 0; i < cnt; i++)
            if (cand[i * 4 + 2] > -2 && (bi < 0 || cand[i * 4 + 2] > cand[bi * 4 + 2])) bi = i;
        if (bi < 0)
            break;
        double *d = cand + bi * 4;
        d[2] = -3;
        bool near = false;
        for (int k = 0; k < out; k++)
            if (hypot(buf[k * 5] - d[0], buf[k * 5 + 1] - d[1]) < md) near = true;
        if (near)
            continue;
        float *r = buf + out++ * 5;
        r[0] = (float)d[0]; r[1] = (float)d[1]; r[2] = (float)tw; r[3] = (float)th; r[4] = (float)d[3];
    }
    free(cand); free(t1); free(m1);
    return out;
}

void getArea(const u8 *g, int w, int s, int h, u8 *a, int aw, int as, int ah, float cx, float cy, float angle, u8 back)
{
    rotCrop(g, w, s, h, a, aw, as, ah, cx, cy, angle, back);
}

static bool inPoly(const int *v, int n, double px, double py)
{
    bool in = false;
    for (int i = 0, j = n - 1; i < n; j = i++)
        if ((v[2 * i + 1] > py) != (v[2 * j + 1] > py) &&
            px < (double)(v[2 * j] - v[2 * i]) * (py - v[2 * i + 1]) / (v[2 * j + 1] - v[2 * i + 1]) + v[2 * i])
            in = !in;
    return in;
}

/* 1 inside the OK polygon (the whole image when there is none), 0 outside it and inside NG polygons.
 * Polygons are closed by the pair (65535, 65535); the first one is the OK polygon. */
void makeMask(u8 *m, int w, int s, int h, const int *verts, int n, bool haveOK, bool haveNG)
{
    for (int y = 0; y < h; y++)
        memset(m + (size_t)y * s, haveOK ? 0 : 1, w);
    for (int i = 0, start = 0, poly = 0; i < n; i++)
    {
        if (verts[2 * i] != 65535 || verts[2 * i + 1] != 65535)
            continue;
        const int *p = verts + 2 * start;
        int c = i - start, x0 = w, y0 = h, x1 = -1, y1 = -1;
        u8 val = poly == 0 && haveOK ? 1 : 0;
        start = i + 1;
        if (c < 3 || (poly++ > 0 && !haveNG))
            continue;
        for (int k = 0; k < c; k++)
        {
            if (p[2 * k] < x0) x0 = p[2 * k];
            if (p[2 * k] > x1) x1 = p[2 * k];
            if (p[2 * k + 1] < y0) y0 = p[2 * k + 1];
            if (p[2 * k + 1] > y1) y1 = p[2 * k + 1];
        }
        for (int y = y0 < 0 ? 0 : y0; y <= y1 && y < h; y++)
            for (int x = x0 < 0 ? 0 : x0; x <= x1 && x < w; x++)
                if (inPoly(p, c, x, y))
                    PX(m, s, x, y) = val;
    }
}

void getSub(const u8 *g, int w, int s, int h, u8 *d, int dw, int ds, int dh, int sx, int sy)
{
    for (int y = 0; y < dh; y++)
        for (int x = 0; x < dw; x++)
        {
            int X = sx + x, Y = sy + y;
            PX(d, ds, x, y) = X >= 0 && Y >= 0 && X < w && Y < h ? PX(g, s, X, Y) : 0;
        }
}

/* Searches the template around the expected centre (cenx, ceny) +- margin; the offset of the best
 * match from the expected place is returned (0, 0 when the template does not fit). */
void findTemplate(const u8 *g, int w, int s, int h, const u8 *t, int tw, int ts, int th,
                  int cenx, int ceny, int margin, int *offx, int *offy)
{
    int ex = cenx - tw / 2, ey = ceny - th / 2, bx = ex, by = ey, step = (tw < th ? tw : th) / 8;
    *offx = *offy = 0;
    if (bestMatch(g, w, s, h, t, NULL, tw, ts, th, ex - margin, ey - margin, ex + margin, ey + margin, step > 1 ? step : 1, &bx, &by) > -2)
    {
        *offx = bx - ex;
        *offy = by - ey;
    }
}

/* Dst gets the local mean of src: every pixel is shifted by the difference of the two means over
 * the matArea-sized square around it. */
void adjustBrightness(const u8 *src, u8 *dst, int w, int s, int h, int matArea)
{
    int r = matArea / 2 > 0 ? matArea / 2 : 1, W = w + 1;
    double *is = calloc((size_t)W * (h + 1), sizeof(double)), *id = calloc((size_t)W * (h + 1), sizeof(double));
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            is[(y + 1) * W + x + 1] = PX(src, s, x, y) + is[y * W + x + 1] + is[(y + 1) * W + x] - is[y * W + x];
            id[(y + 1) * W + x + 1] = PX(dst, s, x, y) + id[y * W + x + 1] + id[(y + 1) * W + x] - id[y * W + x];
        }
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
            int x0 = x - r < 0 ? 0 : x - r, y0 = y - r < 0 ? 0 : y - r, x1 = x + r + 1 > w ? w : x + r + 1, y1 = y + r + 1 > h ? h : y + r + 1;
            double n = (double)(x1 - x0) * (y1 - y0);
            double ms = is[y1 * W + x1] - is[y0 * W + x1] - is[y1 * W + x0] + is[y0 * W + x0];
            double md = id[y1 * W + x1] - id[y0 * W + x1] - id[y1 * W + x0] + id[y0 * W + x0];
            double v = PX(dst, s, x, y) + (ms - md) / n;
            PX(dst, s, x, y) = (u8)(v < 0 ? 0 : v > 255 ? 255 : v + 0.5);
        }
    free(is);
    free(id);
}

/* Seeded region growing over the image eroded erodeTimes times. Pixels are taken in order of a
 * priority (a bucket queue): by gray difference to the mean of the region that reaches them
 * (segment), or by gradient, a watershed from the seeds (segment2). A pixel joins the region whose
 * entry for it comes out of the queue first; Flag gets each region's flag, 0 where none reaches. */
static void grow(const u8 *g, u8 *f, int w, int s, int h, const int *seeds, int n, int erode, int watershed)
{
    u8 *img = malloc((size_t)w * h), *done = calloc((size_t)w * h, 1), *elab;
    unsigned short *best = malloc(sizeof(unsigned short) * w * h);
    int head[256], tail[256], cur = 256, cnt = 0, cap = w * h + n + 16, *epix, *enext;
    double sum[256] = { 0 }, num[256] = { 0 };
    epix = malloc(sizeof(int) * cap); enext = malloc(sizeof(int) * cap); elab = malloc(cap);
    for (int y = 0; y < h; y++)
    {
        memcpy(img + (size_t)y * w, g + (size_t)y * s, w);
        memset(f + (size_t)y * s, 0, w);
    }
    for (int i = 0; i < erode; i++)
        morph(img, w, w, h, 0);
    for (int i = 0; i < w * h; i++)
        best[i] = 0xFFFF;
    for (int i = 0; i < 256; i++)
        head[i] = tail[i] = -1;
#define PUSH(k, pr, L) do { int p_ = (pr) > 255 ? 255 : (pr); if (done[k] || p_ >= best[k]) break; best[k] = (unsigned short)p_; \
        if (cnt == cap) { cap *= 2; epix = realloc(epix, sizeof(int) * cap); enext = realloc(enext, sizeof(int) * cap); elab = realloc(elab, cap); } \
        epix[cnt] = k; elab[cnt] = (u8)(L); enext[cnt] = -1; \
        if (tail[p_] < 0) head[p_] = cnt; else enext[tail[p_]] = cnt; tail[p_] = cnt++; if (p_ < cur) cur = p_; } while (0)
    for (int i = 0; i < n; i++)
    {
        int x = seeds[i * 3], y = seeds[i * 3 + 1];
        if (x >= 0 && y >= 0 && x < w && y < h)
            PUSH(y * w + x, 0, seeds[i * 3 + 2]);
    }
    while (cur < 256)
    {
        int e = head[cur];
        if (e < 0) { cur++; continue; }
        head[cur] = enext[e];
        if (head[cur] < 0) tail[cur] = -1;
        int k = epix[e], x = k % w, y = k / w, L = elab[e];
        if (done[k])
            continue;
        done[k] = 1;
        PX(f, s, x, y) = (u8)L;
        sum[L] += img[k];
        num[L]++;
        for (int d = 0; d < 4; d++)
        {
            int X = x + (d == 0) - (d == 1), Y = y + (d == 2) - (d == 3), q = Y * w + X;
            if (X < 0 || Y < 0 || X >= w || Y >= h)
                continue;
            if (watershed)
            {
                int gx = img[Y * w + (X + 1 < w ? X + 1 : X)] - img[Y * w + (X > 0 ? X - 1 : X)];
                int gy = img[(Y + 1 < h ? Y + 1 : Y) * w + X] - img[(Y > 0 ? Y - 1 : Y) * w + X];
                PUSH(q, (abs(gx) + abs(gy)) / 2, L);
            }
            else
                PUSH(q, (int)fabs(img[q] - sum[L] / num[L]), L);
        }
    }
#undef PUSH
    free(img); free(done); free(best); free(epix); free(enext); free(elab);
}

void segment(const u8 *g, u8 *f, int w, int s, int h, const int *seeds, int n, int erodeTimes)
{
    grow(g, f, w, s, h, seeds, n, erodeTimes, 0);
}

void segment2(const u8 *g, u8 *f, int w, int s, int h, const int *seeds, int n, int erodeTimes)
{
    grow(g, f, w, s, h, seeds, n, erodeTimes, 1);
}

void getSegmentPart(const u8 *f, u8 *m, int w, int s, int h, int flag)
{
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            PX(m, s, x, y) = PX(f, s, x, y) == flag ? 255 : 0;
}

void getSegmentParts(const u8 *f, u8 *m, int w, int s, int h, const int *pairs, int n)
{
    u8 map[256] = { 0 };
    for (int i = 0; i < n; i++)
        map[pairs[i * 2] & 255] = (u8)pairs[i * 2 + 1];
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            PX(m, s, x, y) = map[PX(f, s, x, y)];
}

/* Region borders smoothed by a closing then an opening of radius smoothBorderWidth, then the
 * regions eroded erodeTimes times. */
void adjustMask(u8 *m, int w, int s, int h, int smoothBorderWidth, int erodeTimes)
{
    for (int i = 0; i < smoothBorderWidth; i++) morph(m, w, s, h, 1);
    for (int i = 0; i < smoothBorderWidth * 2; i++) morph(m, w, s, h, 0);
    for (int i = 0; i < smoothBorderWidth; i++) morph(m, w, s, h, 1);
    for (int i = 0; i < erodeTimes; i++) morph(m, w, s, h, 0);
}

/* True when a pixel of the given image edge (0 top, 1 bottom, 2 left, 3 right) differs from the
 * background value by more than 32 gray levels, i.e. something reaches out of the view there. */
bool IsOutRange(const u8 *g, int w, int s, int h, int backVal, int type)
{
    int n = type < 2 ? w : h;
    for (int i = 0; i < n; i++)
    {
        int x = type < 2 ? i : (type == 2 ? 0 : w - 1), y = type < 2 ? (type == 0 ? 0 : h - 1) : i;
        if (abs(PX(g, s, x, y) - backVal) > 32)
            return true;
    }
    return false;
}

/* 0 when no dark (below thresh) region of at least minArea exists; otherwise 1, plus 2/4/8/16 when
 * the workpiece is cut by the top/bottom/left/right edge of the view. */
int getWorkpiecePosition(const u8 *g, int w, int s, int h, int minArea, int thresh)
{
    Blob b;
    int n = largestDark(g, w, s, h, thresh, &b);
    if (n == 0 || n < minArea)
        return 0;
    return 1 | (b.y0 == 0 ? 2 : 0) | (b.y1 == h - 1 ? 4 : 0) | (b.x0 == 0 ? 8 : 0) | (b.x1 == w - 1 ? 16 : 0);
}

/* udlr: bottom edge, top edge, left edge, right edge of the workpiece in pixels. The move (mm)
 * centres it in the view; Margin is the gap left on the tighter axis after the move. */
void getRepositionInfo1(const float *udlr, int w, int h, float mmPerPix, int *margin, float *moveHer, float *moveVer)
{
    double mt = udlr[1], mb = h - udlr[0], ml = udlr[2], mr = w - udlr[3];
    *moveHer = (float)((mr - ml) / 2 * mmPerPix);
    *moveVer = (float)((mb - mt) / 2 * mmPerPix);
    *margin = (int)((ml + mr) / 2 < (mt + mb) / 2 ? (ml + mr) / 2 : (mt + mb) / 2);
}

/* Each image shows part of the workpiece (the largest region darker than Otsu's threshold); the
 * tightest edges over all images give the rectangle that getRepositionInfo1 centres. */
void getRepositionInfo(const u8 **bmps, int w, int s, int h, int n, float mmPerPix, int *margin, float *moveHer, float *moveVer)
{
    float e[4] = { (float)h + 1, -1, -1, (float)w + 1 };
    int found = 0;
    for (int i = 0; i < n; i++)
    {
        int hist[256] = { 0 };
        Blob b;
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                hist[PX(bmps[i], s, x, y)]++;
        if (!largestDark(bmps[i], w, s, h, otsu(hist, (double)w * h) + 1, &b))
            continue;
        found = 1;
        if (b.y1 + 1 < e[0]) e[0] = (float)(b.y1 + 1);
        if (b.y0 > e[1]) e[1] = (float)b.y0;
        if (b.x0 > e[2]) e[2] = (float)b.x0;
        if (b.x1 + 1 < e[3]) e[3] = (float)(b.x1 + 1);
    }
    if (found)
        getRepositionInfo1(e, w, h, mmPerPix, margin, moveHer, moveVer);
}
