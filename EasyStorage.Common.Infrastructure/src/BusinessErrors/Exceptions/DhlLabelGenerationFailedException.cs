/*
 * Courier error for failed label generation; Error carries the reason text.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlLabelGenerationFailedException : BusinessException
{
    public override string ErrorCode => "dhl_label_generation_failed";
    /// <summary>
    /// The null! initializer only suppresses the nullable warning, so the parameterless constructor
    /// leaves Error null.
    /// </summary>
    public string Error { get; set; } = null!;

    public DhlLabelGenerationFailedException()
    { }

    public DhlLabelGenerationFailedException(string error) : this() => Error = error;
}
