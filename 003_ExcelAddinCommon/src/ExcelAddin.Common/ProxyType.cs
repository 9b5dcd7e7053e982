/*
 * Proxy choice saved in UserSettings: none, automatic, or user-defined.
 */
namespace Pelrovia.EM.ExcelAddin.Common
{
    public enum ProxyType : int
    {
        NoProxy = 0,
        AutomaticProxy = 1,
        UserDefinedProxy = 2
    }
}
