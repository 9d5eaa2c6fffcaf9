/*
 * Options class with one setting: the API secret string.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Options;

namespace EasyStorage.Mobile.Core.Infrastructure.Settings;

public class ApiOptions
{
    public string ApiSecret { get; set; }
}
