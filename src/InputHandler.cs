/*
 * Maps BoolInput actions to fixed keys: the arrow keys for direction, Z to jump, X to focus and C
 * to swap. GetBoolInput reports a held key, while GetBoolInputDown is true only on the frame the
 * key goes down. Both methods are static, so callers need no instance.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both switches carry the same key table, so changing a binding means editing both.
    /// </summary>
    public static bool GetBoolInput(BoolInput input) {
        switch (input) {
            case BoolInput.RIGHT:
                return Input.GetKey(KeyCode.RightArrow);
            case BoolInput.LEFT:
                return Input.GetKey(KeyCode.LeftArrow);
            case BoolInput.JUMP:
                return Input.GetKey(KeyCode.Z);
            case BoolInput.FOCUS:
                return Input.GetKey(KeyCode.X);
            case BoolInput.UP:
                return Input.GetKey(KeyCode.UpArrow);
            case BoolInput.DOWN:
                return Input.GetKey(KeyCode.DownArrow);
            case BoolInput.SWAP:
                return Input.GetKey(KeyCode.C);
        }
        // Reached for any BoolInput value without a case, which reads as not pressed.
        return false;
    }

    public static bool GetBoolInputDown(BoolInput input) {
        switch (input) {
            case BoolInput.RIGHT:
                return Input.GetKeyDown(KeyCode.RightArrow);
            case BoolInput.LEFT:
                return Input.GetKeyDown(KeyCode.LeftArrow);
            case BoolInput.JUMP:
                return Input.GetKeyDown(KeyCode.Z);
            case BoolInput.FOCUS:
                return Input.GetKeyDown(KeyCode.X);
            case BoolInput.UP:
                return Input.GetKeyDown(KeyCode.UpArrow);
            case BoolInput.DOWN:
                return Input.GetKeyDown(KeyCode.DownArrow);
            case BoolInput.SWAP:
                return Input.GetKeyDown(KeyCode.C);
        }
        return false;
    }
}
