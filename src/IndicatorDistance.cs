/*
 * Holds one static flag, shared across scripts, for whether the map shows.
 */
using UnityEngine;

public class IndicatorDistance : MonoBehaviour
{
    public static bool isShowingMap;
}
