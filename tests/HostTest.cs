using System.Linq;
using Sfs2X.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host afresh as "Asha" and drives it with the console's commands.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Host.Start("Asha");
    }

    protected static string Do(params string[] lines)
    {
        return string.Concat(lines.Select(Host.Do));
    }

    protected static string Text(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path)
    {
        GameObject go = Host.Find(path);
        return go != null && go.activeInHierarchy;
    }

    protected static GameServer.Player Me
    {
        get { return GameServer.Instance.players.Single(p => p.fbid == PlayerPrefs.GetString("fbid")); }
    }
}
