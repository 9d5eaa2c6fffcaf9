// Compile-only stand-in of the Java binding (Java.Lang, Java.Lang.Reflect, Java.Net, Java.IO, Java.Interop) for 002: only what 002 uses.
namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        public IntPtr Handle => default;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence : IEnumerable<char> { }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) { }
        public IEnumerator<char> GetEnumerator() => default;
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => default;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        /// <summary>
        /// Gives null in this stub, while the binding returns a Throwable that wraps the exception.
        /// </summary>
        public static Throwable FromException(System.Exception e) => default;
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public sealed class Class : Object
    {
        public static Class FromType(Type type) => default;
        public Java.Lang.Reflect.Field GetDeclaredField(string name) => default;
    }

    public sealed class StringBuilder : Object
    {
        public StringBuilder Append(string str) => default;
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Field : Java.Lang.Object
    {
        public bool Accessible { get; set; }
        public void Set(Java.Lang.Object obj, Java.Lang.Object value) { }
    }
}

namespace Java.Net
{
    public class ConnectException : Java.IO.IOException { }

    public class UnknownHostException : Java.IO.IOException { }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception { }

    public class File : Java.Lang.Object
    {
        public File(string path) { }
        public File(File parent, string child) { }
        public string AbsolutePath => default;
        /// <summary>
        /// Always false here, whatever the path, while Java checks the file system.
        /// </summary>
        public bool Exists() => default;
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { }
    }
}
