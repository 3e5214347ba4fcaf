/*
 * Stand-in for StrFormatByteSize of Windows' Shlwapi.dll, which ScanEntry P/Invokes and Linux
 * lacks. The build puts it beside mcat.exe as libshlwapi.so, and the dllmap in app.config maps
 * Shlwapi.dll to it for Mono, which finds the plain name StrFormatByteSize and passes the buffer as
 * a UTF-8 char* of bufferSize bytes.
 *
 * The size is written as Windows shows it: "532 bytes" below 1024, otherwise in KB, MB, GB, TB, PB
 * or EB (units of 1024) with three significant digits, truncated: "1.50 KB", "15.0 KB", "150 KB".
 * A value of 1000 units or more moves to the next unit: 1,024,000 bytes (1000 KB) is "0.97 MB".
 * Returns the buffer, as Windows does.
 */
#include <stdio.h>
#include <stdint.h>

int64_t StrFormatByteSize (int64_t size, char *buffer, int bufferSize)
{
	static const char *units[] = { "KB", "MB", "GB", "TB", "PB", "EB" };
	uint64_t whole, rest, mask;
	char fraction[3];
	int shift = 10, unit = 0, decimals, i;

	if (size < 1024) {
		snprintf (buffer, bufferSize, "%lld bytes", (long long) size);
		return (int64_t) (intptr_t) buffer;
	}
	while (unit < 5 && ((uint64_t) size >> shift) >= 1000) {
		shift += 10;
		unit++;
	}
	whole = (uint64_t) size >> shift;
	mask = ((uint64_t) 1 << shift) - 1;
	rest = (uint64_t) size & mask;
	decimals = whole < 10 ? 2 : (whole < 100 ? 1 : 0);
	/* One decimal digit at a time, dropping what is left over. */
	for (i = 0; i < decimals; i++) {
		rest *= 10;
		fraction[i] = '0' + (char) (rest >> shift);
		rest &= mask;
	}
	fraction[decimals] = '\0';
	if (decimals > 0)
		snprintf (buffer, bufferSize, "%llu.%s %s", (unsigned long long) whole, fraction, units[unit]);
	else
		snprintf (buffer, bufferSize, "%llu %s", (unsigned long long) whole, units[unit]);
	return (int64_t) (intptr_t) buffer;
}
