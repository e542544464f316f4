/* Stand-in for the mail client's Simple MAPI library (MAPI32.DLL), which does not exist here:
   MAPISendMail records the message it is handed, appending it to the file that the environment
   variable IXRETRO_MAPI_OUTBOX names (default: mapi-outbox.txt in the working directory).
   Mono maps MAPI32.DLL to this library through FENNELIX.Utils.dll.config. */
#include <stdio.h>
#include <stdlib.h>

typedef struct { int reserved; int recipClass; char *name; char *address; int eidSize; void *entryId; } MapiRecipDesc;
typedef struct { int reserved; int flags; int position; char *path; char *name; void *type; } MapiFileDesc;
typedef struct {
    int reserved; char *subject; char *noteText; char *messageType; char *dateReceived; char *conversationId;
    int flags; void *originator; int recipCount; MapiRecipDesc *recips; int fileCount; MapiFileDesc *files;
} MapiMessage;

#define S(x) ((x) ? (x) : "")

int MAPISendMail(void *session, void *hwnd, MapiMessage *msg, int flags, int reserved)
{
    const char *path = getenv("IXRETRO_MAPI_OUTBOX");
    FILE *f = fopen(path && *path ? path : "mapi-outbox.txt", "a");
    int i;
    if (!f)
        return 2; /* MAPI_E_FAILURE */
    fprintf(f, "-begin message\nflags: %d\nsubject: %s\n", flags, S(msg->subject));
    for (i = 0; i < msg->recipCount; i++)
        fprintf(f, "recipient: %d %s <%s>\n", msg->recips[i].recipClass, S(msg->recips[i].name), S(msg->recips[i].address));
    for (i = 0; i < msg->fileCount; i++)
        fprintf(f, "file: %s (%s)\n", S(msg->files[i].path), S(msg->files[i].name));
    fprintf(f, "body:\n%s\n-end\n", S(msg->noteText));
    fclose(f);
    return 0;
}
