using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, where they can really break.</summary>
public class RuleTests
{
    [Fact]
    public void EveryWheelSectorIsReachableAndPaysItsOwnReward()
    {
        Host host = JobTests.Start();
        RewardsManager rewards = RewardsManager.Instance;
        UnityEngine.Random.InitState(7);
        var paid = new Dictionary<int, int>();
        for (int spin = 0; spin < 60; spin++)
        {
            rewards.circle.transform.eulerAngles = Vector3.zero;
            int coins = CoinManager.Instance.coins;
            rewards.TurnWheel();
            host.Run("wait 4.1");
            rewards.ClaimReward();
            host.Run("wait 0.6");
            paid[(int)Math.Round(rewards.circle.transform.eulerAngles.z)] = CoinManager.Instance.coins - coins;
        }
        Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 45), paid.Keys.OrderBy(a => a));
        Assert.All(paid, p => Assert.Equal(rewards.coinRewards[p.Key / 45], p.Value));
    }

    [Fact]
    public void NewObjectsSpawnAwayFromTheBallAndTheLastCoinRefillAndObstacle()
    {
        JobTests.Playing();
        Vector2 ball = Host.Ball().transform.position;
        Vector2 refill = JobTests.Tagged("Fill")[0].transform.position;
        var previous = new Vector2(0, 0);
        for (int i = 0; i < 40; i++)
        {
            var before = JobTests.Tagged("Obstacle");
            GameManager.Instance.SpawnObstacle();
            Vector2 spawned = JobTests.Tagged("Obstacle").Except(before).Single().transform.position;
            Assert.True(Vector2.Distance(spawned, ball) > 4, "too near the ball");
            Assert.True(Vector2.Distance(spawned, refill) > 1, "too near the refill");
            Assert.True(Vector2.Distance(spawned, previous) > 1, "too near the last obstacle");
            previous = spawned;
        }
    }

    [Fact]
    public void AWallBounceLiftsBothSidesOfZeroAlike()
    {
        Host host = JobTests.Playing();
        Rigidbody2D body = Host.Ball().GetComponent<Rigidbody2D>();
        foreach (float y in new[] { 0.6f, -0.6f })
        {
            Host.Ball().transform.position = new Vector3(-1, 0, 0);
            body.velocity = new Vector2(-(float)Math.Sqrt(121 - y * y), y);
            host.Run("hit Wall");
            Assert.Equal(0.75f * Math.Sign(y), body.velocity.y, 4);
            Assert.True(body.velocity.x > 10);
        }
    }
}
