using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Fact]
    public void OrderTimeAddsWaitingToProcessorTimeAndProcessingTimeIsProcessorTimeOnly()
    {
        var options = new GameObject("Options").AddComponent<GameOptions>();
        options.MaxNumberOfItems = 2;
        options.TimeInProcessor = new List<float> { 1, 2 };
        options.TimeToBeProcessed = new List<float> { 10, 20 };
        Assert.Equal(new[] { 11f, 22f }, options.GetTimeToBeProcessed());
        Assert.Equal(1f, options.GetTimeToBeProcessedByNumber(1));
    }
}
