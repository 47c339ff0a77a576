/*
 * Holds a single result string, which is empty until a reply sets it.
 */
using System;
using UnityEngine;

[Serializable]
public class Web_CommonResult
{
    public string result = string.Empty;
}
