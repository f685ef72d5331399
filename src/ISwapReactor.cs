/// <summary> 
/// Interface for objects that need to react with a swap.
/// </summary> 
public interface ISwapReactor
{
    void OnSwap();
}
