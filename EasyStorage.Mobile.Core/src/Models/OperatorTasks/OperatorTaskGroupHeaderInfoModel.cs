/*
 * Holds the header data for one operator task group as an MvvmCross view model. The sale state,
 * status, task count, color and performer properties raise change notifications through
 * SetProperty, so bound views refresh when they change. Plain auto-properties such as Id, Type,
 * Name, Filter and SaleIds carry no notification. Setting IsAnyOtherUserAssigned recomputes
 * BackgroundColor, which ties the row color to whether another user is assigned to tasks in the
 * group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EasyStorage.Common.Modules.OperatorTask.OperatorTaskGroup;
using EasyStorage.Common.Modules.Sale.MultiPick;
using EasyStorage.Common.Modules.Sale.Sale;
using EasyStorage.Mobile.Core.Models.OperatorTasks.Filters;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Models.OperatorTasks;

public class OperatorTaskGroupHeaderInfoModel : MvxViewModel
{
    private SaleState _saleStateId;
    private string _saleStateText;
    private int _countOfOperatorTasks;
    private Color _saleStateColor;
    private Color _backgroundColor;
    private bool _isAnyOtherUserAssigned;
    private string _operatorTaskGroupStatusText;
    private bool _isOperatorTaskGroupStatus;
    private Color _operatorTaskGroupStatusColor;
    private string _otherUserTaskPerformers;

    public Guid Id { get; set; }
    public OperatorTaskGroupType Type { get; set; }
    public string Name { get; set; }

    public string Description { get; set; }
    public OperatorTasksFilterDto TasksFilterModelDto { get; set; }

    /// <summary>
    /// True only for the Pick group type; every other type gives false.
    /// </summary>
    public bool IsOperatorTaskGroupIsPickType =>
        Type == OperatorTaskGroupType.Pick;

    public DateTime CreationInClientTime { get; set; }
    public string Filter { get; set; }
    public bool IsMultiGroup { get; set; }

    public SaleState SaleStateId
    {
        get => _saleStateId;

        set => SetProperty(ref _saleStateId, value);
    }

    public string SaleStateText
    {
        get => _saleStateText;

        set => SetProperty(ref _saleStateText, value);
    }

    public int CountOfOperatorTasks
    {
        get => _countOfOperatorTasks;

        set => SetProperty(ref _countOfOperatorTasks, value);
    }

    public Color SaleStateColor
    {
        get => _saleStateColor;

        set => SetProperty(ref _saleStateColor, value);
    }

    public List<Guid> SaleIds { get; set; }

    public Color BackgroundColor
    {
        get => _backgroundColor;

        set => SetProperty(ref _backgroundColor, value);
    }

    public bool IsAnyOtherUserAssigned
    {
        get => _isAnyOtherUserAssigned;

        // The flag is stored directly, without SetProperty. The visible change reaches bound views
        // through the BackgroundColor setter, which SetGroupBackgroundColor calls.
        set
        {
            _isAnyOtherUserAssigned = value;
            SetGroupBackgroundColor();
        }
    }

    public string OperatorTaskGroupStatusText
    {
        get => _operatorTaskGroupStatusText;

        set => SetProperty(ref _operatorTaskGroupStatusText, value);
    }

    public bool IsOperatorTaskGroupStatus
    {
        get => _isOperatorTaskGroupStatus;

        set => SetProperty(ref _isOperatorTaskGroupStatus, value);
    }

    public Color OperatorTaskGroupStatusColor
    {
        get => _operatorTaskGroupStatusColor;

        set => SetProperty(ref _operatorTaskGroupStatusColor, value);
    }

    public string OtherUserTaskPerformers
    {
        get => _otherUserTaskPerformers;

        set => SetProperty(ref _otherUserTaskPerformers, value);
    }

    /// <summary>
    /// Nullable, so a group with no multi-pick type leaves this null.
    /// </summary>
    public MultiPickType? OperatorTaskGroupMultiPickTypeId { get; set; }

    // Set group background color if other operator is working on tasks in it.
    private void SetGroupBackgroundColor()
    {
        // Example: true gives DarkRed and returns early; false falls through to Transparent. Every
        // call therefore sets BackgroundColor to exactly one of the two.
        if (IsAnyOtherUserAssigned)
        {
            BackgroundColor = Color.DarkRed;
            return;
        }

        BackgroundColor = Color.Transparent;
    }
}
