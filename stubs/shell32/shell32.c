/*
 * Stand-in for the Windows shell's SHFileOperation (shell32.dll), so that the program's
 * Delete to Trash works under Mono on Linux, where Mono loads this file as libshell32.so.
 * For FO_DELETE with FOF_ALLOWUNDO it does what the recycle bin does: it moves each path of
 * pFrom into the folder "$Recycle.Bin" at the top of the drive (mount point) that holds it.
 */
#include <libgen.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define FO_DELETE 3
#define FOF_ALLOWUNDO 0x40

/* Laid out as the Windows headers lay it out for a 64-bit process, with natural alignment. */
typedef struct {
	void *hwnd;
	unsigned int wFunc;
	const char *pFrom;
	const char *pTo;
	unsigned short fFlags;
	int fAnyOperationsAborted;
	void *hNameMappings;
	const char *lpszProgressTitle;
} SHFILEOPSTRUCT;

/* Writes to top the highest folder above path that is still on the same device. */
static int mount_point(const char *path, char *top)
{
	char copy[PATH_MAX], parent[PATH_MAX];
	struct stat st, up;

	snprintf(copy, sizeof copy, "%s", path);
	if (!realpath(dirname(copy), top) || stat(top, &st) != 0)
		return -1;
	while (strcmp(top, "/") != 0) {
		snprintf(copy, sizeof copy, "%s", top);
		snprintf(parent, sizeof parent, "%s", dirname(copy));
		if (stat(parent, &up) != 0 || up.st_dev != st.st_dev)
			break;
		snprintf(top, PATH_MAX, "%s", parent);
	}
	return 0;
}

/* Moves path into the $Recycle.Bin of its drive, beside any earlier item of the same name. */
static int recycle(const char *path)
{
	char top[PATH_MAX], bin[PATH_MAX], name[PATH_MAX], target[PATH_MAX];
	const char *base;
	struct stat st;
	int n;

	if (lstat(path, &st) != 0 || mount_point(path, top) != 0)
		return -1;
	snprintf(bin, sizeof bin, "%s/$Recycle.Bin", strcmp(top, "/") == 0 ? "" : top);
	mkdir(bin, 0700);
	snprintf(name, sizeof name, "%s", path);
	base = basename(name);
	snprintf(target, sizeof target, "%s/%s", bin, base);
	for (n = 2; lstat(target, &st) == 0; n++)
		snprintf(target, sizeof target, "%s/%s (%d)", bin, base, n);
	return rename(path, target);
}

int SHFileOperation(SHFILEOPSTRUCT *op)
{
	const char *path;
	int failed = 0;

	if (op->wFunc != FO_DELETE || !(op->fFlags & FOF_ALLOWUNDO) || !op->pFrom)
		return 1;
	/* pFrom is a list of paths, each ended by a null character, ended by an empty one. */
	for (path = op->pFrom; *path; path += strlen(path) + 1)
		if (recycle(path) != 0)
			failed = 1;
	return failed;
}
