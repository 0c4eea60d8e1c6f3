/*
 * Builds, from the CSV matrix named "Matrix", which organs belong to each body system. Rows are
 * organs, columns are system names, and a cell of "1" puts the organ in that column's system as a
 * new MBU. The same organ therefore gets a separate MBU in every system that lists it.
 * common_groups is the COMMON_GROUPS column, and getSystemMBU returns null for a system without a
 * column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MBU
{
    public string name;
    private List<GameObject> _objects = new List<GameObject>();

    public MBU(string name)
    {
        this.name = name;
    }

    // A lateralized organ stands for both its _left and _right objects.
    public void setGO(GameObject go, bool isLateralized)
    {
        // Example: setGO(lungs_left, true) then setGO(lungs_right, true) keeps both. A later
        // setGO(x, false) replaces them with x alone. The same object is never stored twice.
        if (!isLateralized)
        {
            _objects.Clear();
        }
        if (!_objects.Contains(go))
        {
            _objects.Add(go);
        }
    }
}

public class ManagerMBUs
{
    public MBU[] common_groups;
    private Dictionary<AnatomySharedData.TYPE_SYSTEM, MBU[]> _systems = new Dictionary<AnatomySharedData.TYPE_SYSTEM, MBU[]>();

    public ManagerMBUs()
    {
        MatrixParserCSV matrix = MatrixParserCSV.Instance;
        matrix.file = "Matrix";
        ICollection<string> organs = matrix.getRowsKeys();
        foreach (string column in matrix.getColumnsKeys())
        {
            List<MBU> list = new List<MBU>();
            foreach (string organ in organs)
            {
                if (matrix.getValue(organ, column) == "1")
                {
                    list.Add(new MBU(organ));
                }
            }
            _systems[(AnatomySharedData.TYPE_SYSTEM)Enum.Parse(typeof(AnatomySharedData.TYPE_SYSTEM), column)] = list.ToArray();
        }
        common_groups = getSystemMBU(AnatomySharedData.TYPE_SYSTEM.COMMON_GROUPS);
    }

    public MBU[] getSystemMBU(AnatomySharedData.TYPE_SYSTEM system)
    {
        MBU[] list;
        return _systems.TryGetValue(system, out list) ? list : null;
    }
}
