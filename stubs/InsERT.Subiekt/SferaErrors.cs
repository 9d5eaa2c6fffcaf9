// Stand-in for the errors of InsERT's Sfera COM interop (Subiekt GT): a refusal comes as a COMException, as
// the Subiekt worker (006) expects.
using System.Runtime.InteropServices;

namespace InsERT;

internal static class SferaErrors
{
    private const int E_FAIL = unchecked((int)0x80004005);

    public static COMException Refused(string message) => new(message, E_FAIL);
}
