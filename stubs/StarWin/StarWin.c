/* Stands in for the native StarWin client library: one TCP connection, each message framed
   as a 4-byte little-endian length followed by its bytes. */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

enum { READY = 0, ERROR = 1, CONNECTING = 6, CONNECTED = 7, NONE = 8 };
enum { DISCONNECTED_FROM_SERVER = 0x0109, CREATE_CONNECTION_FAIL = 0x010C };

typedef struct msg { struct msg *next; unsigned int size; unsigned char data[]; } msg;
typedef struct { int fd; unsigned int gen; struct sockaddr_in addr; } conn;

static pthread_mutex_t m = PTHREAD_MUTEX_INITIALIZER;
static int status = NONE, error, fd = -1;
static unsigned int gen; /* bumped on every disconnect, so an old thread knows it is stale */
static msg *queue, **queue_end = &queue, *batch;
static int batch_count;

static void free_list(msg *p)
{
	while (p) {
		msg *n = p->next;
		free(p);
		p = n;
	}
}

/* Caller holds m. */
static void drop(void)
{
	if (fd >= 0)
		shutdown(fd, SHUT_RDWR); /* the connection's thread closes it */
	fd = -1;
	gen++;
	error = 0;
	free_list(queue);
	free_list(batch);
	queue = batch = NULL;
	queue_end = &queue;
	batch_count = 0;
	status = NONE;
}

static int read_all(int s, void *p, size_t n)
{
	while (n) {
		ssize_t r = recv(s, p, n, 0);
		if (r <= 0)
			return 0;
		p = (char *)p + r;
		n -= r;
	}
	return 1;
}

static void *run(void *arg)
{
	conn c = *(conn *)arg;
	free(arg);
	int ok = connect(c.fd, (struct sockaddr *)&c.addr, sizeof c.addr) == 0;
	int one = 1;
	setsockopt(c.fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof one);
	pthread_mutex_lock(&m);
	if (c.gen != gen) {
		ok = 0;
	} else if (ok) {
		status = CONNECTED;
	} else {
		status = ERROR;
		error = CREATE_CONNECTION_FAIL;
		fd = -1;
	}
	pthread_mutex_unlock(&m);
	while (ok) {
		unsigned char h[4];
		msg *p = NULL;
		ok = read_all(c.fd, h, 4);
		if (ok) {
			uint32_t n = h[0] | h[1] << 8 | h[2] << 16 | (uint32_t)h[3] << 24;
			p = malloc(sizeof(msg) + n);
			ok = p && read_all(c.fd, p->data, n);
			if (ok) {
				p->next = NULL;
				p->size = n;
			}
		}
		pthread_mutex_lock(&m);
		if (c.gen != gen) {
			ok = 0;
		} else if (ok) {
			*queue_end = p;
			queue_end = &p->next;
			p = NULL;
		} else {
			status = ERROR;
			error = DISCONNECTED_FROM_SERVER;
			fd = -1;
		}
		pthread_mutex_unlock(&m);
		free(p);
	}
	close(c.fd);
	return NULL;
}

void STOS_InitCRCTable(void) {}
void STOS_HeapInit(void) {}
void STSC_SetClientVersion(int major, int minor, int revision) {}

void STSC_Init(unsigned short connectType)
{
	pthread_mutex_lock(&m);
	drop();
	pthread_mutex_unlock(&m);
}

int STSC_GetStatus(void)
{
	pthread_mutex_lock(&m);
	int s = status;
	pthread_mutex_unlock(&m);
	return s;
}

void STSC_ResetStatus(void)
{
	pthread_mutex_lock(&m);
	drop();
	status = READY;
	pthread_mutex_unlock(&m);
}

unsigned int STNET_IPTON(const char *ip)
{
	return inet_addr(ip);
}

void STSC_Connect(unsigned int ip, unsigned short port)
{
	pthread_t t;
	conn *c = malloc(sizeof *c);
	pthread_mutex_lock(&m);
	drop();
	if (c) {
		memset(c, 0, sizeof *c);
		c->addr.sin_family = AF_INET;
		c->addr.sin_addr.s_addr = ip;
		c->addr.sin_port = htons(port);
		c->gen = gen;
		c->fd = socket(AF_INET, SOCK_STREAM, 0);
	}
	/* The thread frees c, so its socket is kept before the thread starts. */
	int s = c ? c->fd : -1;
	if (s >= 0 && pthread_create(&t, NULL, run, c) == 0) {
		pthread_detach(t);
		fd = s;
		status = CONNECTING;
	} else {
		if (c && c->fd >= 0)
			close(c->fd);
		free(c);
		status = ERROR;
		error = CREATE_CONNECTION_FAIL;
	}
	pthread_mutex_unlock(&m);
}

void STSC_Disconnect(void)
{
	pthread_mutex_lock(&m);
	drop();
	pthread_mutex_unlock(&m);
}

int STSC_SendData(void *buffer, unsigned int size)
{
	unsigned char *b = malloc(4 + (size_t)size);
	int ok = 0;
	if (!b)
		return 0;
	b[0] = size;
	b[1] = size >> 8;
	b[2] = size >> 16;
	b[3] = size >> 24;
	memcpy(b + 4, buffer, size);
	pthread_mutex_lock(&m);
	if (status == CONNECTED) {
		size_t n = 4 + (size_t)size, done = 0;
		ssize_t r = 1;
		while (done < n && (r = send(fd, b + done, n - done, MSG_NOSIGNAL)) > 0)
			done += r;
		ok = done == n;
	}
	pthread_mutex_unlock(&m);
	free(b);
	return ok;
}

int STSC_GetError(void)
{
	pthread_mutex_lock(&m);
	int e = error;
	pthread_mutex_unlock(&m);
	return e;
}

int STSC_HaveError(void)
{
	return STSC_GetError() != 0;
}

const char *STSC_GetErrorString(void)
{
	switch (STSC_GetError()) {
	case 0: return "no error";
	case DISCONNECTED_FROM_SERVER: return "disconnected from server";
	case CREATE_CONNECTION_FAIL: return "could not connect to server";
	default: return "unknown error";
	}
}

int STSC_HaveData(void)
{
	pthread_mutex_lock(&m);
	int r = queue != NULL;
	pthread_mutex_unlock(&m);
	return r;
}

void STSC_StartGetData(void)
{
	pthread_mutex_lock(&m);
	msg **end = &batch;
	while (*end)
		end = &(*end)->next;
	*end = queue;
	for (msg *p = queue; p; p = p->next)
		batch_count++;
	queue = NULL;
	queue_end = &queue;
	pthread_mutex_unlock(&m);
}

int STSC_GetDataCount(void)
{
	pthread_mutex_lock(&m);
	int n = batch_count;
	pthread_mutex_unlock(&m);
	return n;
}

void STSC_GetData(int idx, void *buffer, unsigned int *size)
{
	pthread_mutex_lock(&m);
	msg *p = idx >= 0 ? batch : NULL;
	while (p && idx--)
		p = p->next;
	if (p) {
		memcpy(buffer, p->data, p->size < *size ? p->size : *size);
		*size = p->size;
	} else {
		*size = 0;
	}
	pthread_mutex_unlock(&m);
}

void STSC_EndGetData(void)
{
	pthread_mutex_lock(&m);
	free_list(batch);
	batch = NULL;
	batch_count = 0;
	pthread_mutex_unlock(&m);
}
