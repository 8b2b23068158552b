/*
 * Stand-in for the Windows shell calls that HelpUtil makes (shell32 ShellExecuteW, Shlwapi
 * AssocQueryStringW, wininet InternetCheckConnectionW, hhctrl.ocx HtmlHelpW), for running under
 * Mono on Linux. The program that opens web pages is $BROWSER, else xdg-open, found on PATH.
 * Strings arrive as UTF-16 (CharSet.Unicode).
 */
#include <netdb.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

extern char **environ;

/* UTF-16 to UTF-8 (characters of the basic plane) */
static void narrow(const uint16_t *in, char *out, size_t size)
{
	size_t n = 0;
	for (; in && *in && n + 4 < size; in++) {
		unsigned c = *in;
		if (c < 0x80)
			out[n++] = (char)c;
		else if (c < 0x800) {
			out[n++] = (char)(0xC0 | c >> 6);
			out[n++] = (char)(0x80 | (c & 0x3F));
		} else {
			out[n++] = (char)(0xE0 | c >> 12);
			out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
			out[n++] = (char)(0x80 | (c & 0x3F));
		}
	}
	out[n] = 0;
}

/* the program that opens web pages, as a full path; 0 when there is none */
static int browser(char *path, size_t size)
{
	const char *name = getenv("BROWSER");
	if (!name || !*name)
		name = "xdg-open";
	if (strchr(name, '/')) {
		snprintf(path, size, "%s", name);
		return access(path, X_OK) == 0;
	}
	const char *dirs = getenv("PATH");
	while (dirs && *dirs) {
		size_t len = strcspn(dirs, ":");
		snprintf(path, size, "%.*s/%s", (int)len, dirs, name);
		if (access(path, X_OK) == 0)
			return 1;
		dirs += len + (dirs[len] == ':');
	}
	return 0;
}

static int open_with_browser(const char *target)
{
	char path[4096];
	pid_t pid;
	if (!browser(path, sizeof path))
		return 0;
	char *argv[] = { path, (char *)target, NULL };
	return posix_spawn(&pid, path, NULL, NULL, argv, environ) == 0;
}

int AssocQueryStringW(int flags, int str, const uint16_t *assoc, const uint16_t *extra, uint16_t *out, uint32_t *length)
{
	char path[4096];
	if (!browser(path, sizeof path))
		return (int)0x80070483; /* HRESULT_FROM_WIN32(ERROR_NO_ASSOCIATION) */
	uint32_t needed = (uint32_t)strlen(path) + 1;
	if (!out) {
		*length = needed;
		return 1; /* S_FALSE */
	}
	if (*length < needed) {
		*length = needed;
		return (int)0x80004003; /* E_POINTER */
	}
	for (uint32_t i = 0; i < needed; i++)
		out[i] = (unsigned char)path[i];
	*length = needed;
	return 0;
}

int InternetCheckConnectionW(const uint16_t *url, uint32_t flags, uint32_t reserved)
{
	char text[2048], host[1024], port[16] = "80";
	struct addrinfo hints = { 0 }, *addresses, *a;
	int connected = 0;
	narrow(url, text, sizeof text);
	const char *start = strstr(text, "://");
	if (!start)
		return 0;
	if (strncmp(text, "https", 5) == 0)
		strcpy(port, "443");
	start += 3;
	size_t len = strcspn(start, ":/?#");
	snprintf(host, sizeof host, "%.*s", (int)len, start);
	if (start[len] == ':')
		snprintf(port, sizeof port, "%.*s", (int)strcspn(start + len + 1, "/?#"), start + len + 1);
	hints.ai_socktype = SOCK_STREAM;
	if (getaddrinfo(host, port, &hints, &addresses) != 0)
		return 0;
	for (a = addresses; a && !connected; a = a->ai_next) {
		int fd = socket(a->ai_family, a->ai_socktype, a->ai_protocol);
		if (fd < 0)
			continue;
		connected = connect(fd, a->ai_addr, a->ai_addrlen) == 0;
		close(fd);
	}
	freeaddrinfo(addresses);
	return connected;
}

intptr_t ShellExecuteW(void *hwnd, const uint16_t *operation, const uint16_t *file, const uint16_t *parameters, const uint16_t *directory, int show)
{
	char target[4096];
	narrow(file, target, sizeof target);
	return open_with_browser(target) ? 42 : 2; /* above 32: success; 2: ERROR_FILE_NOT_FOUND */
}

void *HtmlHelpW(void *hwnd, const uint16_t *file, unsigned command, uintptr_t data)
{
	char target[4096];
	narrow(file, target, sizeof target);
	char *topic = strstr(target, "::");
	if (topic)
		*topic = 0;
	return open_with_browser(target) ? (void *)1 : NULL;
}
