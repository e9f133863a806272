/*
 * Awake finds the stage, dialog parent, side UI and block collider, then wires every side button
 * and both zoom inputs so that they raise events. Group buttons and the evolution toggle do not
 * change the page themselves. They raise onPageSelect, and the page changes only when the
 * controller calls SetCurrentPageType. The controller must call SetWorkPageList before
 * SetCurrentPageType, because the group counts read the page list.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// Scene root of the prayer relation screen's UI: the stage that shows the current page, the
	/// side UI (home, return, group and evolution page buttons, nation, prayer list, zoom,
	/// next/previous and detail buttons) and the block collider. The buttons are reported through
	/// events; the controller decides what they do.
	/// </summary>
	public class PRPrayerRelationUI : MonoBehaviour
	{
		public enum NextPrev
		{
			Next,
			Prev,
		}

		/// <summary>
		/// Each event is raised only if it has a subscriber.
		/// </summary>
		public event Action onHomeButton;
		public event Action onReturnButton;
		public event Action<PRPageType> onPageSelect;
		public event Action onNationButton;
		public event Action<float> onZoom;
		public event Action<NextPrev> onNextPrev;
		public event Action onDetail;
		public event Action onPrayerList;

		public PRStage stage { get; private set; }
		public DialogParent dialogParent { get; private set; }
		public PRZoomSlider zoomSlider { get; private set; }
		public PRWorkPageList workPageList { get; private set; }
		/// <summary>
		/// Changed only by SetCurrentPageType, not by the page buttons.
		/// </summary>
		public PRPageType currentPageType { get; private set; }

		/// <summary>
		/// The group (1-6) of the current page.
		/// </summary>
		public int currentGroup
		{
			get { return PRTypeUtil.TypeToGroup(this.currentPageType); }
		}

		GameObject sideUI;
		GameObject blockCollider;
		PRGroupButton[] groupButtons;
		PRGroupCount[] groupCounts;
		UIButton nextButton;
		UIButton prevButton;
		UIButton detailButton;
		UIToggle evolutionToggle;

		void Awake()
		{
			this.stage = Util.FindAndGetComponent<PRStage>(this.gameObject, "Stage", true);
			this.dialogParent = Util.FindAndGetComponent<DialogParent>(this.gameObject, "DialogParent", true);
			this.sideUI = Util.Find(this.gameObject, "SideUI", true);
			this.blockCollider = Util.Find(this.gameObject, "BlockCollider", true);
			this.zoomSlider = Util.GetCompontInChildren<PRZoomSlider>(this.sideUI, true);
			// The slider and the mouse wheel both end in onZoom with the slider's zoomScale, so
			// the controller gets a single value for both inputs.
			this.zoomSlider.onZoom = () => {
				if (this.onZoom != null)
				{
					this.onZoom(this.zoomSlider.zoomScale);
				}
			};
			this.stage.onMouseWheelZoom += (float delta) => {
				// The wheel delta is added to the slider's scale, and the reported zoom is then
				// read back from the slider, so it is whatever the slider holds after being set.
				this.zoomSlider.zoomScale = this.zoomSlider.zoomScale + delta;
				if (this.onZoom != null)
				{
					this.onZoom(this.zoomSlider.zoomScale);
				}
			};

			// The sound follows the button's role: return cancels, next and previous select,
			// detail confirms, and the rest click.
			this.SetButton("btn_home", () => { if (this.onHomeButton != null) { this.onHomeButton(); } }, GeneSound.SE.CLICK);
			this.SetButton("btn_return", () => { if (this.onReturnButton != null) { this.onReturnButton(); } }, GeneSound.SE.CANCEL);
			this.SetButton("btn_nation", () => { if (this.onNationButton != null) { this.onNationButton(); } }, GeneSound.SE.CLICK);
			this.SetButton("btn_prayerlist", () => { if (this.onPrayerList != null) { this.onPrayerList(); } }, GeneSound.SE.CLICK);
			this.nextButton = this.SetButton("btn_next", () => { if (this.onNextPrev != null) { this.onNextPrev(NextPrev.Next); } }, GeneSound.SE.SELECT);
			this.prevButton = this.SetButton("btn_prev", () => { if (this.onNextPrev != null) { this.onNextPrev(NextPrev.Prev); } }, GeneSound.SE.SELECT);
			this.detailButton = this.SetButton("btn_detail", () => { if (this.onDetail != null) { this.onDetail(); } }, GeneSound.SE.OK);

			// Group buttons and counts are numbered 1-6 in hierarchy order.
			this.groupButtons = this.sideUI.GetComponentsInChildren<PRGroupButton>(true);
			// Passing true includes inactive objects, so a hidden button still takes its number
			// and the later numbers do not shift.
			for (int i = 0; i < this.groupButtons.Length; i++)
			{
				this.groupButtons[i].SetGroup(i + 1);
				this.groupButtons[i].onClick += this.OnGroupButton;
			}
			this.groupCounts = this.sideUI.GetComponentsInChildren<PRGroupCount>(true);
			for (int i = 0; i < this.groupCounts.Length; i++)
			{
				this.groupCounts[i].SetGroup(i + 1);
			}
			this.evolutionToggle = Util.FindAndGetComponent<UIToggle>(this.sideUI, "toggle_evolution", true);
			// Set makes OnEvolutionToggle the only change handler of the toggle.
			EventDelegate.Set(this.evolutionToggle.onChange, this.OnEvolutionToggle);
		}

		void Start()
		{
			// Runs in Start, after Awake has found every part, so whatever handles the load end
			// can use this object's properties.
			AssetResourceSceneLoader.InvokeStageSceneLoadEnd(this.gameObject);
		}

		UIButton SetButton(string name, EventDelegate.Callback callback, GeneSound.SE se)
		{
			// Find with true expects each named button under SideUI, and Set makes the callback
			// the button's only click handler.
			UIButton button = Util.FindAndGetComponent<UIButton>(this.sideUI, name, true);
			GeneUtil.SetButtonScale(button);
			GeneUtil.SetButtonSe(button, se);
			GeneUtil._EventDelegate.Set(button.onClick, callback);
			return button;
		}

		/// <summary>
		/// Takes the template pages loaded with the page scene; ready runs once they are set.
		/// </summary>
		public void SetWorkPageList(PRWorkPageList list, Action ready)
		{
			// ready runs at once, inside this call.
			this.workPageList = list;
			if (ready != null)
			{
				ready();
			}
		}

		public void SetUIActive(bool flg)
		{
			this.gameObject.SetActive(flg);
		}

		public void ShowSideUI(bool flg)
		{
			FadeSetActive.Get(this.sideUI).SetActive(flg);
		}

		public void ShowBlockCollider(bool flg)
		{
			this.blockCollider.SetActive(flg);
		}

		public void SetNextPrevDetailButtonEnabled(bool flg)
		{
			this.nextButton.isEnabled = flg;
			this.prevButton.isEnabled = flg;
			this.detailButton.isEnabled = flg;
		}

		/// <summary>
		/// Marks the page's group and evolution on the buttons and updates each group's count.
		/// </summary>
		public void SetCurrentPageType(PRPageType pagetype, PRRelationData data)
		{
			// currentPageType is stored before the toggle is set, so if setting the toggle runs
			// OnEvolutionToggle, it finds the toggle matching the page and raises no page select.
			this.currentPageType = pagetype;
			int group = PRTypeUtil.TypeToGroup(pagetype);
			foreach (PRGroupButton button in this.groupButtons)
			{
				button.SetSelect(button.group == group);
			}
			this.evolutionToggle.value = PRTypeUtil.IsEvolutionType(pagetype);
			bool evolution = PRTypeUtil.IsEvolutionType(pagetype);
			foreach (PRGroupCount count in this.groupCounts)
			{
				// Each group's count comes from that group's page on the same normal or evolution
				// side as the current page.
				count.SetCount(this.workPageList.GetPage(PRTypeUtil.GroupEvolutionToType(count.group, evolution)), data);
			}
		}

		void OnGroupButton(PRGroupButton button)
		{
			// Keeps the current page's evolution side and changes only the group.
			this.SelectPage(PRTypeUtil.GroupEvolutionToType(button.group, PRTypeUtil.IsEvolutionType(this.currentPageType)));
		}

		void OnEvolutionToggle()
		{
			// Returns when the toggle already matches the current page, as it does after
			// SetCurrentPageType sets it.
			if (this.evolutionToggle.value == PRTypeUtil.IsEvolutionType(this.currentPageType))
			{
				return;
			}
			this.SelectPage(PRTypeUtil.GroupEvolutionToType(this.currentGroup, this.evolutionToggle.value));
		}

		void SelectPage(PRPageType pagetype)
		{
			if (this.onPageSelect != null)
			{
				this.onPageSelect(pagetype);
			}
		}
	}
}
