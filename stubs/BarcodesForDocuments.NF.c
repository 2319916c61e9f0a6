/* Stand-in for the native half of BarcodesForDocuments.NF.dll, which is Windows x86 code these
 * machines lack. It holds only the entries that the jobs call, built as libBarcodesForDocuments.NF.so
 * beside the managed assembly so that Mono finds it from the DllImport name. */
#include <stdlib.h>

/* The handler that the host calls when the domain or process goes, and whether the default domain
 * mode was set. */
static void (*process_exit_handler)(void *sender, void *e);
static int default_domain_mode_set;

/* free_memory */
void _fn_6072_1_free_0(void *ptr)
{
    free(ptr);
}

/* buffer_c_str: here a buffer keeps its characters in itself. */
char *_fn_6005_1_c_str_0(void *buffer)
{
    return buffer;
}

/* Transfer: a value has no fields, so there is nothing to copy. */
void *_fn_6006_1_ctor_0(void *target, void *source)
{
    (void)source;
    return target;
}

/* register_process_exit: kept for the host. Not called from atexit, as Mono aborts when native
 * code calls into it after its shutdown. */
void _fn_6235_d__f_RuntimeProcessClose(void (*handler)(void *, void *))
{
    process_exit_handler = handler;
}

/* set_default_domain_mode */
void _fn_6237_d__n_SetDefaultAppDomainMode(void)
{
    default_domain_mode_set = 1;
}
