/*
 * Exercises the game's rules end to end: each test builds a scene with JobTests.Start or
 * JobTests.Playing, acts on the manager singletons directly or through Host.Run commands such as
 * "wait", "click" and "hit", then asserts on coins, positions, velocities, UI state, ink, stored
 * reward times and pooled coin groups. State is reached through Instance singletons and
 * PlayerPrefs.
 */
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
        // A fixed seed makes the 60 spins repeatable, and the check below needs them to land on
        // all eight sectors.
        UnityEngine.Random.InitState(7);
        var paid = new Dictionary<int, int>();
        for (int spin = 0; spin < 60; spin++)
        {
            // Zeroing the wheel first makes the rounded z angle after the waits the landing sector
            // alone.
            rewards.circle.transform.eulerAngles = Vector3.zero;
            int coins = CoinManager.Instance.coins;
            rewards.TurnWheel();
            host.Run("wait 4.1");
            rewards.ClaimReward();
            host.Run("wait 0.6");
            // Spins that land on the same sector overwrite one entry, and a landing at 135 degrees
            // is keyed 135 and later checked against coinRewards[3].
            paid[(int)Math.Round(rewards.circle.transform.eulerAngles.z)] = CoinManager.Instance.coins - coins;
        }
        // The keys must be exactly 0, 45, ..., 315, so every sector was reached.
        Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 45), paid.Keys.OrderBy(a => a));
        Assert.All(paid, p => Assert.Equal(rewards.coinRewards[p.Key / 45], p.Value));
    }

    [Fact]
    public void NewObjectsSpawnAwayFromTheBallAndTheLastCoinRefillAndObstacle()
    {
        JobTests.Playing();
        Vector2 ball = Host.Ball().transform.position;
        Vector2 refill = JobTests.Tagged("Fill")[0].transform.position;
        // The origin stands in for a previous obstacle, so even the first spawn must be over 1
        // unit from (0, 0).
        var previous = new Vector2(0, 0);
        for (int i = 0; i < 40; i++)
        {
            var before = JobTests.Tagged("Obstacle");
            GameManager.Instance.SpawnObstacle();
            // Single fails unless each SpawnObstacle call adds exactly one Obstacle.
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
            // Both passes hit the wall at speed 11, since x is chosen from sqrt(121 - y*y); only
            // the sign of y differs.
            body.velocity = new Vector2(-(float)Math.Sqrt(121 - y * y), y);
            host.Run("hit Wall");
            // A vertical speed of 0.6 must become 0.75 and -0.6 must become -0.75, to four decimal
            // places.
            Assert.Equal(0.75f * Math.Sign(y), body.velocity.y, 4);
            Assert.True(body.velocity.x > 10);
        }
    }

    [Fact]
    public void NestedPopupsGiveBackTheStateBeforeTheFirstOne()
    {
        Host host = JobTests.Start();
        host.Run("click Settings");
        host.Run("click Shop");
        Assert.Equal(GameState.POPUP, UIManager.Instance.gameState);
        host.Run("click CloseShop");
        // Closing the inner Shop leaves Settings open, so the state stays POPUP until Settings
        // closes too.
        Assert.Equal(GameState.POPUP, UIManager.Instance.gameState);
        host.Run("click CloseSettings");
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        host.Run("click FreeSpin");
        Assert.Equal(GameState.POPUP, UIManager.Instance.gameState);
        // The shop button stays disabled only while the wheel popup is open.
        Assert.False(UIManager.Instance.shopButton.interactable);
        host.Run("click CloseWheel");
        Assert.Equal(GameState.MENU, UIManager.Instance.gameState);
        Assert.True(UIManager.Instance.shopButton.interactable);
    }

    [Fact]
    public void InkStaysBetweenEmptyAndFull()
    {
        JobTests.Start();
        InkManager ink = InkManager.Instance;
        ink.currentVolume = 0.5f;
        ink.ReduceInk(13);
        // ReduceInk(13) takes 0.13 from 0.5, so its argument counts in hundredths of a full tank.
        Assert.Equal(0.37f, ink.currentVolume, 4);
        ink.ReduceInk(40);
        // 0.37 - 0.40 would be negative, so the volume stops at 0.
        Assert.Equal(0f, ink.currentVolume);
        ink.currentVolume = 0.5f;
        ink.ReduceInk(100);
        Assert.Equal(0f, ink.fillIndicator.fillAmount);
        ink.fillPercent = 0.6f;
        ink.FillInk();
        // The volume is 0 after ReduceInk(100), so one FillInk adds exactly fillPercent.
        Assert.Equal(0.6f, ink.currentVolume, 4);
        ink.FillInk();
        // A second fill would reach 1.2, but the indicator stops at 1.
        Assert.Equal(1f, ink.fillIndicator.fillAmount);
    }

    [Fact]
    public void RewardCooldownsAreStoredApartAndReadBack()
    {
        JobTests.Start();
        RewardsManager rewards = RewardsManager.Instance;
        Assert.True(rewards.CanGetReward(Type.WHEEL) && rewards.CanGetReward(Type.GIFT));
        rewards.intervalMinutesGift = 2;
        rewards.ResetNextRewardTime(Type.GIFT);
        Assert.False(rewards.CanGetReward(Type.GIFT));
        Assert.True(rewards.CanGetReward(Type.WHEEL));
        // With a 2-minute gift interval, the wait is expected to fall between 149 and 150 seconds.
        Assert.InRange(rewards.TimeUntilGift.TotalSeconds, 149, 150);
        // The gift time is kept under "NextRewardTime" as a DateTime.ToBinary value written as a
        // string.
        Assert.Equal(rewards.TimeNextGift, DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("NextRewardTime"))));
        rewards.ResetNextRewardTime(Type.WHEEL);
        Assert.InRange(rewards.TimeUntilWheel.TotalSeconds, 29, 30);
        // A wheel time one second in the past makes the wheel available again.
        PlayerPrefs.SetString("NextLuckyWheelTime", DateTime.Now.AddSeconds(-1).ToBinary().ToString());
        Assert.True(rewards.CanGetReward(Type.WHEEL));
    }

    [Fact]
    public void TheCoinPoolReusesItsSlotsInTurnRearmedAndParksThem()
    {
        Host host = JobTests.Start();
        for (int i = 0; i < 10; i++) ObjectPooler.Instance.CreateCoins(new Vector3(i, 0, 0));
        var groups = JobTests.Tagged("Coin").Select(c => c.transform.parent).Distinct().ToList();
        // Ten calls give ten coin groups, one at each x from 0 to 9.
        Assert.Equal(Enumerable.Range(0, 10), groups.Select(g => (int)Math.Round(g.position.x)).OrderBy(x => x));
        Transform first = groups.Single(g => g.position.x == 0);
        foreach (Transform coin in first) coin.GetComponent<Coin>().CollectCoin();
        ObjectPooler.Instance.CreateCoins(new Vector3(10, 0, 0));
        // Once all its coins are collected, the first group is reused for the eleventh call and
        // moved to x = 10.
        Assert.Equal(10f, first.position.x);
        Assert.All(first.Cast<Transform>(), c => Assert.True(c.GetComponent<Collider2D>().enabled));
        host.Run("wait 4.1");
        // After the wait, every group is parked at y = -15.
        Assert.All(groups, g => Assert.Equal(-15f, g.position.y));
    }
}
