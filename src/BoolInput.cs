/*
 * Seven named boolean player inputs: directions, jump, focus and swap.
 */
using UnityEngine;

public enum BoolInput
{
    RIGHT,
    LEFT,
    JUMP,
    FOCUS,
    UP,
    DOWN,
    SWAP
}
