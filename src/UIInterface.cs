/// <summary>
/// Contract for a UI element to initialize, expose a state, open and close.
/// </summary>
public interface UIInterface
{
    void Initialize();

    bool State { get; }

    void Open();

    void Close();
}
