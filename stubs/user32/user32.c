/* Stand-in of the two Windows calls that Localizator makes (user32.dll): one window, whose handle
   FindWindow returns and whose title SetWindowText sets and prints. Strings come as UTF-16. */
#include <stdint.h>
#include <stdio.h>

static char title[1024];

void *FindWindow(const uint16_t *className, const uint16_t *windowName)
{
    return title;
}

int SetWindowText(void *window, const uint16_t *text)
{
    size_t n = 0;
    for (; *text && n < sizeof title - 4; text++)
    {
        uint16_t c = *text;
        if (c < 0x80)
            title[n++] = (char)c;
        else if (c < 0x800)
        {
            title[n++] = (char)(0xC0 | c >> 6);
            title[n++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            title[n++] = (char)(0xE0 | c >> 12);
            title[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            title[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    title[n] = 0;
    printf("window title: %s\n", title);
    fflush(stdout);
    return window == title;
}
