/// <summary>
/// Objects kept in a pool implement Reset so they can be used again.
/// </summary>
public interface Poolable
{
    void Reset();
}
