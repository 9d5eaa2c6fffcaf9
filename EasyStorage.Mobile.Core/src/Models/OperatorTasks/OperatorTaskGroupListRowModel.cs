/*
 * Turns one operator task group from the server response into the display state of a list row. The
 * constructor copies the response fields and derives the row's name, description, icon, sale state
 * text and color, status text and color, priority and date. It then calls CalculatePerformers,
 * which builds the other-performer text that also sets the background color. Many derivations read
 * properties set earlier in the constructor, so the assignment order matters. After construction,
 * UserGroupAssignmentChanged replaces the assigned users and recomputes the performers. Only
 * BackgroundColor, OtherUserTaskPerformers and OtherUserTaskPerformerName raise change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static EasyStorage.Common.Modules.Configuration.Tenant.TenantSettingsViewModel;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.ImageLoading;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Resources;
using EasyStorage.Mobile.Core.Infrastructure.Sale;
using EasyStorage.Mobile.Core.Infrastructure.TimeZone;
using EasyStorage.Mobile.Core.Modules.Sale.Sale.Services;
using static EasyStorage.Web.Client.Api.Mobile.Infrastructure.SignalR.MobileNotificationHubConfiguration;
using static EasyStorage.Web.Client.Api.Mobile.Modules.OperatorTask.OperatorTaskGroup.OperatorTaskGroupsView.GetOperatorTasksRequest;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks
{
    public class OperatorTaskGroupListRowModel : MvxViewModel
    {
        private readonly Guid _userId;

        private readonly ILocalizationService _localizationService;
        private readonly IResourceService _resourceService;
        private readonly IColorService _colorService;
        private readonly ISaleStateColorService _saleStateColorService;
        private readonly SaleIconService _saleIconService;
        private readonly TenantTimeService _tenantTimeService;

        private readonly bool _isAnySinglePickInProgress;
        private readonly bool _isAtLeastOnePickCompleted;

        private string? _otherUserTaskPerformers;
        private string? _otherUserTaskPerformerName;
        private Color _backgroundColor = Color.Transparent;

        public OperatorTaskGroupListRowModel(
            GetOperatorTasksResponse operatorTaskGroup,
            IGlobalStateService globalStateService,
            ILocalizationService localizationService,
            IResourceService resourceService,
            IColorService colorService,
            ISaleStateColorService saleStateColorService,
            SaleIconService saleIconService,
            TenantTimeService tenantTimeService)
        {
            // The current user's id is captured once, and CalculatePerformers uses it to leave
            // that user out of the list of other performers.
            _userId = globalStateService.UserData.Id;
            _localizationService = localizationService;
            _resourceService = resourceService;
            _colorService = colorService;
            _saleStateColorService = saleStateColorService;
            _saleIconService = saleIconService;
            _tenantTimeService = tenantTimeService;

            Id = operatorTaskGroup.Id;
            // Type, ConcernsProduct and IsMultiGroup must be set before GetLocalizedTaskName,
            // GetLocalizedTaskDescription and GetDrawable run, because those methods read these
            // properties rather than the response.
            Type = operatorTaskGroup.OperatorTaskGroupTypeId;
            ConcernsProduct = operatorTaskGroup.ConcernsProduct;
            TaskCounter = operatorTaskGroup.NotFinishedTasksCounter;
            // The unfinished-task counter is shown only for sale groups and stock takes. Putaway
            // and replenishment rows hide it even though TaskCounter is still filled.
            IsVisibleTaskGroupCounter = (operatorTaskGroup.OperatorTaskGroupTypeId == OperatorTaskGroupType.OperatorTaskSaleGroup) ||
                                        (operatorTaskGroup.OperatorTaskGroupTypeId == OperatorTaskGroupType.OperatorTaskStockTake);
            IsMultiGroup = operatorTaskGroup.IsMultiGroup;
            OperatorTaskGroupMultiPickTypeId = operatorTaskGroup.MultiPickTypeId;
            Name = GetLocalizedTaskName();
            Description = GetLocalizedTaskDescription(operatorTaskGroup);
            ImageType = GetDrawable(operatorTaskGroup.SaleTypeId, operatorTaskGroup.MultiPickTypeId);
            IsUserTaskText = _localizationService.GetString("operator_task_is_user_task");
            IsUserTask = operatorTaskGroup.IsUserPerformer;
            SaleStateId = operatorTaskGroup.SaleStateId;
            SaleIds = operatorTaskGroup.SaleIds;
            // Only sale groups get a state label, so SaleStateText stays null for every other
            // type. The color below is still looked up for every row.
            if (operatorTaskGroup.OperatorTaskGroupTypeId == OperatorTaskGroupType.OperatorTaskSaleGroup)
            {
                // The sale state enum's name is used directly as the localization key.
                SaleStateText = _localizationService.GetString(operatorTaskGroup.SaleStateId.ToString() ?? "");
            }

            SaleStateColor = GetSaleStateColor(operatorTaskGroup.SaleStateId);

            // This is set through the notifying setter and must come before CalculatePerformers,
            // which reads it.
            OtherUserTaskPerformerName = operatorTaskGroup.OtherUserTaskPerformerName;

            // Both flags must be stored before the status text and status color are computed,
            // since those methods read the fields rather than the response.
            _isAnySinglePickInProgress = operatorTaskGroup.IsAnySinglePickInProgress;
            _isAtLeastOnePickCompleted = operatorTaskGroup.IsAtLeastOnePickCompleted;
            OperatorTaskGroupStatusText = GetOperatorTaskGroupStatusText();
            OperatorTaskGroupStatusColor = GetOperatorTaskGroupStatusColor();
            AssignedUsers = operatorTaskGroup.AssignedUsers;
            CreationInClientTime = DateTime.Now.WithServerOffset(globalStateService);
            // A multi group takes the group priority and a single sale takes its own. The badge
            // shows only above 5, so a priority of 6 shows it and a priority of 5 hides it.
            var priority = operatorTaskGroup.IsMultiGroup ? operatorTaskGroup.Priority : operatorTaskGroup.SingleSalePriority;
            IsTaskPriorityVisible = priority > 5;
            TaskPriority = priority;
            Date = GetDate(operatorTaskGroup, globalStateService);

            CalculatePerformers();
        }

        /// <summary>
        /// Chooses which date to show and converts it to tenant time. A multi group always uses its
        /// creation time. For a single sale, the tenant's sorting setting picks either the order
        /// load date or the sale creation time. A null date is returned as null, which hides the
        /// date through IsDateVisible.
        /// </summary>
        private DateTime? GetDate(GetOperatorTasksResponse operatorTaskGroup, IGlobalStateService globalStateService)
        {
            DateTime? date = operatorTaskGroup.IsMultiGroup
                ? operatorTaskGroup.CreationTime
                : globalStateService.ServerSideTenantSettings.MobileSettings.OperatorTaskFilterSettings.TasksSortingDateType == TasksSortingDateType.OrderLoadDate
                    ? operatorTaskGroup.SingleSaleDate
                    : operatorTaskGroup.SingleSaleCreationTime;

            if (date == null)
            {
                return null;
            }
            return _tenantTimeService.ToTenantTime(date.Value);
        }

        public MultiPickType? OperatorTaskGroupMultiPickTypeId { get; set; }

        public List<Guid>? SaleIds { get; set; }

        public bool IsUserTask { get; }

        /// <summary>
        /// True whenever either progress flag is set, which is exactly when
        /// GetOperatorTaskGroupStatusText returns a non-empty label.
        /// </summary>
        public bool IsOperatorTaskGroupStatus => _isAnySinglePickInProgress || _isAtLeastOnePickCompleted;

        public string OperatorTaskGroupStatusText { get; }

        public int TaskPriority { get; }

        public bool IsTaskPriorityVisible { get; }

        public bool IsVisibleTaskGroupCounter { get; set; }
        public Guid Id { get; }

        public OperatorTaskGroupType Type { get; }

        public SaleState SaleStateId { get; set; }

        public string? SaleStateText { get; set; }

        public Color SaleStateColor { get; set; }

        public Color OperatorTaskGroupStatusColor { get; set; }

        /// <summary>
        /// The private setter goes through SetProperty so bound views repaint. Only
        /// SetGroupBackgroundColor assigns it.
        /// </summary>
        public Color BackgroundColor
        {
            get => _backgroundColor;
            private set => SetProperty(ref _backgroundColor, value);
        }

        public string IsUserTaskText { get; }

        public ImageType ImageType { get; }

        public string Description { get; }

        public string Name { get; set; }

        /// <summary>
        /// Holds the comma-joined names produced by CalculatePerformers, never null once
        /// construction finishes. The setter notifies bindings.
        /// </summary>
        public string? OtherUserTaskPerformers
        {
            get => _otherUserTaskPerformers;
            set => SetProperty(ref _otherUserTaskPerformers, value);
        }

        public string? OtherUserTaskPerformerName
        {
            get => _otherUserTaskPerformerName;
            set => SetProperty(ref _otherUserTaskPerformerName, value);
        }

        public bool ConcernsProduct { get; }

        public DateTime CreationInClientTime { get; set; }

        public DateTime? Date { get; }

        /// <summary>
        /// Date is fixed in the constructor, so this value never changes during the row's lifetime.
        /// </summary>
        public bool IsDateVisible => Date != null;

        public int TaskCounter { get; set; }

        public bool IsMultiGroup { get; set; }

        public List<AssignmentUserModel>? AssignedUsers { get; set; }

        /// <summary>
        /// Replaces the assigned users and recomputes the performer text and background. A null
        /// list is accepted and simply contributes no names.
        /// </summary>
        public void UserGroupAssignmentChanged(List<AssignmentUserModel>? assignedUsers)
        {
            AssignedUsers = assignedUsers;
            CalculatePerformers();
        }

        /// <summary>
        /// The row turns dark red when anyone other than the current user is performing or
        /// assigned, and transparent otherwise. Whitespace-only text counts as nobody.
        /// </summary>
        private void SetGroupBackgroundColor()
        {
            if (!string.IsNullOrWhiteSpace(OtherUserTaskPerformers))
            {
                BackgroundColor = Color.DarkRed;
                return;
            }

            BackgroundColor = Color.Transparent;
        }

        /// <summary>
        /// Builds the performer text from the server-reported other performer plus every assigned
        /// user except the current one, then removes duplicates. For example, other performer "Ann"
        /// with assigned users Ann, Bob and the current user gives "Ann, Bob". With no names the
        /// result is an empty string and the background is transparent.
        /// </summary>
        private void CalculatePerformers()
        {
            var performers = new List<string>();

            if (!string.IsNullOrWhiteSpace(OtherUserTaskPerformerName))
            {
                performers.Add(OtherUserTaskPerformerName);
            }

            // Users are excluded by id, not by name. A null AssignedUsers yields null here, and
            // the check below skips it.
            var assignedUsersToDisplay = AssignedUsers?
                .Where(u => u.Id != _userId).ToList();

            if (assignedUsersToDisplay != null && assignedUsersToDisplay.Any())
            {
                performers.AddRange(assignedUsersToDisplay.Select(u => u.UserName));
            }

            // Distinct keeps a name from appearing twice when the other performer is also among
            // the assigned users. Comparison is by exact string, and first-seen order is kept.
            OtherUserTaskPerformers = string.Join(", ", performers.Distinct());
            // This must run after OtherUserTaskPerformers is set, because the color depends on it.
            SetGroupBackgroundColor();
        }

        /// <summary>
        /// The name depends on Type, plus IsMultiGroup for sale groups. Any type not listed returns
        /// an empty string.
        /// </summary>
        private string GetLocalizedTaskName()
        {
            if (Type == OperatorTaskGroupType.OperatorTaskPutaway)
            {
                return _localizationService.GetString("operator_task_receive");
            }

            if (Type == OperatorTaskGroupType.OperatorTaskSaleGroup)
            {
                return IsMultiGroup ? _localizationService.GetString("operator_task_multi_pick_order") : _localizationService.GetString("operator_task_pick_order");
            }

            if (Type == OperatorTaskGroupType.OperatorTaskStockTake)
            {
                return _localizationService.GetString("operator_task_stocktake");
            }

            if (Type == OperatorTaskGroupType.OperatorTaskStorageReplenishment)
            {
                return _localizationService.GetString("operator_task_replenish");
            }

            return string.Empty;
        }

        private string GetLocalizedTaskDescription(GetOperatorTasksResponse operatorTaskGroup)
        {
            switch (operatorTaskGroup.OperatorTaskGroupTypeId)
            {
                // Putaway reads DescriptionElements positions 0 to 3 as source, source zone,
                // destination and destination zone, so the array must hold at least four entries.
                // ConcernsProduct only chooses between the product and container templates.
                case OperatorTaskGroupType.OperatorTaskPutaway:
                    if (ConcernsProduct)
                    {
                        // The placeholder order matters. "%source%" is replaced before
                        // "%source_zone%", which does not contain "%source%" as a substring, so
                        // each placeholder is filled separately.
                        return _localizationService.GetString("operator_task_putaway_product_description")
                            .Replace("%source%", operatorTaskGroup.DescriptionElements[0])
                            .Replace("%source_zone%", operatorTaskGroup.DescriptionElements[1])
                            .Replace("%destination%", operatorTaskGroup.DescriptionElements[2])
                            .Replace("%destination_zone%", operatorTaskGroup.DescriptionElements[3]);
                    }

                    return _localizationService.GetString("operator_task_putaway_container_description")
                        .Replace("%source%", operatorTaskGroup.DescriptionElements[0])
                        .Replace("%source_zone%", operatorTaskGroup.DescriptionElements[1])
                        .Replace("%destination%", operatorTaskGroup.DescriptionElements[2])
                        .Replace("%destination_zone%", operatorTaskGroup.DescriptionElements[3]);

                case OperatorTaskGroupType.OperatorTaskSaleGroup:
                    return operatorTaskGroup.PickDescription;

                // With exactly one unfinished task, the description names the single target.
                // Position 0 is the location, 1 the container and 2 the product. A null product
                // falls back to a generic products text. A null or empty container selects the
                // location template instead of the container template.
                case OperatorTaskGroupType.OperatorTaskStockTake:
                    if (operatorTaskGroup.NotFinishedTasksCounter == 1)
                    {
                        var product = operatorTaskGroup.DescriptionElements[2] ??
                            _localizationService.GetString("operator_task_stocktake_products_text");
                        return string.IsNullOrEmpty(operatorTaskGroup.DescriptionElements[1])
                            ? _localizationService.GetString("operator_task_group_location_stocktake_description")
                                .Replace("%product%", product)
                                .Replace("%locationName%", operatorTaskGroup.DescriptionElements[0])
                            : _localizationService.GetString("operator_task_group_container_stocktake_description")
                                .Replace("%product%", product)
                                .Replace("%locationName%", operatorTaskGroup.DescriptionElements[0])
                                .Replace("%containerName%", operatorTaskGroup.DescriptionElements[1]);
                    }

                    // Any other count, including zero, uses the summary template, and position 0
                    // is read as the group reference.
                    return _localizationService.GetString("operator_task_group_many_stocktake_description")
                        .Replace("%groupReference%", operatorTaskGroup.DescriptionElements[0]);

                case OperatorTaskGroupType.OperatorTaskStorageReplenishment:
                    return operatorTaskGroup.GroupName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Stock take, putaway and replenishment map to fixed drawables looked up by resource name.
        /// Sale groups defer to SaleIconService, which receives the multi flag, sale type and
        /// multi-pick type. Unknown types return null.
        /// </summary>
        private ImageType GetDrawable(Guid? saleType, MultiPickType? multiPickType)
        {
            switch (Type)
            {
                case OperatorTaskGroupType.OperatorTaskStockTake:
                    return new ImageTypeDrawable(_resourceService.GetDrawableId("module_operator_task_type_item_stocktake"));
                case OperatorTaskGroupType.OperatorTaskPutaway:
                    return new ImageTypeDrawable(_resourceService.GetDrawableId("module_operator_task_type_item_putaway"));
                case OperatorTaskGroupType.OperatorTaskSaleGroup:
                    return _saleIconService.GetSaleIcon(IsMultiGroup, saleType, multiPickType);
                case OperatorTaskGroupType.OperatorTaskStorageReplenishment:
                    return new ImageTypeDrawable(_resourceService.GetDrawableId("module_operator_task_type_item_move"));
                default:
                    return null;
            }
        }

        /// <summary>
        /// The checks run in order, so in progress overrides paused. If both flags are true the
        /// label is in progress, and if neither is set it is empty.
        /// </summary>
        private string GetOperatorTaskGroupStatusText()
        {
            string status = string.Empty;
            if (_isAtLeastOnePickCompleted)
            {
                status = _localizationService.GetString("operator_task_group_status_paused");
            }

            if (_isAnySinglePickInProgress)
            {
                status = _localizationService.GetString("operator_task_group_status_in_progress");
            }

            return status;
        }

        /// <summary>
        /// Uses the same precedence as the status text, so the color always matches the label.
        /// White is returned when neither flag is set.
        /// </summary>
        private Color GetOperatorTaskGroupStatusColor()
        {
            Color statusColor = Color.White;

            if (_isAtLeastOnePickCompleted)
            {
                statusColor = _colorService.GetColorByResourceId(_colorService.OperatorTaskGroupPausedColor);
            }

            if (_isAnySinglePickInProgress)
            {
                statusColor = _colorService.GetColorByResourceId(_colorService.OperatorTaskGroupInProgressColor);
            }

            return statusColor;
        }

        /// <summary>
        /// Delegates to the sale state color service for every group type, not only sale groups.
        /// </summary>
        private Color GetSaleStateColor(SaleState saleStateId)
        {
            return _saleStateColorService.GetSaleStateColor(saleStateId);
        }
    }
}
