/*
 * Declares a mapping from an exception raised by native Java code to a .NET Exception returned to
 * the caller.
 */
using System;

namespace EasyStorage.Mobile.Core.Infrastructure.Exceptions;

public interface IJavaNativeToDotnetExceptionConverter
{
    Exception Convert(Exception javaNativeException);
}
