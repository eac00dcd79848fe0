/* Stand-in for the Windows call MessageBoxW of User32.dll, which is not here: with no desktop, the
   box is a line "title: text" on standard error, answered at once with OK (1). */
#include <stdint.h>
#include <stdio.h>

/* Writes a UTF-16 string as UTF-8. */
static void put(const uint16_t *s)
{
	for (; *s; ++s)
	{
		unsigned c = *s;
		if (c < 0x80)
			fputc(c, stderr);
		else if (c < 0x800)
		{
			fputc(0xC0 | (c >> 6), stderr);
			fputc(0x80 | (c & 0x3F), stderr);
		}
		else
		{
			fputc(0xE0 | (c >> 12), stderr);
			fputc(0x80 | ((c >> 6) & 0x3F), stderr);
			fputc(0x80 | (c & 0x3F), stderr);
		}
	}
}

int MessageBoxW(int hwnd, const uint16_t *text, const uint16_t *title, unsigned int type)
{
	put(title);
	fputs(": ", stderr);
	put(text);
	fputc('\n', stderr);
	fflush(stderr);
	return 1;
}
