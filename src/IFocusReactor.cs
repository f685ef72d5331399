/// <summary> 
/// Interface for objects that react when the player focuses or stops focusing.
/// </summary> 
public interface IFocusReactor
{
    void OnFocus();
    void OnUnfocus();
}
