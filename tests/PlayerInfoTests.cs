/*
 * Checks PlayerInfo's static store: the admin flag, reward flags and reward times kept per car id
 * and colour index, the version update that clears the current car, and the status text a friend
 * entry prints.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerInfoTests : GameTest
{
    [Fact]
    public void AllInclusiveIsOffUntilGrantedAndEndsWhenCleared()
    {
        Assert.False(PlayerInfo.IsAdmin);
        PlayerInfo.IsAdmin = true;
        Assert.True(PlayerInfo.IsAdmin);
        PlayerInfo.IsAdmin = false;
        Assert.False(PlayerInfo.IsAdmin);
    }

    [Fact]
    public void RewardsAreKeptPerCarAndColour()
    {
        // Rewards are keyed by both car and colour. The reward for colour 2 does not leak to
        // colour 3 or to car_b, and a reward time never set reads 0.
        PlayerInfo.SetRewardRecieved("car_a", 2);
        PlayerInfo.SetLastRewardTime("car_a", 3, 1234L);
        Assert.True(PlayerInfo.IsRewardRecieved("car_a", 2));
        Assert.False(PlayerInfo.IsRewardRecieved("car_a", 3));
        Assert.False(PlayerInfo.IsRewardRecieved("car_b", 2));
        Assert.Equal(1234L, PlayerInfo.GetLastTimedRewardTime("car_a", 3));
        Assert.Equal(0L, PlayerInfo.GetLastTimedRewardTime("car_a", 2));
    }

    [Fact]
    public void NewInfoVersionClearsTheCurrentCar()
    {
        Assert.Null(PlayerInfo.CurrentCar);
        PlayerInfo.CurrentCar = "car_a";
        // Updating to version 1 keeps the current car. Updating to 2 clears it to an empty string
        // and stores 2 as the version.
        PlayerInfo.Update(1);
        Assert.Equal("car_a", PlayerInfo.CurrentCar);
        PlayerInfo.Update(2);
        Assert.Equal(string.Empty, PlayerInfo.CurrentCar);
        Assert.Equal(2, PlayerInfo.Version);
    }

    /// <summary>
    /// Test subclass whose constructor fills the name, online flag and room read by ToString.
    /// </summary>
    class Friend : FriendInfo
    {
        public Friend(bool online, string room) { Name = "Bob"; IsOnline = online; Room = room; }
    }

    [Fact]
    public void FriendShowsOfflineOnMasterOrPlaying()
    {
        // The status reads offline when not online, on master when online with an empty room, and
        // playing when online in a room.
        Assert.Equal("Bob\t is: offline", new Friend(false, "r").ToString());
        Assert.Equal("Bob\t is: on master", new Friend(true, "").ToString());
        Assert.Equal("Bob\t is: playing", new Friend(true, "r").ToString());
    }
}
