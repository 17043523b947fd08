using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

/// <summary>
/// Keeps Data.Config: a first line "connectionStrings", then each entry as its name line and its values line.
/// </summary>
public static class ResourceData
{
    private static string ConfigPath
    {
        get { return HttpContext.Current.Request.PhysicalApplicationPath + "\\" + "Data.Config"; }
    }

    /// <summary>
    /// The lines of the file at path (Data.Config when path is empty), followed by a null.
    /// </summary>
    public static string[] ReadDataString(string path)
    {
        if (path.Length == 0) path = ConfigPath;
        List<string> lines = new List<string>();
        if (File.Exists(path)) lines.AddRange(File.ReadAllLines(path));
        lines.Add(null);
        return lines.ToArray();
    }

    /// <summary>
    /// Adds the entry named by the first field of values.
    /// </summary>
    public static void WriteDataString(string values)
    {
        if (!File.Exists(ConfigPath)) File.WriteAllText(ConfigPath, "connectionStrings" + Environment.NewLine);
        File.AppendAllText(ConfigPath, values.Split('|')[0] + Environment.NewLine + values + Environment.NewLine);
    }

    /// <summary>
    /// Removes the entry of that name, if there.
    /// </summary>
    public static void DeleteDataString(string name)
    {
        List<string> lines = new List<string>(ReadDataString(ConfigPath));
        int i = lines.IndexOf(name);
        if (i < 0) return;
        lines.RemoveRange(i, 2);
        lines.Remove(null);
        File.WriteAllLines(ConfigPath, lines.ToArray());
    }
}
