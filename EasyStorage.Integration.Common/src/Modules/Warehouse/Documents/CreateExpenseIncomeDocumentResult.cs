/*
 * Result of creating the document: its number and the per-position results, plus the inherited
 * IntegrationInfoLogs; the position list is null until assigned.
 */
using EasyStorage.Integration.Common.Modules.Shared;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EasyStorage.Integration.Common.Modules.Warehouse.Documents
{
    public class CreateExpenseIncomeDocumentResult : IntegrationOperationResultBaseModel
    {
        public string DocumentNumber { get; set; }

        public List<CreateExpenseIncomeDocumentPositionResult> CreateDocumentPositionsResult { get; set; }
    }
}
