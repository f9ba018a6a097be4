/*
 * NetWork: the client's native network plug-in, imported by MyNetWork (DllImport "NetWork").
 * One TCP connection to the game server. Commands go out as text ended by '\n'; the server's
 * packets (4-byte little-endian length, then at most 65536 bytes of payload) are read by a
 * background thread and queued whole until NetReceive takes them.
 * Build: gcc -shared -fPIC -O2 -o libNetWork.so NetWork.c -lpthread
 */
#include <errno.h>
#include <netdb.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/types.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_PAYLOAD 65536

struct packet {
	struct packet *next;
	int len;
	unsigned char data[];
};

static int sock = -1;
static pthread_t thread;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct packet *head, *tail;

/* Reads exactly len bytes; 0 on success, -1 on error or end of stream. */
static int read_full(int fd, unsigned char *buf, int len) {
	while (len > 0) {
		ssize_t n = recv(fd, buf, len, 0);
		if (n < 0 && errno == EINTR)
			continue;
		if (n <= 0)
			return -1;
		buf += n;
		len -= n;
	}
	return 0;
}

/* Background thread: reassembles packets and queues them until the socket closes. */
static void *receive_loop(void *arg) {
	int fd = (int)(long)arg;
	unsigned char hdr[4];
	for (;;) {
		if (read_full(fd, hdr, 4) < 0)
			break;
		unsigned int len = hdr[0] | hdr[1] << 8 | hdr[2] << 16 | (unsigned int)hdr[3] << 24;
		if (len > MAX_PAYLOAD) {
			/* Protocol error: close the connection. */
			shutdown(fd, SHUT_RDWR);
			break;
		}
		struct packet *p = malloc(sizeof(struct packet) + len);
		if (!p)
			break;
		p->next = NULL;
		p->len = len;
		if (read_full(fd, p->data, len) < 0) {
			free(p);
			break;
		}
		if (len == 0) {
			/* An empty payload carries no message. */
			free(p);
			continue;
		}
		pthread_mutex_lock(&lock);
		if (tail)
			tail->next = p;
		else
			head = p;
		tail = p;
		pthread_mutex_unlock(&lock);
	}
	return NULL;
}

EXPORT void CloseNet(void) {
	if (sock < 0)
		return;
	shutdown(sock, SHUT_RDWR);
	pthread_join(thread, NULL);
	close(sock);
	sock = -1;
	/* Drop what was not read. */
	pthread_mutex_lock(&lock);
	while (head) {
		struct packet *p = head;
		head = p->next;
		free(p);
	}
	tail = NULL;
	pthread_mutex_unlock(&lock);
}

EXPORT void CreateNet(const char *addr) {
	char host[256];
	struct addrinfo hints, *res, *ai;
	int fd = -1;

	CloseNet();
	if (!addr)
		return;
	const char *colon = strrchr(addr, ':');
	if (!colon || colon == addr || (size_t)(colon - addr) >= sizeof(host))
		return;
	memcpy(host, addr, colon - addr);
	host[colon - addr] = '\0';

	memset(&hints, 0, sizeof(hints));
	hints.ai_family = AF_UNSPEC;
	hints.ai_socktype = SOCK_STREAM;
	if (getaddrinfo(host, colon + 1, &hints, &res) != 0)
		return;
	for (ai = res; ai; ai = ai->ai_next) {
		fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
		if (fd < 0)
			continue;
		if (connect(fd, ai->ai_addr, ai->ai_addrlen) == 0)
			break;
		close(fd);
		fd = -1;
	}
	freeaddrinfo(res);
	if (fd < 0)
		return;

	if (pthread_create(&thread, NULL, receive_loop, (void *)(long)fd) != 0) {
		close(fd);
		return;
	}
	sock = fd;
}

EXPORT void NetSend(const unsigned char *buf, int len) {
	if (sock < 0 || len < 0)
		return;
	unsigned char *msg = malloc(len + 1);
	if (!msg)
		return;
	if (len > 0)
		memcpy(msg, buf, len);
	msg[len] = '\n';
	int off = 0;
	while (off < len + 1) {
		ssize_t n = send(sock, msg + off, len + 1 - off, MSG_NOSIGNAL);
		if (n < 0 && errno == EINTR)
			continue;
		if (n <= 0)
			break;
		off += n;
	}
	free(msg);
}

/* Copies the next whole payload into buf (65536 bytes) and returns its length, or 0 if none. */
EXPORT int NetReceive(unsigned char *buf) {
	pthread_mutex_lock(&lock);
	struct packet *p = head;
	if (p) {
		head = p->next;
		if (!head)
			tail = NULL;
	}
	pthread_mutex_unlock(&lock);
	if (!p)
		return 0;
	int len = p->len;
	memcpy(buf, p->data, len);
	free(p);
	return len;
}

/* Copies data from pos up to the first 0 byte, or up to len, into p; returns the count. */
EXPORT int GetChars(const unsigned char *data, unsigned char *p, int len, int pos) {
	int n = 0;
	if (pos < 0)
		return 0;
	while (pos + n < len && data[pos + n] != 0) {
		p[n] = data[pos + n];
		n++;
	}
	return n;
}
