/*
 * One row of the help list. Awake finds the title label and routes a tap on the row's own UIButton
 * to OnHelpSelect, which passes the stored HelpData id back to the owning HelpDialog.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	public class HelpItemView : MonoBehaviour{

		UILabel item_name;
		private HelpData _param;
		private HelpDialog stage;




		void Start () {

		}

		void Awake () {
			item_name = Util.FindAndGetComponent<UILabel> (this.gameObject,"info/label_title");

			UIButton btn = Util.GetComponent<UIButton> (this.gameObject);
			GeneUtil.SetButtonScale (btn);
			GeneUtil.SetButtonSe (btn, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set (btn.onClick, delegate {
				OnHelpSelect();
			});
		}

		public void SetParam(HelpDialog parent, HelpData param){
			// A null param blanks the title and leaves _param and stage unset, so the guard in
			// OnHelpSelect ignores later taps.
			if (param == null) {
				item_name.text = string.Empty;
				return;
			}

			stage = parent;//callback取得

			_param = param;

			item_name.text = param.title;

		}

		public HelpData GetParam(){
			return _param;
		}

		void OnHelpSelect(){
			if (_param == null) return;
			stage.OnHelpSelect(_param.id);
		}

		void Update () {

		}

		void OnDestroy()
		{

		}


	}





}
