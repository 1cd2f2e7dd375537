using Xunit;
using МКЭ_Холецкий;

/// <summary>
/// MainBody runs once per process (b_arr keeps its values), so the tests share one run, as Main starts it.
/// </summary>
public class MainBodyRun
{
    public MainBodyRun()
    {
        // The test host's own arguments are no picture: the built-in source is used.
        PABCSystem.PABCSystem.CommandLineArgs = new[] { "tests" };
        Program.InitUnits();
        Program.InitGlobals();
        Program.MainBody();
    }
}

[CollectionDefinition("MainBody")]
public class MainBodyCollection : ICollectionFixture<MainBodyRun> { }
