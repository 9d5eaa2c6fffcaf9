/*
 * Tests how business exceptions become text and JSON. ErrorFormatterService.Format turns an
 * exception into its message with its values filled in, and the import resource fills its
 * placeholders the same way. The JSON options from SystemTextJsonOptionsFactoryService write a
 * list of exceptions keyed by error code and read them back as their types.
 */
using System.Text.Json;
using EasyStorage.Common.Infrastructure.BusinessErrors;
using EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;
using EasyStorage.Common.Infrastructure.Excel.Resources;
using EasyStorage.Common.Infrastructure.Exceptions;
using EasyStorage.Common.Infrastructure.Extensions;
using EasyStorage.Common.Infrastructure.Json;

namespace EasyStorage.Tests.Common;

public class BusinessErrorTests
{
    /// <summary>
    /// Has an error code that no formatter entry maps, so Format throws NotImplementedException for
    /// it.
    /// </summary>
    private class UnmappedBusinessException : BusinessException
    {
        public override string ErrorCode => "unmapped";
    }

    [Fact]
    public void A_business_exception_is_formatted_to_its_text_with_its_values()
    {
        var text = ErrorFormatterService.Format(new ExternalIntegrationDocumentNotFoundException(4711));

        Assert.Contains("4711", text);
        Assert.Throws<NotImplementedException>(() => ErrorFormatterService.Format(new UnmappedBusinessException()));
    }

    [Fact]
    public void Resource_texts_carry_the_values_their_callers_pass()
    {
        var productSetText = ErrorFormatterService.Format(new ExternalIntegrationProductSetHasMoreComponentsInRecipeThanPossibleToFetchFromDbException(4711));
        var importText = ImportFormattableResource.GetValidatorValueNotFound("kg2", "Unit").Format();

        Assert.Contains("4711", productSetText);
        // The import validator text puts both the missing value and the column name in quotes.
        Assert.Contains("\"kg2\"", importText);
        Assert.Contains("\"Unit\"", importText);
    }

    [Fact]
    public void Errors_travel_through_json_by_their_error_code()
    {
        var options = new SystemTextJsonOptionsFactoryService().Create();
        List<EasyStorageBaseException> errors = [new ExternalIntegrationDocumentNotFoundException(4711)];

        var json = JsonSerializer.Serialize(errors, options);
        var read = JsonSerializer.Deserialize<List<EasyStorageBaseException>>(json, options);

        // The error code is the key in the written JSON, and reading it back gives the same
        // exception type with DocumentId 4711.
        Assert.Contains("global.external_integration_document_not_found", json);
        Assert.Equal(4711, Assert.IsType<ExternalIntegrationDocumentNotFoundException>(Assert.Single(read!)).DocumentId);
        // An error code that isn't known throws InvalidOperationException on read rather than
        // being skipped.
        Assert.Throws<InvalidOperationException>(() =>
            JsonSerializer.Deserialize<List<EasyStorageBaseException>>("""{"global.no_such_error":{}}""", options));
    }
}
