/// <summary>
/// Declares a per-user data store whose read, write and remove calls take a username and report
/// back through a BackendRes. It also has lifecycle hooks, availability and authentication checks,
/// and a test username setter.
/// </summary>
public interface iDataStore
{
    void OnEnable();

    void OnDisable();

    void Update();

    void ReadData(string username, BackendRes ber);

    void WriteData(string username, string data, BackendRes ber);

    void RemoveData(string username, BackendRes ber);

    bool IsAvailable();

    bool IsUserAuthenticated();

    void SetTestUserName(string un);
}
