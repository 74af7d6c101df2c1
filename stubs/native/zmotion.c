/*
 * Stand-in for the ZMotion motion card's zmotion.dll functions that SysaLix.ZMotion's ZMCHelperClass imports:
 * register read/write, the auto-upload callback and the download of .zar program files. Built with
 * gcc into libzmotion.so. The handle comes from the simulated card of the ZMCAux stand-in; this side
 * keeps, per handle, the card's "DT" register area (64-bit values), the registered callback and the
 * files downloaded into the controller.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERR_PARAM 20002
#define ERR_NOT_SUPPORTED 20003
#define DT_SIZE 100000
#define MAX_CARDS 32
#define MAX_FILES 16

typedef void (*ZMCCallBack)(void *handle, int typecode, int length, uint8_t *data);

struct zar_file
{
    char name[64];
    uint8_t *data;
    long size;
};

struct card
{
    void *handle;
    double *dt;
    ZMCCallBack callback;
    struct zar_file files[MAX_FILES];
};

static struct card cards[MAX_CARDS];
static pthread_mutex_t card_lock = PTHREAD_MUTEX_INITIALIZER;

/* The card state of a handle, made on first use; NULL for a zero handle or when all slots are taken. */
static struct card *find_card(void *handle)
{
    if (handle == NULL) return NULL;
    for (int i = 0; i < MAX_CARDS; i++)
    {
        if (cards[i].handle == handle) return &cards[i];
    }
    for (int i = 0; i < MAX_CARDS; i++)
    {
        if (cards[i].handle == NULL)
        {
            cards[i].dt = calloc(DT_SIZE, sizeof(double));
            if (cards[i].dt == NULL) return NULL;
            cards[i].handle = handle;
            return &cards[i];
        }
    }
    return NULL;
}

static uint32_t register_access(void *handle, const char *name, uint8_t bits, uint32_t start, uint16_t count, uint8_t *data, int write)
{
    if (name == NULL || data == NULL) return ERR_PARAM;
    if (strcmp(name, "DT") != 0 || bits != 64) return ERR_NOT_SUPPORTED;
    if ((uint64_t)start + count > DT_SIZE) return ERR_PARAM;
    pthread_mutex_lock(&card_lock);
    struct card *c = find_card(handle);
    if (c != NULL)
    {
        if (write) memcpy(c->dt + start, data, (size_t)count * sizeof(double));
        else memcpy(data, c->dt + start, (size_t)count * sizeof(double));
    }
    pthread_mutex_unlock(&card_lock);
    return c == NULL ? ERR_PARAM : 0;
}

uint32_t ZMC_RegisterRead(void *handle, const char *pRegName, uint8_t iRegbites, uint32_t start, uint16_t inum, uint8_t *pdata)
{
    return register_access(handle, pRegName, iRegbites, start, inum, pdata, 0);
}

uint32_t ZMC_RegisterWrite(void *handle, const char *pRegName, uint8_t iRegbites, uint32_t start, uint16_t inum, uint8_t *pdata)
{
    return register_access(handle, pRegName, iRegbites, start, inum, pdata, 1);
}

/* The simulated controller runs no program that uploads data, so the callback is only kept. */
uint32_t ZMC_SetAutoUpCallBack(void *handle, ZMCCallBack pcallback)
{
    pthread_mutex_lock(&card_lock);
    struct card *c = find_card(handle);
    if (c != NULL) c->callback = pcallback;
    pthread_mutex_unlock(&card_lock);
    return c == NULL ? ERR_PARAM : 0;
}

/* Copies the local file into the controller's file store under its name there, replacing a file of that name. */
static int download(void *handle, const char *filename, const char *name_in_controller)
{
    if (filename == NULL || name_in_controller == NULL || strlen(name_in_controller) >= sizeof(((struct zar_file *)0)->name)) return ERR_PARAM;
    FILE *f = fopen(filename, "rb");
    if (f == NULL) return ERR_PARAM;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    uint8_t *data = malloc(size > 0 ? (size_t)size : 1);
    int ok = data != NULL && fread(data, 1, (size_t)size, f) == (size_t)size;
    fclose(f);
    if (!ok)
    {
        free(data);
        return ERR_PARAM;
    }

    int ret = ERR_PARAM;
    pthread_mutex_lock(&card_lock);
    struct card *c = find_card(handle);
    if (c != NULL)
    {
        struct zar_file *slot = NULL;
        for (int i = 0; i < MAX_FILES && slot == NULL; i++)
        {
            if (c->files[i].data != NULL && strcmp(c->files[i].name, name_in_controller) == 0) slot = &c->files[i];
        }
        for (int i = 0; i < MAX_FILES && slot == NULL; i++)
        {
            if (c->files[i].data == NULL) slot = &c->files[i];
        }
        if (slot != NULL)
        {
            free(slot->data);
            strcpy(slot->name, name_in_controller);
            slot->data = data;
            slot->size = size;
            data = NULL;
            ret = 0;
        }
    }
    pthread_mutex_unlock(&card_lock);
    free(data);
    return ret;
}

int ZMC_DownZar(void *handle, const char *pfilename, const char *pfilenameinControl)
{
    return download(handle, pfilename, pfilenameinControl);
}

int ZMC_Down3File(void *handle, const char *pfilename, const char *pfilenameinControl)
{
    return download(handle, pfilename, pfilenameinControl);
}
