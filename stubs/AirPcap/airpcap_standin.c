/*
 * Stand-in for the AirPcap driver's airpcap.dll, WinPcap's wpcap.dll and the three kernel32 calls
 * (LoadLibrary, FreeLibrary, WaitForSingleObject) that RalnoVan.Capture's AirpcapHandler imports.
 * No AirPcap adapter or Windows driver exists here: this library emulates one adapter. pcap_open_live
 * on it replays the frames of the capture file named by the RALNOVAN_AIRPCAP_REPLAY environment
 * variable as live packets (then reports timeouts), and pcap_dump_open/pcap_dump/pcap_dump_flush/
 * pcap_dump_close write a real pcap file. Structures use the Windows (LLP64) layouts the callers read.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define ADAPTER_NAME "\\\\.\\airpcap00"
#define ERRBUF_SIZE 256
#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u

typedef struct device_description {
    struct device_description *next;
    char *name;
    char *description;
} device_description;

typedef struct adapter {
    unsigned channel;
    int ext_channel;
    int fcs_present;
    int link_type;
} adapter;

typedef struct packet_header {      /* struct pcap_pkthdr with 32-bit timeval, as on Windows */
    int32_t tv_sec;
    int32_t tv_usec;
    uint32_t caplen;
    uint32_t len;
} packet_header;

typedef struct pcap {
    adapter *adapter;
    FILE *replay;
    int swapped;
    int link_type;
    int snaplen;
    packet_header header;
    unsigned char *data;
    size_t data_size;
} pcap;

typedef struct channel_settings {   /* ChannelSettings as the caller marshals it: the eight-byte channel record */
    uint32_t channel;
    int8_t ext_channel;
    uint8_t payload[3];
} channel_settings;

static adapter the_adapter = { 6, 0, 1, 127 };
static int read_event;

static void set_error(char *errbuf, const char *message)
{
    if (errbuf)
        snprintf(errbuf, ERRBUF_SIZE, "%s", message);
}

static uint32_t swap32(uint32_t v, int swapped)
{
    return swapped ? ((v >> 24) | ((v >> 8) & 0xFF00u) | ((v << 8) & 0xFF0000u) | (v << 24)) : v;
}

/* kernel32 */
void *LoadLibrary(const char *name)
{
    if (name && (strstr(name, "airpcap") || strstr(name, "wpcap")))
        return &the_adapter;
    return name ? dlopen(name, RTLD_LAZY) : NULL;
}

int FreeLibrary(void *module)
{
    if (module && module != (void *)&the_adapter)
        dlclose(module);
    return 1;
}

uint32_t WaitForSingleObject(void *handle, uint32_t milliseconds)
{
    (void)handle;
    (void)milliseconds;
    return WAIT_OBJECT_0;
}

/* airpcap.dll */
int AirpcapGetDeviceList(device_description **list, char *errbuf)
{
    device_description *device = calloc(1, sizeof *device);
    if (!device) {
        set_error(errbuf, "out of memory");
        return 0;
    }
    device->name = strdup(ADAPTER_NAME);
    device->description = strdup("AirPcap stand-in adapter (replays RALNOVAN_AIRPCAP_REPLAY)");
    *list = device;
    return 1;
}

void AirpcapFreeDeviceList(device_description *list)
{
    while (list) {
        device_description *next = list->next;
        free(list->name);
        free(list->description);
        free(list);
        list = next;
    }
}

adapter *AirpcapOpen(const char *name, char *errbuf)
{
    if (!name || strcmp(name, ADAPTER_NAME) != 0) {
        set_error(errbuf, "no such AirPcap adapter");
        return NULL;
    }
    return &the_adapter;
}

void AirpcapClose(adapter *a) { (void)a; }

void AirpcapConvertFrequencyToChannel(uint32_t frequency, uint32_t *channel, uint32_t *band)
{
    if (frequency == 2484) { *channel = 14; *band = 0; }
    else if (frequency < 3000) { *channel = (frequency - 2407) / 5; *band = 0; }
    else { *channel = (frequency - 5000) / 5; *band = 1; }
}

void AirpcapConvertChannelToFrequency(uint32_t channel, uint32_t *frequency)
{
    *frequency = channel == 14 ? 2484 : channel < 14 ? 2407 + 5 * channel : 5000 + 5 * channel;
}

void AirpcapSetDeviceChannel(adapter *a, int channel)
{
    if (a) { a->channel = (unsigned)channel; a->ext_channel = 0; }
}

void AirpcapSetDeviceChannelEx(adapter *a, channel_settings settings)
{
    if (a) { a->channel = settings.channel; a->ext_channel = settings.ext_channel; }
}

/* Writes the channel (not a frequency, in this stand-in) and the extension channel into the caller's 8 bytes. */
int AirpcapGetDeviceChannelEx(adapter *a, unsigned char *info)
{
    if (!a || !info)
        return 0;
    memset(info, 0, 8);
    memcpy(info, &a->channel, 4);
    info[4] = (unsigned char)(signed char)a->ext_channel;
    return 1;
}

int AirpcapSetFcsPresence(adapter *a, int present) { if (a) a->fcs_present = present; return a != NULL; }
int AirpcapSetLinkType(adapter *a, int link_type) { if (a) a->link_type = link_type; return a != NULL; }
int AirpcapStoreCurConfigAsAdapterDefault(adapter *a) { return a != NULL; }
int AirpcapGetReadEvent(adapter *a, void **event) { if (event) *event = &read_event; return a != NULL; }

/* wpcap.dll */
static pcap *open_replay(const char *device, int snaplen, char *errbuf)
{
    const char *path = getenv("RALNOVAN_AIRPCAP_REPLAY");
    uint32_t global[6];
    pcap *p;
    if (!device || strcmp(device, ADAPTER_NAME) != 0) {
        set_error(errbuf, "no such device");
        return NULL;
    }
    p = calloc(1, sizeof *p);
    if (!p) {
        set_error(errbuf, "out of memory");
        return NULL;
    }
    p->adapter = &the_adapter;
    p->snaplen = snaplen;
    p->link_type = the_adapter.link_type;
    if (path && (p->replay = fopen(path, "rb")) != NULL) {
        if (fread(global, 4, 6, p->replay) == 6 && (global[0] == 0xA1B2C3D4u || global[0] == 0xD4C3B2A1u)) {
            p->swapped = global[0] == 0xD4C3B2A1u;
            p->link_type = (int)swap32(global[5], p->swapped);
        } else {
            fclose(p->replay);
            p->replay = NULL;
        }
    }
    return p;
}

pcap *pcap_open_live(const char *device, int snaplen, short promisc, short timeout, char *errbuf)
{
    (void)promisc;
    (void)timeout;
    return open_replay(device, snaplen, errbuf);
}

pcap *pcap_open(const char *source, int snaplen, short flags, short timeout, void *auth, char *errbuf)
{
    (void)flags;
    (void)timeout;
    (void)auth;
    return open_replay(source, snaplen, errbuf);
}

pcap *pcap_open_dead(int link_type, int snaplen)
{
    pcap *p = calloc(1, sizeof *p);
    if (p) { p->link_type = link_type; p->snaplen = snaplen; }
    return p;
}

void *pcap_get_airpcap_handle(pcap *p) { return p ? p->adapter : NULL; }

int pcap_set_datalink(pcap *p, int link_type) { if (!p) return -1; p->link_type = link_type; return 0; }

/* The next replayed frame (1); once the file is over, a timeout (0) as a quiet live channel gives. */
int pcap_next_ex(pcap *p, packet_header **header, unsigned char **data)
{
    uint32_t record[4];
    struct timespec pause = { 0, 20 * 1000 * 1000 };
    if (!p || !p->replay || fread(record, 4, 4, p->replay) != 4) {
        nanosleep(&pause, NULL);
        return 0;
    }
    p->header.tv_sec = (int32_t)swap32(record[0], p->swapped);
    p->header.tv_usec = (int32_t)swap32(record[1], p->swapped);
    p->header.caplen = swap32(record[2], p->swapped);
    p->header.len = swap32(record[3], p->swapped);
    if (p->header.caplen > p->data_size) {
        unsigned char *grown = realloc(p->data, p->header.caplen);
        if (!grown)
            return -1;
        p->data = grown;
        p->data_size = p->header.caplen;
    }
    if (fread(p->data, 1, p->header.caplen, p->replay) != p->header.caplen)
        return 0;
    *header = &p->header;
    *data = p->data;
    return 1;
}

void pcap_close(pcap *p)
{
    if (!p)
        return;
    if (p->replay)
        fclose(p->replay);
    free(p->data);
    free(p);
}

void pcap_perror(pcap *p, const char *prefix) { (void)p; fprintf(stderr, "%s: AirPcap stand-in\n", prefix ? prefix : ""); }

const char *pcap_lib_version(void) { return "AirPcap stand-in (pcap 2.4 files)"; }

/* A pcap dump file: the global header first, then one record per pcap_dump. */
FILE *pcap_dump_open(pcap *p, const char *filename)
{
    uint32_t global[6] = { 0xA1B2C3D4u, 0x00040002u, 0, 0, 65535, 0 };
    FILE *file;
    if (!p || !filename || (file = fopen(filename, "wb")) == NULL)
        return NULL;
    global[4] = p->snaplen > 0 ? (uint32_t)p->snaplen : 65535u;
    global[5] = (uint32_t)p->link_type;
    fwrite(global, 4, 6, file);
    return file;
}

void pcap_dump(FILE *file, const packet_header *header, const unsigned char *data)
{
    uint32_t record[4];
    if (!file || !header)
        return;
    record[0] = (uint32_t)header->tv_sec;
    record[1] = (uint32_t)header->tv_usec;
    record[2] = header->caplen;
    record[3] = header->len;
    fwrite(record, 4, 4, file);
    fwrite(data, 1, header->caplen, file);
}

int pcap_dump_flush(FILE *file) { return file ? fflush(file) : -1; }

void pcap_dump_close(FILE *file) { if (file) fclose(file); }

/* pcap_findalldevs/pcap_freealldevs: the one adapter, in pcap_if form. */
typedef struct pcap_if {
    struct pcap_if *next;
    char *name;
    char *description;
    void *addresses;
    uint32_t flags;
} pcap_if;

int pcap_findalldevs(pcap_if **devices, char *errbuf)
{
    pcap_if *device = calloc(1, sizeof *device);
    if (!device) {
        set_error(errbuf, "out of memory");
        return -1;
    }
    device->name = strdup(ADAPTER_NAME);
    device->description = strdup("AirPcap stand-in adapter");
    *devices = device;
    return 0;
}

void pcap_freealldevs(pcap_if *devices)
{
    while (devices) {
        pcap_if *next = devices->next;
        free(devices->name);
        free(devices->description);
        free(devices);
        devices = next;
    }
}
