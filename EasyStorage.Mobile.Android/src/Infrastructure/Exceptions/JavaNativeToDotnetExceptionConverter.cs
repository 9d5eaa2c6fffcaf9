/*
 * Maps Java networking and I/O exceptions to WebException so that .NET callers can handle them as
 * one type; any other exception is returned unchanged.
 */
using EasyStorage.Mobile.Core.Infrastructure.Exceptions;
using System.Net;

namespace EasyStorage.Mobile.Android.Infrastructure.Exceptions;

public class JavaNativeToDotnetExceptionConverter : IJavaNativeToDotnetExceptionConverter
{
    public Exception Convert(Exception javaNativeException)
    {
        switch (javaNativeException)
        {
            // Both exceptions below are Java IOException subclasses, so they must be matched
            // before the IOException case to keep their own messages.
            case Java.Net.ConnectException exception: return new WebException("Java.Net.ConnectException", exception);
            case Java.Net.UnknownHostException exception: return new WebException("Java.Net.UnknownHostException", exception);
            case Java.IO.IOException exception: return new WebException("Java.IO.IOException", exception);
        }

        return javaNativeException;
    }
}
