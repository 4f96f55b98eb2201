/*
 * Each test gets its own data directory through PERSISTENT_DATA_PATH and a reset engine. A single
 * SavingSystem object is created and given one frame before use.
 */
using System;
using UnityEngine;
using Xunit;

public class SavingSystemTests
{
    public SavingSystemTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", HostRun.NewDataPath());
        Engine.Reset();
        new GameObject("SavingSystem", typeof(SavingSystem));
        Engine.Frame();
    }

    [Fact]
    public void TheRecordIsTenThousandUntilOneIsSaved()
    {
        Assert.Equal(10000, SavingSystem.Instance().LoadRecord());
        SavingSystem.Instance().SaveRecord(1234);
        Assert.Equal(1234, SavingSystem.Instance().LoadRecord());
    }
}
