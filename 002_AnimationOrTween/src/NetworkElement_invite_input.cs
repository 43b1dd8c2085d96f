/*
 * Submits the invite code held in the invite data's temporary state; the success handler does
 * nothing further.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetworkElement_invite_input : NetworkElement_invite
{
	public NetworkElement_invite_input() : base()
	{
	}
	
	public override String GetRequestURL()
	{
		return base.GetRequestURL() + "input";
	}
	
	protected override Dictionary<String, System.Object> GetPost()
	{
		UserDataStructures.Invite							invite			= UserDataManager.GetInvite();
		
		// When there are no input rewards, the request logs an error and returns null instead of
		// building a post.
		if (invite.m_aInputReward.Count <= 0) {
			
			Debug.LogError("input reward nothing.");
			
			return null;
		}
		
		Dictionary<String, System.Object> post = new Dictionary<String, System.Object>();
		
		post.Add("invite_code", UserDataManager.GetInvite().m_Temp.m_strInviteCode);
		
		return post;
	}

	protected override Boolean Callback_OnSuccess()
	{
		return true;
	}
}
