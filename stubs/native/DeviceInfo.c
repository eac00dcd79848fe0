/* Stand-in for the vendor's device helper (libDeviceInfo), which is not here: it finds the robot's
   serial port as an entry named COM<n> in the working directory, where SerialPort("COM<n>") opens
   it on this machine. */
#include <dirent.h>
#include <stdlib.h>
#include <string.h>

/* n of the first entry named COM<n>, or -1 when there is none. */
int GetBrirerelSerialPort(void)
{
	DIR *dir = opendir(".");
	struct dirent *entry;
	int port = -1;

	if (dir == NULL)
		return -1;
	while (port == -1 && (entry = readdir(dir)) != NULL)
	{
		char *end;
		long n;

		if (strncmp(entry->d_name, "COM", 3) != 0 || entry->d_name[3] < '0' || entry->d_name[3] > '9')
			continue;
		n = strtol(entry->d_name + 3, &end, 10);
		if (*end == '\0')
			port = (int)n;
	}
	closedir(dir);
	return port;
}
