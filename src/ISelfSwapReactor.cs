/// <summary> 
/// Interface for objects that need to react with self-swap.
/// </summary> 
public interface ISelfSwapReactor
{
    void OnSelfSwap();
}
