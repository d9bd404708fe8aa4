/*
 * A component carrying one integer instruction id and no behaviour.
 */
using UnityEngine;

public class Instruction : MonoBehaviour
{
    public int instructionID;
}
