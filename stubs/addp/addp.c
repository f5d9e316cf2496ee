/*
 * Stand-in for Digi's native ADDP client library (addp.dll), loaded by Mono as libaddp.so.
 * It exports the entry points AddpClient declares and fills AddpDeviceInfo as that struct lays
 * out. It does not speak Digi's protocol: it talks to the device stand-in (stubs/device) with
 * small text datagrams over UDP, at the endpoint in ADDP_STUB_ENDPOINT (default 127.0.0.1:30718).
 *
 * Requests are "COMMAND\nid\nvendor-guid\n...", answers "REPLY\nid\n...". A device answers only
 * requests that carry its own vendor GUID, and is silent while it reboots.
 */
#include <arpa/inet.h>
#include <ifaddrs.h>
#include <netinet/in.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

#define RESULT_SUCCESS 0
#define RESULT_FAIL (-1)
#define RESULT_TIMEOUT (-2)

#define ERROR_SUCCESS 0
#define ERROR_AUTHENTICATION_FAILED 1
#define ERROR_INVALID_VALUE 3
#define ERROR_TIMEOUT (-2)

#define FLAG_MAC 0x00000001u
#define FLAG_IP 0x00000002u
#define FLAG_MASK 0x00000004u
#define FLAG_GATEWAY 0x00000008u
#define FLAG_DNS 0x00000010u
#define FLAG_DHCP 0x00000020u
#define FLAG_NAME 0x00000080u
#define FLAG_PRODUCT 0x00001000u
#define FLAG_VERSION 0x00020000u
#define FLAG_GUID 0x00040000u
#define FLAG_VENDOR_DATA 0x00200000u

#define COMMAND_TIMEOUT_MS 2000
#define SEARCH_LIFETIME_S 180

#pragma pack(push, 8)
typedef struct { uint8_t length; uint8_t data[14]; } AddpChallenge;
typedef struct { uint8_t bytes[6]; } AddpMAC;
typedef struct { uint8_t length; uint8_t data[255]; } AddpVendorData;
typedef struct {
    uint16_t size;
    uint32_t version;
    uint32_t interfaceAddress;
    uint8_t interfaceType;
    uint32_t vendorID;
    uint8_t vendorGuid[16];
    AddpChallenge challenge;
    uint32_t validDataFlags;
    AddpMAC mac;
    uint32_t ip;
    uint32_t subnetMask;
    uint32_t gateway;
    uint32_t dns;
    uint8_t dhcpMode;
    char name[256];
    char productName[256];
    uint16_t advisory;
    AddpVendorData vendorData;
} AddpDeviceInfo;
#pragma pack(pop)

typedef struct Result { AddpDeviceInfo info; struct Result *next; } Result;

typedef struct {
    uint32_t vendorID;
    uint8_t vendorGuid[16];
    char guidText[40];
    int16_t lastError;
    char lastMessage[256];
    pthread_mutex_t lock;
    Result *head, *tail;
    int count;
    void *event;
    volatile int searching;
    pthread_t searchThread;
    unsigned sequence;
} Handle;

/* Mono's embedding API, exported by the mono executable that loads this library. */
extern void *mono_get_root_domain(void);
extern void *mono_domain_get(void);
extern void *mono_thread_attach(void *domain);
extern void *mono_get_corlib(void);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);

static void signal_event(void *event)
{
    static void *method;
    void *args[1];
    /* A managed caller stays in its own application domain; the library's thread joins the root. */
    if (!mono_domain_get()) mono_thread_attach(mono_get_root_domain());
    if (!method) {
        void *klass = mono_class_from_name(mono_get_corlib(), "System.Threading", "NativeEventCalls");
        if (klass) method = mono_class_get_method_from_name(klass, "SetEvent_internal", 1);
    }
    if (!method) return;
    args[0] = &event;
    mono_runtime_invoke(method, NULL, args, NULL);
}

static void set_error(Handle *h, int16_t error, const char *message)
{
    h->lastError = error;
    snprintf(h->lastMessage, sizeof h->lastMessage, "%s", message);
}

static struct sockaddr_in stub_endpoint(void)
{
    struct sockaddr_in addr;
    char host[64] = "127.0.0.1";
    int port = 30718;
    const char *setting = getenv("ADDP_STUB_ENDPOINT");
    memset(&addr, 0, sizeof addr);
    if (setting && *setting) {
        const char *colon = strrchr(setting, ':');
        size_t length = colon ? (size_t)(colon - setting) : strlen(setting);
        if (length > 0 && length < sizeof host) { memcpy(host, setting, length); host[length] = 0; }
        if (colon) port = atoi(colon + 1);
    }
    addr.sin_family = AF_INET;
    addr.sin_port = htons((uint16_t)port);
    inet_pton(AF_INET, host, &addr.sin_addr);
    return addr;
}

static int open_socket(void)
{
    struct sockaddr_in local;
    int s = socket(AF_INET, SOCK_DGRAM, 0);
    if (s < 0) return -1;
    memset(&local, 0, sizeof local);
    local.sin_family = AF_INET;
    local.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    bind(s, (struct sockaddr *)&local, sizeof local);
    return s;
}

static long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000L + t.tv_nsec / 1000000L;
}

/* Receives the next answer to request `id`, waiting at most until `deadline`; returns its length. */
static int receive_reply(int s, unsigned id, long deadline, char *buffer, int size)
{
    char idText[16];
    snprintf(idText, sizeof idText, "%u", id);
    for (;;) {
        long left = deadline - now_ms();
        struct timeval tv;
        char *line2, *end;
        int n;
        if (left <= 0) return -1;
        tv.tv_sec = left / 1000;
        tv.tv_usec = (left % 1000) * 1000;
        setsockopt(s, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
        n = (int)recv(s, buffer, size - 1, 0);
        if (n < 0) continue;
        buffer[n] = 0;
        line2 = strchr(buffer, '\n');
        if (!line2) continue;
        line2++;
        end = strchr(line2, '\n');
        if ((end ? (size_t)(end - line2) : strlen(line2)) == strlen(idText) && strncmp(line2, idText, strlen(idText)) == 0)
            return n;
    }
}

static void parse_mac(const char *text, uint8_t *mac)
{
    unsigned b[6] = {0};
    sscanf(text, "%x:%x:%x:%x:%x:%x", &b[0], &b[1], &b[2], &b[3], &b[4], &b[5]);
    for (int i = 0; i < 6; i++) mac[i] = (uint8_t)b[i];
}

static uint32_t parse_ip(const char *text)
{
    struct in_addr a;
    if (inet_pton(AF_INET, text, &a) != 1) return 0;
    return a.s_addr;
}

/* The local interface address whose network (longest prefix) holds the address. */
static uint32_t interface_address(uint32_t ip)
{
    struct ifaddrs *list, *i;
    uint32_t best = 0, bestMask = 0;
    int found = 0;
    if (getifaddrs(&list) != 0) return 0;
    for (i = list; i; i = i->ifa_next) {
        uint32_t address, mask;
        if (!i->ifa_addr || !i->ifa_netmask || i->ifa_addr->sa_family != AF_INET) continue;
        address = ((struct sockaddr_in *)i->ifa_addr)->sin_addr.s_addr;
        mask = ((struct sockaddr_in *)i->ifa_netmask)->sin_addr.s_addr;
        if ((address & mask) != (ip & mask)) continue;
        if (!found || ntohl(mask) > ntohl(bestMask)) { best = address; bestMask = mask; found = 1; }
    }
    freeifaddrs(list);
    return best;
}

/* Fills the struct from an INFO answer: "INFO\nid\nkey=value\n...". */
static void parse_info(Handle *h, char *text, AddpDeviceInfo *info)
{
    char *line, *save = NULL;
    memset(info, 0, sizeof *info);
    info->size = sizeof *info;
    info->version = 0x0200;
    info->vendorID = h->vendorID;
    memcpy(info->vendorGuid, h->vendorGuid, 16);
    info->validDataFlags = FLAG_VERSION | FLAG_GUID;
    for (line = strtok_r(text, "\n", &save); line; line = strtok_r(NULL, "\n", &save)) {
        char *value = strchr(line, '=');
        if (!value) continue;
        *value++ = 0;
        if (!strcmp(line, "mac")) { parse_mac(value, info->mac.bytes); info->validDataFlags |= FLAG_MAC; }
        else if (!strcmp(line, "ip")) { info->ip = parse_ip(value); info->validDataFlags |= FLAG_IP; }
        else if (!strcmp(line, "mask")) { info->subnetMask = parse_ip(value); info->validDataFlags |= FLAG_MASK; }
        else if (!strcmp(line, "gateway")) { info->gateway = parse_ip(value); info->validDataFlags |= FLAG_GATEWAY; }
        else if (!strcmp(line, "dns")) { info->dns = parse_ip(value); info->validDataFlags |= FLAG_DNS; }
        else if (!strcmp(line, "dhcp")) { info->dhcpMode = (uint8_t)atoi(value); info->validDataFlags |= FLAG_DHCP; }
        else if (!strcmp(line, "name")) { snprintf(info->name, sizeof info->name, "%s", value); info->validDataFlags |= FLAG_NAME; }
        else if (!strcmp(line, "product")) { snprintf(info->productName, sizeof info->productName, "%s", value); info->validDataFlags |= FLAG_PRODUCT; }
        else if (!strcmp(line, "vendordata")) {
            size_t length = strlen(value);
            if (length > sizeof info->vendorData.data) length = sizeof info->vendorData.data;
            memcpy(info->vendorData.data, value, length);
            info->vendorData.length = (uint8_t)length;
            info->validDataFlags |= FLAG_VENDOR_DATA;
        }
    }
    info->interfaceAddress = interface_address(info->ip);
}

static void push_result(Handle *h, const AddpDeviceInfo *info)
{
    Result *r = calloc(1, sizeof *r);
    void *event;
    r->info = *info;
    pthread_mutex_lock(&h->lock);
    if (h->tail) h->tail->next = r; else h->head = r;
    h->tail = r;
    h->count++;
    event = h->event;
    pthread_mutex_unlock(&h->lock);
    if (event) signal_event(event);
}

static unsigned next_id(Handle *h)
{
    unsigned id;
    pthread_mutex_lock(&h->lock);
    id = ++h->sequence;
    pthread_mutex_unlock(&h->lock);
    return id;
}

static void send_request(Handle *h, int s, unsigned id, const char *command, const char *arguments)
{
    char buffer[1024];
    struct sockaddr_in to = stub_endpoint();
    int n = snprintf(buffer, sizeof buffer, "%s\n%u\n%s%s%s", command, id, h->guidText, arguments ? "\n" : "", arguments ? arguments : "");
    sendto(s, buffer, (size_t)n, 0, (struct sockaddr *)&to, sizeof to);
}

/*
 * Sends SEARCH and queues the answers. An async search (running given) goes on until it is
 * stopped or its lifetime ends; a sync search ends at the first gap longer than interpacket.
 */
static int run_search(Handle *h, long interpacket, long total, volatile int *running)
{
    char buffer[4096];
    int s = open_socket(), found = 0;
    unsigned id = next_id(h);
    long deadline = now_ms() + total;
    if (s < 0) return -1;
    send_request(h, s, id, "SEARCH", NULL);
    for (;;) {
        long limit = deadline, now = now_ms();
        AddpDeviceInfo info;
        if (running) {
            if (!*running) break;
            if (limit > now + 100) limit = now + 100;
        } else if (now + interpacket < limit) {
            limit = now + interpacket;
        }
        if (receive_reply(s, id, limit, buffer, sizeof buffer) < 0) {
            if (!running || now_ms() >= deadline) break;
            continue;
        }
        parse_info(h, buffer, &info);
        push_result(h, &info);
        found++;
    }
    close(s);
    return found;
}

static void *search_thread(void *argument)
{
    Handle *h = argument;
    run_search(h, 0, SEARCH_LIFETIME_S * 1000L, &h->searching);
    return NULL;
}

/* Sends a command and waits for OK or ERR; a silent device is a timeout. */
static int16_t command(Handle *h, const char *name, const char *arguments, char *reply, int replySize)
{
    char buffer[4096];
    int s = open_socket(), n;
    unsigned id = next_id(h);
    if (s < 0) { set_error(h, -1, "Cannot open a socket."); return RESULT_FAIL; }
    send_request(h, s, id, name, arguments);
    n = receive_reply(s, id, now_ms() + COMMAND_TIMEOUT_MS, buffer, sizeof buffer);
    close(s);
    if (n < 0) { set_error(h, ERROR_TIMEOUT, "The device did not answer in time."); return RESULT_TIMEOUT; }
    if (!strncmp(buffer, "ERR\n", 4)) {
        char *code = strchr(buffer + 4, '\n');
        int error = code ? atoi(code + 1) : ERROR_INVALID_VALUE;
        set_error(h, (int16_t)error, error == ERROR_AUTHENTICATION_FAILED ? "Authentication failed." : "The device refused the command.");
        return RESULT_FAIL;
    }
    if (reply) snprintf(reply, (size_t)replySize, "%s", buffer);
    set_error(h, ERROR_SUCCESS, "Success.");
    return RESULT_SUCCESS;
}

static void format_mac(const AddpMAC *mac, char *text)
{
    sprintf(text, "%02X:%02X:%02X:%02X:%02X:%02X", mac->bytes[0], mac->bytes[1], mac->bytes[2], mac->bytes[3], mac->bytes[4], mac->bytes[5]);
}

static void format_ip(uint32_t ip, char *text)
{
    struct in_addr a;
    a.s_addr = ip;
    inet_ntop(AF_INET, &a, text, INET_ADDRSTRLEN);
}

void *ADDPOpen(uint32_t vendorID, const uint8_t *vendorGuid)
{
    Handle *h = calloc(1, sizeof *h);
    const uint8_t *g = vendorGuid;
    h->vendorID = vendorID;
    memcpy(h->vendorGuid, vendorGuid, 16);
    snprintf(h->guidText, sizeof h->guidText, "%02x%02x%02x%02x-%02x%02x-%02x%02x-%02x%02x-%02x%02x%02x%02x%02x%02x",
             g[3], g[2], g[1], g[0], g[5], g[4], g[7], g[6], g[8], g[9], g[10], g[11], g[12], g[13], g[14], g[15]);
    pthread_mutex_init(&h->lock, NULL);
    set_error(h, ERROR_SUCCESS, "Success.");
    return h;
}

static void clear_results(Handle *h)
{
    pthread_mutex_lock(&h->lock);
    while (h->head) { Result *r = h->head; h->head = r->next; free(r); }
    h->tail = NULL;
    h->count = 0;
    pthread_mutex_unlock(&h->lock);
}

void ADDPStopSearch(Handle *h)
{
    if (!h || !h->searching) return;
    h->searching = 0;
    pthread_join(h->searchThread, NULL);
    pthread_mutex_lock(&h->lock);
    h->event = NULL;
    pthread_mutex_unlock(&h->lock);
}

void ADDPClose(Handle *h)
{
    if (!h) return;
    ADDPStopSearch(h);
    clear_results(h);
    pthread_mutex_destroy(&h->lock);
    free(h);
}

int16_t ADDPGetLastError(Handle *h)
{
    return h ? h->lastError : RESULT_FAIL;
}

int16_t ADDPGetLastErrorMessage(Handle *h, char *message, uint32_t maxLength)
{
    if (!h || !message || maxLength == 0) return RESULT_FAIL;
    snprintf(message, maxLength, "%s", h->lastMessage);
    return RESULT_SUCCESS;
}

int16_t ADDPGetSearchResultCount(Handle *h)
{
    int count;
    if (!h) return RESULT_FAIL;
    pthread_mutex_lock(&h->lock);
    count = h->count;
    pthread_mutex_unlock(&h->lock);
    return (int16_t)count;
}

/* Hands out the oldest results; the event is signalled again while results remain. */
int16_t ADDPGetSearchResults(Handle *h, AddpDeviceInfo *results, uint16_t count)
{
    int filled = 0, remain;
    void *event;
    if (!h) return RESULT_FAIL;
    pthread_mutex_lock(&h->lock);
    while (filled < count && h->head) {
        Result *r = h->head;
        results[filled++] = r->info;
        h->head = r->next;
        if (!h->head) h->tail = NULL;
        h->count--;
        free(r);
    }
    remain = h->count;
    event = h->event;
    pthread_mutex_unlock(&h->lock);
    if (remain > 0 && event) signal_event(event);
    return (int16_t)filled;
}

int16_t ADDPStartAsyncSearchEvent(Handle *h, void *event)
{
    if (!h || !event) return RESULT_FAIL;
    if (h->searching) { set_error(h, ERROR_INVALID_VALUE, "A search is already running."); return RESULT_FAIL; }
    pthread_mutex_lock(&h->lock);
    h->event = event;
    pthread_mutex_unlock(&h->lock);
    h->searching = 1;
    if (pthread_create(&h->searchThread, NULL, search_thread, h) != 0) {
        h->searching = 0;
        set_error(h, RESULT_FAIL, "Cannot start the search.");
        return RESULT_FAIL;
    }
    return RESULT_SUCCESS;
}

int16_t ADDPStartSyncSearchEx(Handle *h, uint32_t interpacketTimeout, uint32_t totalTimeout)
{
    int found;
    if (!h) return RESULT_FAIL;
    found = run_search(h, (long)interpacketTimeout, (long)totalTimeout, NULL);
    if (found < 0) {
        set_error(h, RESULT_FAIL, "Cannot open a socket.");
        return RESULT_FAIL;
    }
    return ADDPGetSearchResultCount(h);
}

int16_t ADDPStartSyncSearch(Handle *h)
{
    return ADDPStartSyncSearchEx(h, 5000, 60000);
}

int16_t ADDPStartAsyncSearchMessage(Handle *h, void *hwnd, int msg, void *lparam)
{
    if (h) set_error(h, 5, "Window messages are not supported.");
    return RESULT_FAIL;
}

int16_t ADDPGetDeviceInfo(Handle *h, const AddpMAC *mac, AddpDeviceInfo *info)
{
    char text[32], reply[4096];
    int16_t result;
    if (!h || !mac || !info) return RESULT_FAIL;
    format_mac(mac, text);
    result = command(h, "INFO", text, reply, sizeof reply);
    if (result == RESULT_SUCCESS) parse_info(h, reply, info);
    return result;
}

int16_t ADDPSetNetwork(Handle *h, const AddpMAC *mac, uint32_t ip, uint32_t mask, uint32_t gateway, const char *password)
{
    char arguments[512], macText[32], ipText[INET_ADDRSTRLEN], maskText[INET_ADDRSTRLEN], gatewayText[INET_ADDRSTRLEN];
    if (!h || !mac) return RESULT_FAIL;
    format_mac(mac, macText);
    format_ip(ip, ipText);
    format_ip(mask, maskText);
    format_ip(gateway, gatewayText);
    snprintf(arguments, sizeof arguments, "%s\n%s\n%s\n%s\n%s", macText, ipText, maskText, gatewayText, password ? password : "");
    return command(h, "SETNET", arguments, NULL, 0);
}

int16_t ADDPSetDHCP(Handle *h, const AddpMAC *mac, uint8_t dhcpMode, const char *password)
{
    char arguments[512], macText[32];
    if (!h || !mac) return RESULT_FAIL;
    format_mac(mac, macText);
    snprintf(arguments, sizeof arguments, "%s\n%d\n%s", macText, dhcpMode, password ? password : "");
    return command(h, "SETDHCP", arguments, NULL, 0);
}

int16_t ADDPRebootDevice(Handle *h, const AddpMAC *mac, const char *password)
{
    char arguments[512], macText[32];
    if (!h || !mac) return RESULT_FAIL;
    format_mac(mac, macText);
    snprintf(arguments, sizeof arguments, "%s\n%s", macText, password ? password : "");
    return command(h, "REBOOT", arguments, NULL, 0);
}
