/*
 * Checks the per-model HUD layout and the storage size check: each case sets DEVICE_MODEL, plays
 * 0.1 s of the stage and reads back positions, scales and the printed log.
 */
using System;
using UnityEngine;
using Xunit;

public class DeviceTests : StageTest
{
    [Theory]
    [InlineData("L-06D", -0.25f, -0.2f, true)]
    [InlineData("SC-05D", -0.1f, -0.08f, true)]
    [InlineData("F-12C", 0f, 0f, false)]
    public void TheHudIsLaidOutForTheModel(string model, float shift, float narrow, bool logged)
    {
        Environment.SetEnvironmentVariable("DEVICE_MODEL", model);
        try {
            Play("wait 0.1");
        } finally {
            // Cleared in finally, so later tests in the same process do not see the model.
            Environment.SetEnvironmentVariable("DEVICE_MODEL", null);
        }
        Assert.Equal(0.55f + shift, Find("ButtonA").transform.localPosition.x, 4);
        Assert.Equal(0.7f + shift, Find("ButtonB").transform.localPosition.x, 4);
        Assert.Equal(0.55f + shift, Find("CharaRader").transform.localPosition.x, 4);
        // Left-side items move the other way: for L-06D, -0.55 - (-0.25) gives -0.3, mirroring
        // ButtonA at 0.3.
        Assert.Equal(-0.55f - shift, Find("PlayerStatus").transform.localPosition.x, 4);
        Assert.Equal(-0.55f - shift, Find("TimeInform").transform.localPosition.x, 4);
        Assert.Equal(1 + narrow, Find("DispFooter").transform.localScale.x, 4);
        Assert.Equal(1 + narrow, Find("DispHeader").transform.localScale.x, 4);
        // Only models with a layout change are expected to log their name.
        Assert.Equal(logged, Output.ToString().Contains("D/SeldaTor: MODEL = " + model));
    }

    [Fact]
    public void HasReqSizeComparesWithTheStoragesFreeSpace()
    {
        AndroidManager device = new AndroidManager();
        Assert.True(device.HasReqSize(1));
        Assert.False(device.HasReqSize(100000000));
    }
}
