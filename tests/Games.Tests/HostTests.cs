using System;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Each test opens a fresh Host (a fresh program start) and ends by checking that no script
/// logged an error or threw.
/// </summary>
public abstract class HostTests : IDisposable
{
    protected readonly Host host;

    protected HostTests(string scene, int seed) { host = new Host(scene, seed); }

    public void Dispose() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Lines.Where(l => l.StartsWith("[exception]") || l.StartsWith("[error]"))));

    protected bool Shown(string path) => Engine.Find(path, false) != null;
    protected string Show() => host.Show();
    protected string Text(string path) => Engine.Find(path, true).GetComponent<UnityEngine.UI.Text>().text;
}
