/* Stand-in for the two Win32 calls the control imports and Mono lacks on Linux.
   PostMessage hands the message to the sink that the engine stand-in registers (it posts into the
   Windows Forms queue); GetShortPathName gives the path back as it is (Linux has no short names). */
#include <stdint.h>
#include <string.h>

typedef intptr_t (*message_sink)(intptr_t hwnd, int msg, int wparam, int lparam);
static message_sink sink;

void SetMessageSink(message_sink fn)
{
	sink = fn;
}

intptr_t PostMessage(intptr_t hwnd, int msg, int wparam, int lparam)
{
	return sink ? sink(hwnd, msg, wparam, lparam) : 0;
}

int GetShortPathName(const char *path, char *shortPath, int length)
{
	int n = (int)strlen(path);
	if (shortPath && length > n)
		memcpy(shortPath, path, n + 1);
	return n;
}
