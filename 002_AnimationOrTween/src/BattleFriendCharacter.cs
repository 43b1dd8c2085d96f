/*
 * Holds the friend record passed to Initialize, which always returns true, and returns it from
 * GetFriend.
 */
using UnityEngine;

public class BattleFriendCharacter
{
    protected UserDataStructures.Friend m_Friend;

    public UserDataStructures.Friend GetFriend() { return m_Friend; }

    public bool Initialize(UserDataStructures.Friend friend)
    {
        m_Friend = friend;

        return true;
    }
}
