using System;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

public enum NavireoOwnFiledObjectType
{
    Unknown = Int32.MinValue, //Unknown

    PZ = -3,//Dokumenty PZ
    MM = -27,//Dokumenty MM
    WZ = -4,//Dokumenty WZ
    ZK = -8, //Dokumenty ZK
    RW = -6,//Dokumenty RW
    PW = -5,//Dokumenty PW
    ZD = -7,//Dokumenty ZD
}
