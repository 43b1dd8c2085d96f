/*
 * Base class for UI scenes that share the common menu. Setup builds the menu, then runs the
 * subclass hook. GetTransitionScene turns menu button clicks into a target scene, and
 * OnTransitionCB removes the menu or resets it to normal mode when leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class UISceneBase : SceneBase
{
	override public IEnumerator Setup(Hashtable args)
	{
		yield return StartCoroutine (GlobalInterface.Instance.CreateCommonMenu());

		// Runs only after CreateCommonMenu finishes, so Callback_Setup overrides can use
		// GlobalInterface.UIMenus.
		yield return StartCoroutine (Callback_Setup(args));
	}

	virtual protected IEnumerator Callback_Setup(Hashtable args)
	{
		yield break;
	}

	protected SceneManager.eScene GetTransitionScene()
	{
		SceneManager.eScene iNextScene = SceneManager.eScene.Invalid;

		// Returns Invalid, meaning no transition, while the menu is absent or
		// NetworkManager.Instance.IsEnd() is false.
		if(GlobalInterface.UIMenus == null) return iNextScene;
		if(!NetworkManager.Instance.IsEnd()) return iNextScene;

		// The checks do not stop at the first hit, so if several buttons report a click the last
		// one wins. For example, Main and Shop together yield Shop.
		if(GlobalInterface.UIMenus.IsClickMainButton())
		{
			iNextScene = SceneManager.eScene.SelectStage;
		}
		if(GlobalInterface.UIMenus.IsClickPlayerButton())
		{
			iNextScene = SceneManager.eScene.Player;
		}
		if(GlobalInterface.UIMenus.IsClickCharacterButton())
		{
			iNextScene = SceneManager.eScene.Character;
		}
		if(GlobalInterface.UIMenus.IsClickGalmetroCardButton())
		{
			iNextScene = SceneManager.eScene.GalmetroCard;
		}
		if(GlobalInterface.UIMenus.IsClickShopButton())
		{
			iNextScene = SceneManager.eScene.Shop;
		}
		if(GlobalInterface.UIMenus.IsClickDanceHallButton())
		{
			iNextScene = SceneManager.eScene.DanceHall;
		}

		return iNextScene;
	}

	override public IEnumerator OnTransitionCB(SceneManager.eScene next)
	{
		// Invalid, Battle and Tutorial remove the common menu. Any other scene keeps the menu and
		// switches it to normal mode, unless a tutorial is running.
		if(SceneManager.eScene.Invalid == next || SceneManager.eScene.Battle == next || SceneManager.eScene.Tutorial == next)
		{
			GlobalInterface.Instance.DeleteCommonMenu();
		}
        else
        {
            if (!TutorialManager.IsTutorial())
            {
                GlobalInterface.UIMenus.SetNormalMode();
            }
        }

		yield break;
	}
}
