/* Stand-in for the Windows call ExitProcess of Kernel32.dll, which is not here: it ends the process
   with the given code. */
#include <unistd.h>

int ExitProcess(unsigned int code)
{
	_exit((int)code);
}
