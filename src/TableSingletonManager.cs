/*
 * Holds the clear callbacks that TableSingleton types register and runs them all at once.
 */
using System;
using System.Collections.Generic;

public static class TableSingletonManager
{
    private static List<System.Action> _tableSingletonCleraActionList = new List<System.Action>();

    public static void AddTableSingletonClearActionList(System.Action tableSingletonClearAction)
    {
        _tableSingletonCleraActionList.Add(tableSingletonClearAction);
    }

    /// <summary>
    /// Runs each callback in registration order, then empties the list. Types register again when
    /// next accessed, so each clear covers only instances built since the previous clear.
    /// </summary>
    public static void ClearAllTableSingleton()
    {
        var len = _tableSingletonCleraActionList.Count;
        for (int i = 0; i < len; i++)
        {
            _tableSingletonCleraActionList[i]();
        }

        _tableSingletonCleraActionList.Clear();
    }
}
