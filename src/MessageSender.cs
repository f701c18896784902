/*
 * Debug IMGUI buttons that pause or resume a running fight. Effects from the effect manager, the
 * game manager, the player, coins and the cc objects each get the matching Game_Pause or
 * Game_Resume call. Resume walks the same groups in the same order as pause.
 */
using UnityEngine;
using System.Collections.Generic;


public class MessageSender : MonoBehaviour {

	void OnGUI()
	{
		if (GUILayout.Button("Pause"))
		{
			Game_Pause();
		}

		if (GUILayout.Button("Resume"))
		{
			Game_Resume();
		}
	}

	private void Game_Pause()
	{
		// Each effect needs a DelSelf component, and each coin and cc object an IPlayController
		// component, or the call throws.
		Dictionary<int, GameObject> effects = GameGlobal.om_effect_manager.GetObjects();

		foreach (GameObject effect in effects.Values)
		{
			GameUtils.PauseEffect(effect);
			effect.GetComponent<DelSelf>().Game_Pause();
		}

		GameUtils.GetManager().Game_Pause();

		GameUtils.GetPlayer().Game_Pause();


		Dictionary<int, GameObject> coins = GameGlobal.om_coin_manager.GetObjects();
		foreach (GameObject coin in coins.Values)
		{
			coin.GetComponent<IPlayController>().Game_Pause();
		}

		Dictionary<int, GameObject> cc_objects = GameGlobal.om_cc_manager.GetObjects();
		foreach (GameObject cc in cc_objects.Values)
		{
			cc.GetComponent<IPlayController>().Game_Pause();
		}
	}

	private void Game_Resume()
	{
		Dictionary<int, GameObject> effects = GameGlobal.om_effect_manager.GetObjects();

		foreach (GameObject effect in effects.Values)
		{
			GameUtils.ResumeEffect(effect);
			effect.GetComponent<DelSelf>().Game_Resume();
		}

		GameUtils.GetManager().Game_Resume();

		GameUtils.GetPlayer().Game_Resume();

		Dictionary<int, GameObject> coins = GameGlobal.om_coin_manager.GetObjects();
		foreach (GameObject coin in coins.Values)
		{
			coin.GetComponent<IPlayController>().Game_Resume();
		}

		Dictionary<int, GameObject> cc_objects = GameGlobal.om_cc_manager.GetObjects();
		foreach (GameObject cc in cc_objects.Values)
		{
			cc.GetComponent<IPlayController>().Game_Resume();
		}
	}
}
