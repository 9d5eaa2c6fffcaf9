/*
 * Contract for creating RW (internal issue) and PW (internal receipt) documents in Navireo from
 * NavireoCreateRwPwDocument data. One request answers asynchronously with a list of
 * CreateExpenseIncomeDocumentResult, so a single call may report more than one document.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EasyStorage.Integration.Common.Modules.Warehouse.Documents;
using EasyStorage.Integration.Common.Shared.Models;
using EasyStorage.Integration.Desktop.Worker.Common.Exceptions;
using EasyStorage.Integration.Desktop.Worker.Common.Infrastructure;
using EasyStorage.Integration.Desktop.Worker.Common.Messages.Modules.Warehouse.Documents.Navireo.RwPw;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Consts;
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;
using InsERT;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Warehouse.Documents.Services.RwPw;

public interface IRwPwDocumentCreationService
{
    Task<List<CreateExpenseIncomeDocumentResult>> CreateDocument(NavireoCreateRwPwDocument documentData);
}
