// Stands in for the ELAN local-notifications plug-in (EnumTimeType): the unit of a notification's
// delay (deltaseconds: seconds from now).
public enum EnumTimeType
{
    deltaseconds
}
