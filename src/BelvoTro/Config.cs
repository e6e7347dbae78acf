/*
 * Picks the base server URL used by the app. The constructor always picks the Production entry,
 * which reads the BELVOTRO_SERVER environment variable and uses a fixed URL when that variable is
 * unset. The other entries each map to a fixed host.
 */
namespace BelvoTro;

public class Config
{
    private enum ServerAddressType
    {
        Production,
        SandBox,
        QuatetraPC,
        RalvaviaPC,
        UnknowDeveloper,
        SandBox2
    }
    public Config()
    {
        this.Server = this.SetServerAddress(ServerAddressType.Production);
    }
    public string Server;
    /// <summary>
    /// Sets the Server field and also returns it, so the constructor's assignment writes the same
    /// value a second time. An enum value with no case leaves Server as it was, which is null
    /// during construction.
    /// </summary>
    private string SetServerAddress(ServerAddressType ServerType)
    {
        switch (ServerType)
        {
            case ServerAddressType.Production:
                this.Server = System.Environment.GetEnvironmentVariable("BELVOTRO_SERVER") ?? "https://www.app-server.example";
                break;
            case ServerAddressType.SandBox:
                this.Server = "https://dev-tunnel.example";
                break;
            case ServerAddressType.QuatetraPC:
                this.Server = "http://192.168.1.178:89";
                break;
            case ServerAddressType.RalvaviaPC:
                this.Server = "http://192.168.1.192:81";
                break;
            case ServerAddressType.UnknowDeveloper:
                this.Server = "http://192.168.1.2:81";
                break;
            case ServerAddressType.SandBox2:
                this.Server = "http://staging-server.example";
                break;
        }
        return this.Server;
    }
}
