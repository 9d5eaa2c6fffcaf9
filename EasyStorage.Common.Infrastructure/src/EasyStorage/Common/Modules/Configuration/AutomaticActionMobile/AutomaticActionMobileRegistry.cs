/*
 * Lists the mobile app's automatic action types. Each descriptor pairs a string type id with the
 * class its configuration deserializes to and the events it can be attached to. Conditions and
 * Actions group the descriptors, and AppliesTo filters them by event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Common.Modules.Configuration.AutomaticActionMobile;

public static class AutomaticActionMobileRegistry
{
    public static readonly AutomaticActionMobileDescriptor ControlZoneCondition =
        new("ControlProductScannedControlZoneMobileCondition",
            typeof(ControlProductScannedControlZoneMobileConditionConfiguration),
            AutomaticActionMobileEntityTypeEvent.ControlProductScanned);

    public static readonly AutomaticActionMobileDescriptor IsMultiPickCondition =
        new("ControlProductScannedIsMultiPickMobileCondition",
            typeof(ControlProductScannedIsMultiPickMobileConditionConfiguration),
            AutomaticActionMobileEntityTypeEvent.ControlProductScanned);

    public static readonly AutomaticActionMobileDescriptor CallUrlAction =
        new("ControlProductScannedCallUrlMobileAction", typeof(ControlProductScannedCallUrlMobileActionConfiguration),
            AutomaticActionMobileEntityTypeEvent.ControlProductScanned);

    /// <summary>
    /// The order here follows the field order above. Static fields initialize in text order, so
    /// these lists must stay below the descriptors they reference, or they would hold nulls.
    /// </summary>
    public static readonly IReadOnlyList<AutomaticActionMobileDescriptor> Conditions =
    [
        ControlZoneCondition,
        IsMultiPickCondition
    ];

    public static readonly IReadOnlyList<AutomaticActionMobileDescriptor> Actions = [CallUrlAction];
}

/// <summary>
/// Record equality compares Events by reference, so two descriptors built with equal but separate
/// event arrays are not equal.
/// </summary>
public sealed record AutomaticActionMobileDescriptor
{
    public AutomaticActionMobileDescriptor(string typeId, Type configurationType,
        params AutomaticActionMobileEntityTypeEvent[] events)
    {
        TypeId = typeId;
        ConfigurationType = configurationType;
        // The params array is stored as given; passing no events leaves it empty, and AppliesTo
        // then always returns false.
        Events = events;
    }

    public string TypeId { get; }

    public Type ConfigurationType { get; }

    public IReadOnlyList<AutomaticActionMobileEntityTypeEvent> Events { get; }

    public bool AppliesTo(AutomaticActionMobileEntityTypeEvent entityTypeEvent) => Events.Contains(entityTypeEvent);
}
