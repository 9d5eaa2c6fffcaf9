/*
 * Wraps a value with a flag telling whether it was supplied, so that an import can tell a missing
 * field apart from one that was explicitly set.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Optional;

public class Optional
{
}

public class Optional<TValue>
{
    public TValue Value { get; set; }
    public bool IsDefined { get; set; }

    public Optional()
    {
    }

    public Optional(TValue value, bool isDefined) : this()
    {
        Value = value;
        IsDefined = isDefined;
    }

    public Optional(TValue value) : this(value, true)
    {
    }

    public static Optional<TValue> Undefined()
    {
        return new Optional<TValue>(default, false);
    }

    /// <summary>
    /// On update an undefined field leaves the target untouched; on create an undefined field is
    /// written as default; a defined field is always written.
    /// </summary>
    public static void SetImportValue(bool isUpdate,Optional<TValue> field, Action<TValue> setter)
    {
        if (isUpdate && field.IsDefined == false)
        {
            return;
        }

        if (isUpdate == false && field.IsDefined == false)
        {
            setter(default);
            return;
        }
            
        setter(field.Value);
    }
}
