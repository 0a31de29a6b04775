/*
 * Stand-in for the Windows user32.dll, which is not on this machine: only MessageBeep, which
 * Form_Main imports. The beep is a BEL written to stderr.
 */
#include <stdio.h>

int MessageBeep(int type)
{
    fputc('\a', stderr);
    return 1;
}
