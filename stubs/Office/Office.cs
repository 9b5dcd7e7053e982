// Stand-in for Office (Microsoft.Office.Core) and its add-in interface (Extensibility): the host program is not here.
// Only the members that the add-in uses; the host (or a test doing Excel's part) implements the ribbon interfaces.
namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void Invalidate();
        void ActivateTab(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
    }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}

namespace Extensibility
{
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup = 0,
        ext_cm_Startup = 1
    }

    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
        ext_dm_UserClosed = 1
    }

    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref System.Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref System.Array custom);
        void OnAddInsUpdate(ref System.Array custom);
        void OnStartupComplete(ref System.Array custom);
        void OnBeginShutdown(ref System.Array custom);
    }
}
