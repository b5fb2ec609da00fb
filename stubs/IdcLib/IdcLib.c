/* Stands in for the IDC platform library (a sign-in service): getIdcInfo as idcLoginScript
   declares it. Accounts come from the file named by IDC_ACCOUNTS_FILE, a line per account: token,
   IDC user id, account id, nick, login, password MD5 (tabs or spaces). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The caller's buffers hold 100 chars (256 for login). */
static void put(char *dst, size_t size, const char *src)
{
    if (dst) snprintf(dst, size, "%s", src);
}

intptr_t getIdcInfo(char *gameid, char *token, char *iduserIDC, char *accountid, char *nick, char *login, char *pass)
{
    (void)gameid;
    const char *path = getenv("IDC_ACCOUNTS_FILE");
    FILE *f = path && *path ? fopen(path, "r") : NULL;
    if (!f) return 404;
    char line[1024];
    intptr_t result = 3;
    while (result == 3 && fgets(line, sizeof line, f))
    {
        char *field[6];
        int n = 0;
        for (char *p = strtok(line, " \t\r\n"); p && n < 6; p = strtok(NULL, " \t\r\n")) field[n++] = p;
        if (n < 6 || !token || strcmp(field[0], token) != 0) continue;
        put(iduserIDC, 100, field[1]);
        put(accountid, 100, field[2]);
        put(nick, 100, field[3]);
        put(login, 256, field[4]);
        put(pass, 100, field[5]);
        result = 0;
    }
    fclose(f);
    return result;
}
