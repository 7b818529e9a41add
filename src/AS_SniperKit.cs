using System;
using UnityEngine;

/// <summary>
/// Static shared kit components. Both stay null until they are assigned.
/// </summary>
public static class AS_SniperKit
{
    /// <summary>
    /// The action camera controler component.
    /// </summary>
    public static AS_ActionCamera ActionCam;

    /// <summary>
    /// The environment controler component.
    /// </summary>
    public static AS_Environment Environment;
}
