/*
 * Keeps the tab strip's current tab and highlights it. The current tab's button is disabled and
 * its select frame fades in, while the other buttons are re-enabled. Passing true to
 * SetIntroduceInsteadOfVoice shows the Introduce button in place of the Voice button.
 */
using UnityEngine;
using System;

namespace Game
{
	public class PRDetailTabButtons : MonoBehaviour
	{
		bool introduceFlg;
		GameObject goEpisode;
		GameObject goProfile;
		GameObject goVoice;
		GameObject goIntroduce;

		public Action<PRDetailTabType> onChange;


		void Awake()
		{
			goEpisode = Prirerex.Util.Find(gameObject, "btn_episode");
			goProfile = Prirerex.Util.Find(gameObject, "btn_profile");
			goVoice = Prirerex.Util.Find(gameObject, "btn_voice");
			goIntroduce = Prirerex.Util.Find(gameObject, "btn_introduce");
			EventDelegate.Set(Prirerex.Util.FindAndGetComponent<UIButton>(goEpisode, "button").onClick, OnClickEpisode);
			EventDelegate.Set(Prirerex.Util.FindAndGetComponent<UIButton>(goProfile, "button").onClick, OnClickProfile);
			EventDelegate.Set(Prirerex.Util.FindAndGetComponent<UIButton>(goVoice, "button").onClick, OnClickVoice);
			EventDelegate.Set(Prirerex.Util.FindAndGetComponent<UIButton>(goIntroduce, "button").onClick, OnClickIntroduce);

			currentTabType = PRDetailTabType.None;
			// Starting at None leaves every tab button enabled and unselected until a caller picks
			// a tab.
			SetCurrentTab(PRDetailTabType.None);
		}

		public void SetIntroduceInsteadOfVoice(bool flg)
		{
			introduceFlg = flg;
			goIntroduce.gameObject.SetActive(introduceFlg);
			goVoice.gameObject.SetActive(! introduceFlg);
		}

		public void SetCurrentTab(PRDetailTabType type)
		{
			currentTabType = type;
			SetButtonEnable(goEpisode, type == PRDetailTabType.Episode);
			SetButtonEnable(goProfile, type == PRDetailTabType.Profile);
			SetButtonEnable(goVoice, type == PRDetailTabType.Voice);
			// The Introduce button is refreshed only while it is in use, and it keeps its last
			// state while hidden.
			if( introduceFlg)
			{
				SetButtonEnable(goIntroduce, type == PRDetailTabType.Introduce);
			}
		}

		public PRDetailTabType currentTabType{private set; get;}

		void SetButtonEnable(GameObject go, bool flg)
		{
			Prirerex.Util.FindAndGetComponent<UIButton>(go, "button").isEnabled = ! flg;
			Prirerex.FadeSetActive.Get(Prirerex.Util.Find(go, "select")).SetActive(flg);
		}

		/// <summary>
		/// Each click handler sets the tab first and then raises onChange, so handlers read the new
		/// currentTabType. SetCurrentTab alone raises nothing, so changes made from code are
		/// silent.
		/// </summary>
		void OnClickEpisode()
		{
			SetCurrentTab(PRDetailTabType.Episode);
			if( onChange != null)
			{
				onChange(currentTabType);
			}
		}

		void OnClickProfile()
		{
			SetCurrentTab(PRDetailTabType.Profile);
			if( onChange != null)
			{
				onChange(currentTabType);
			}
		}

		void OnClickVoice()
		{
			SetCurrentTab(PRDetailTabType.Voice);
			if( onChange != null)
			{
				onChange(currentTabType);
			}
		}

		void OnClickIntroduce()
		{
			SetCurrentTab(PRDetailTabType.Introduce);
			if( onChange != null)
			{
				onChange(currentTabType);
			}
		}
	}
}
