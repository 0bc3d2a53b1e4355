/*
 * Holds a friend's name, online state and room. IsInRoom needs both online and a non-empty room,
 * so ToString reports offline, playing or on master.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class FriendInfo
{
    public string Name { get; protected internal set; }
    public bool IsOnline { get; protected internal set; }

    public string Room { get; protected internal set; }
    public bool IsInRoom { get { return this.IsOnline && !String.IsNullOrEmpty(this.Room); } }    // only when isOnline

    public override string ToString()
    {
        return string.Format("{0}\t is: {1}", this.Name, (!this.IsOnline) ? "offline" : (this.IsInRoom) ? "playing" : "on master");
    }
}
